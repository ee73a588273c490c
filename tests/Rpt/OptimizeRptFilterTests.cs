using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Rpt;

namespace Tests.Rpt
{
    public class OptimizeRptFilterTests
    {
        // The user's template file holds 我的模板 but no 通用模板: the start (BatchOptimizeService's constructor) adds
        // 通用模板 and writes the file back with the user's template still in it.
        [Fact]
        public void StartKeepsTheSavedUserTemplates()
        {
            var dir = Path.Combine(Path.GetTempPath(), "t029_filter_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var saved = new OptimizeRptFilterTemplateColllection();
            saved.Templates.Add(new OptimizeRptFilterTemplate("我的模板", new List<ScreeningLayer> { new ScreeningLayer("第1层") { ScreeningConditions = "Max(净利润, 0.5)" } }, "2024/01/02 03:04:05"));
            OptimizeRptFilterTemplateColllection.Serializer(saved, dir);
            var helper = new OptimizeRptFilterHelper();
            // The folder the program takes from the signed-in user's template path.
            typeof(OptimizeRptFilterHelper).GetField("m_kChartTemplatePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, dir);

            helper.Start();

            var names = OptimizeRptFilterTemplateColllection.Deserialize(Path.Combine(dir, "FilterTemplate.xml")).Templates.Select(t => t.strTemplateName).ToList();
            Assert.Contains("我的模板", names);
            Assert.Contains("通用模板", names);
        }
    }
}
