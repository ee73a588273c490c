using System;
using System.Collections.Generic;
using System.IO;
using CyvaNix.Common;
using torsafen;
using Xunit;

namespace Tests.CyvaNix
{
    public class CyvaNixCommonTests
    {
        public class CsvRow
        {
            [ExportName("名称")]
            public string Name { get; set; }

            [ExportName("数量")]
            public int Count { get; set; }

            [ExportName("类型")]
            public EUrlType Type { get; set; }
        }

        // Exported grids are read back by the import job: strings lose their ="..." guard, numbers and enums parse.
        [Fact]
        public void CsvExportImportRoundTrip()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                CsvHelper.ExportCSV(new List<CsvRow> { new CsvRow { Name = "豆粕", Count = 3, Type = EUrlType.Shop } }, file);
                var rows = CsvHelper.ImportCSV<CsvRow>(file);

                Assert.Single(rows);
                Assert.Equal("豆粕", rows[0].Name);
                Assert.Equal(3, rows[0].Count);
                Assert.Equal(EUrlType.Shop, rows[0].Type);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void JsonRoundTripAndBadJsonGivesNull()
        {
            var info = new PromotionResData(42, new List<PromotionInfoItem> { new PromotionInfoItem { id = 7, keyword = new List<string> { "k" } } });

            var back = JsonHelper.DeserializeObject<PromotionResData>(JsonHelper.SerializeObject(info));

            Assert.Equal(42, back.system_time);
            Assert.Equal(7, back.articles[0].id);
            Assert.Null(JsonHelper.DeserializeObject<PromotionResData>("{not json"));
        }

        // The app-type flags that pick single-account mode and the Smart/Terminal features.
        [Theory]
        [InlineData(NativePlatformType.TBSmartStk, true, false, true)]
        [InlineData(NativePlatformType.CydaVik, false, true, true)]
        [InlineData(NativePlatformType.DalnoTia, false, false, false)]
        public void DefineHelperAppTypeFlags(NativePlatformType platform, bool smart, bool terminal, bool singleAccount)
        {
            DefineHelper.Instance.SetIsGuesUser(false);
            DefineHelper.Instance.InitAppType(platform, NativeVersionType.Free, string.Empty);

            Assert.Equal(smart, DefineHelper.Instance.IsTBSmart);
            Assert.Equal(terminal, DefineHelper.Instance.IsCydaVik);
            Assert.Equal(singleAccount, DefineHelper.Instance.IsSingleTradeAccount);
            Assert.Equal(platform == NativePlatformType.DalnoTia, DefineHelper.Instance.IsDalnoTia);
        }

        [Fact]
        public void DefineHelperLimitsComeFromEnumDescriptions()
        {
            Assert.Equal(32, DefineHelper.Instance.GetDefineTypeNumric(ENumricDefineType.User_Code_MAX));
            Assert.True(DefineHelper.Instance.IsBelowDefineNumric(ENumricDefineType.User_Code_MIN, "abcde"));
            Assert.False(DefineHelper.Instance.IsBelowDefineNumric(ENumricDefineType.User_Code_MIN, "abcdef"));
        }

        [Fact]
        public void NormalCommonTimeConversionsRoundTrip()
        {
            var time = new DateTime(2024, 3, 5, 9, 30, 15, 250);

            Assert.Equal(time, NormalCommon.UnixMillTimeToDateTime(NormalCommon.DateTimeToUnixMillTime(time)));
            Assert.Equal(time, NormalCommon.Timett_With_Mill_Data(NormalCommon.DateTimeToTimett(time)));
            Assert.Equal(20240305.093015, NormalCommon.DateTimeToDouble(time), 6);
            Assert.Equal(time.AddMilliseconds(-250), NormalCommon.DoubleToDateTime(NormalCommon.DateTimeToDouble(time)));
            Assert.Equal(DateTime.MinValue, NormalCommon.DoubleToDateTime(0));
        }
    }
}
