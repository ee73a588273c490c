/*
 * Gives serialized workspace settings fresh GUID reference IDs. UpdateRefIDOnTradeUnit and
 * UpdateRefIDOnKChart replace IDs with new GUIDs and return a map from old to new.
 * UpdateRefIDListOnQuantRead takes such a map to keep trade-unit links. The update methods return
 * the input XML unchanged when deserialization yields null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.WorkSpaces;

namespace ZenleTec.Modules.Services
{
    [Export(typeof(IWorkSpaceService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class WorkSpaceService : IWorkSpaceService
    {
        /// <param name="htRefIDOnTradeUnit">文件单位中的newguid</param>
        public void UpdateRefIDListOnQuantRead(string settingsXml, Dictionary<string,string> htRefIDOnTradeUnit, out string newSettingXml)
        {
            newSettingXml = settingsXml;
            QuantReadTapeSaveInfo commInfo = Serializer.XmlDeserializer<QuantReadTapeSaveInfo>(settingsXml);
            if (commInfo == null)
            {
                return;
            }

            // The quant-read record always gets a new ID, and its Config, when present, takes the
            // same ID.
            commInfo.ID = Guid.NewGuid().ToString();
            if (commInfo.Config != null)
            {
                commInfo.Config.ID = commInfo.ID;

                HashSet<string> newHash = new HashSet<string>();
                // Each old ref ID maps through htRefIDOnTradeUnit, the same shape of map that
                // UpdateRefIDOnTradeUnit returns. An ID with no entry gets an unrelated new GUID,
                // so its link is not kept.
                foreach (string item in commInfo.Config.HsRefIDs)
                {
                    if (htRefIDOnTradeUnit.ContainsKey(item))
                    {
                        newHash.Add(htRefIDOnTradeUnit[item]);
                    }
                    else
                    {
                        newHash.Add(Guid.NewGuid().ToString());
                    }  
                }
                commInfo.Config.HsRefIDs = newHash;
            }
            
            newSettingXml = Serializer.XmlSerializer<QuantReadTapeSaveInfo>(commInfo);
        }

        public Dictionary<string, string> UpdateRefIDOnTradeUnit(string settingsXml, out string newSettingXml)
        {
            newSettingXml = settingsXml;

            Dictionary<string, string> htAll = new Dictionary<string, string>();
            TradeUnitSerializer serailizer = Serializer.XmlDeserializer<TradeUnitSerializer>(settingsXml);
            if(serailizer == null)
            {
                return htAll;
            }

            // A RefUnitID not yet in the map is swapped for a new GUID, and the old-to-new pair is
            // recorded.
            foreach(TradeUnitModel tradeUnit in serailizer.TradeUnits)
            {
                if (!htAll.ContainsKey(tradeUnit.RefUnitID))
                {
                    string newguid = Guid.NewGuid().ToString();
                    htAll.Add(tradeUnit.RefUnitID, newguid);
                    tradeUnit.RefUnitID = newguid;
                }
            }

            // Time-optimization entries follow the same map; entries that name an unknown unit
            // keep their ID.
            foreach(TradeUnitTimeData timedata in serailizer.TimeOptimizeModel.TradeUnitTimeDatas)
            {
                if (htAll.ContainsKey(timedata.RefUnitID))
                {
                    timedata.RefUnitID = htAll[timedata.RefUnitID];
                }
            }

            newSettingXml = Serializer.XmlSerializer<TradeUnitSerializer>(serailizer);

            return htAll;
        }

        public Dictionary<string, string> UpdateRefIDOnKChart(string settingsXml, out string newSettingXml)
        {
            newSettingXml = settingsXml;

            KChartAttribute kchart = null;
            // A parse exception is caught here and handled like a null result: an empty map and
            // unchanged XML.
            try
            {
                kchart = Serializer.XmlDeserializer<KChartAttribute>(settingsXml);
            }
            catch
            {
                kchart = null;
            }

            Dictionary<string, string> htOld2New = new Dictionary<string, string>();
            if (kchart == null)
            {
                return htOld2New;
            }

            // Exactly one pair is returned, for the chart's own RefID.
            string newguid = Guid.NewGuid().ToString();
            htOld2New.Add(kchart.RefID, newguid);
            kchart.RefID = newguid;

            newSettingXml = Serializer.XmlSerializer<KChartAttribute>(kchart);

            return htOld2New;
        }

        public void RemoveSummaryFileOnResearh(string settingXml)
        {
            StrategyResearchModel commInfo = Serializer.XmlDeserializer<StrategyResearchModel>(settingXml);
            if (commInfo == null)
            {
                return;
            }
            string workpaceName = commInfo.WorkSpaceName;
            // A missing workspace name is passed on as an empty string rather than null.
            if (workpaceName == null)
            {
                workpaceName = string.Empty;
            }

            IStrategyResearchService strategyResearchService = ServiceLocator.Current.GetInstance<IStrategyResearchService>();

            // DeleteSummaryFile is called once per research unit, on the service resolved through
            // the service locator.
            foreach (ResearchUnitModel researchUnitModel in commInfo.Units)
            {
                strategyResearchService.DeleteSummaryFile(workpaceName, researchUnitModel); //不用判断是否存在
            }
        }
    }
}
