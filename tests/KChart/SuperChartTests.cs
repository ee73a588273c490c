using BriviVik.Common;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Templates;
using torsafen;
using Xunit;

namespace Tests.KChart
{
    public class SuperChartTests
    {
        // A K-line SuperChart of a contract and its template relation (here one with no template), in
        // workspace-settings mode, reads the settings saved for the workspace and the contract's
        // category (as the chart's 保存设置 writes them).
        [Fact]
        public void WorkspaceSettingsModeReadsTheSavedSettings()
        {
            // The services the chart asks for.
            var view = KLineHistoryTests.OpenChart("rb2599");
            view.ViewModel.StartOrStop(false);
            view.Dispose();
            var chart = new SuperChart(true, new NativeCodeID { code = "rb2599", category = NativeCategory.CategoryFutures }, new KChartRelationItem()) { WorkspaceName = "WsTest", IsUseWsSettings = true };
            var saved = new ModuleItem { SettingsXml = "<saved/>" };
            var file = string.Format("{0}\\{1}KLine{2}.XML", SystemConfig.TBUserSettingsFile, "WsTest", NativeCategory.CategoryFutures);
            Serializer.XmlSerializerToFile(saved, file);

            chart.InitKLineData();

            Assert.Equal("<saved/>", chart.ModuleItemInfo.SettingsXml);
            chart.Dispose();
            System.IO.File.Delete(file);
        }
    }
}
