using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using Xunit;

namespace Tests.ModulesServices
{
    public class DataBaseTests
    {
        // DataBaseConnection reads dbConnectionString and ConfigPath from the app settings, as the programs' App.config gives them.
        static DataBaseTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ModulesServicesTests_" + Guid.NewGuid().ToString("N"));
            NameValueCollection settings = ConfigurationManager.AppSettings;
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
            settings["ConfigPath"] = dir;
            settings["dbConnectionString"] = "Data Source=" + Path.Combine(dir, "client.db");
        }

        [Fact]
        public void InitDataBase_ThenClientMessageInsertAndQuery()
        {
            DataBaseConnection.InitDataBase();
            var msg = new ClientMsgEntity { UserName = "tester", MsgType = 2, MsgLevel = 1, MsgTime = DateTime.Now, MsgContent = "it's 'quoted'", TerminalType = 1 };

            Assert.Equal(0, ClientMessageDAL.InsertClientMsg(msg).errCode);

            var list = ClientMessageDAL.GetClientMsgList("tester", "2", "quoted", 20);
            Assert.Equal("it's 'quoted'", list.Single().MsgContent);
            Assert.Empty(ClientMessageDAL.GetClientMsgList("tester", "3", null, 20));
        }

        [Fact]
        public void ModuleUsage_CountsOnlyOpensOfThatDay()
        {
            DataBaseConnection.InitDataBase();
            DateTime now = DateTime.Now;
            ModuleUsageDAL.InsertModuleUsage(new ModuleUsageInfo { UserName = "u1", ModuleInfo = "K线", OperateType = OperateType.Open, OperateTime = now });
            ModuleUsageDAL.InsertModuleUsage(new ModuleUsageInfo { UserName = "u1", ModuleInfo = "K线", OperateType = OperateType.Close, OperateTime = now });
            ModuleUsageDAL.InsertModuleUsage(new ModuleUsageInfo { UserName = "u1", ModuleInfo = "K线", OperateType = OperateType.Open, OperateTime = now.AddDays(-1) });

            var data = ModuleUsageDAL.GetModuleUsageCounts("u1", now.Date);
            Assert.Equal(1, data.UsageCount.Single(c => c.ModuleInfo == "K线").UsageCount);
        }
    }
}
