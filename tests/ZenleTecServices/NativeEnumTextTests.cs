using torsafen;
using Xunit;
using ZenleTec.Services;

namespace Tests.ZenleTecServices
{
    public class NativeEnumTextTests
    {
        // The data centre's combos (所属地区, 大类 ...) show the engine's enums by the text this gives.
        [Fact]
        public void EngineEnumsGetTheirText()
        {
            Assert.Equal(CNativeEnumConvert.ConvertToDescription(NativeCategory.CategoryFutures),
                NativeEnumCommon.GetNativeDesciption(NativeCategory.CategoryFutures));
            Assert.NotEqual(string.Empty, NativeEnumCommon.GetNativeDesciption(NativeCategory.CategoryFutures));
        }
    }
}
