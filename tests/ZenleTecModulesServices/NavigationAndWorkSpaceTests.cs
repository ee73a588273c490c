using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using BriviVik.Common;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.WorkSpace;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.WorkSpaces;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Services.Config;
using Xunit;

namespace Tests.ZenleTecModulesServices
{
    public class NavigationAndWorkSpaceTests
    {
        // Registers the shipped bin/config/Navigation.xml the way the bootstrappers do.
        static DocumentService RegisterShippedNavigation()
        {
            NavigationConfig config = NavigationConfig.Deserialize();
            var service = new DocumentService();
            foreach (CNavGroupSetting group in config.Groups)
            {
                foreach (CNavItemSetting item in group.Items)
                {
                    Type vm = Type.GetType(string.Format("{0},{1}", item.VM, item.VMAssmbly));
                    service.RegistorDocument(vm ?? typeof(object), new NavigationItem(item));
                }
            }
            return service;
        }

        [Fact]
        public void ShippedNavigation_RegistersDocumentsOpenedByKey()
        {
            DocumentService service = RegisterShippedNavigation();
            var created = new List<INavigationItem>();
            service.Created += (s, e) => created.Add(e);

            service.CreateDocument("TradeAssistant");
            service.CreateTacticDocumentWithFuncModel(new CFuncModel());

            Assert.Equal("交易助手", created[0].Info.Caption);
            Assert.Equal(EDocumentType.WorkSheet, created[0].DocuemtnType);
            Assert.Equal("TacticDocument", created[1].Info.Key);
            Assert.Equal(EDocumentType.Tactic, created[1].DocuemtnType);
        }

        [Fact]
        public void LoadWorkSpace_OpensEachFileOnceAndReusesItsModuleKey()
        {
            DocumentService service = RegisterShippedNavigation();
            var manager = new DocumentManager();
            var keys = new List<string>();
            service.Created += (s, e) => keys.Add(manager.GetDocumentKey(e));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            CWorkSpaceLayout.Serializer(new CWorkSpaceLayout() { Name = "ws" }, file);

            List<string> opened = service.LoadWorkSpace(new List<string>() { file, file, "" });
            service.LoadWorkSpace(new List<string>() { file });

            Assert.Equal(new[] { file }, opened);
            Assert.Equal(2, keys.Count);
            Assert.Equal("WorkWindow_0", keys[0]);
            Assert.Equal(keys[0], keys[1]);
            Assert.False(manager.ChangeDocumentName("WorkWindow_9", file, "other.xml"));
        }

        [Fact]
        public void WorkSpaceService_KChartRefIdRoundTrip()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(DocumentService).Assembly));
            IWorkSpaceService service = container.GetExportedValue<IWorkSpaceService>();
            string xml = Serializer.XmlSerializer(new KChartAttribute() { RefID = "old" });

            Dictionary<string, string> map = service.UpdateRefIDOnKChart(xml, out string newXml);

            Assert.NotEqual("old", map["old"]);
            Assert.Equal(map["old"], Serializer.XmlDeserializer<KChartAttribute>(newXml).RefID);
            Assert.Empty(service.UpdateRefIDOnKChart("<bad", out string same));
            Assert.Equal("<bad", same);
        }
    }
}
