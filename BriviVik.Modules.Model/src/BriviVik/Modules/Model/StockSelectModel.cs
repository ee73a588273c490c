/*
 * Holds a whole stock-selection setup: the groups, a group expression, select and report tactic
 * lists, trade settings, bar offsets and where results are output. The copy constructor
 * deep-copies groups, tactics and trade settings through their own copy constructors but shares
 * the SelectOutPutPlate instance. OutPutPlate and SelectOutPutPlate are kept in step: choosing a
 * plate writes its TitleWithParent into OutPutPlate, and writing a different name clears the
 * choice. Only some properties notify through BindableBase; the plain auto-properties change
 * silently.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.Model
{
    [Serializable]
    [XmlRoot("StockSelect")]
    public class StockSelectModel : BindableBase
    {
        public StockSelectModel()
        {
            DelayBar = 1;
            ReportOffsetBar = 30;
            IsCreateReport = true;
            // This default is non-empty, so IsHaveGroupExpression is true for a new model.
            GroupExpression = "1";
            SelectStockTacticItems = new List<CTacticSetting>();
            ReportTacticItems = new List<CTacticSetting>();
            GroupSettings = new List<StockSelectGroupSetting>();
            UseCategoryTradeSetting = true;
            GoodsTradeSetting = new GoodsTradeSetting();
            UnitTradeSetting = new CTradeUnitTradeSetting();
        }


        public StockSelectModel(StockSelectModel src)
        {
            DelayBar = src.DelayBar;
            ReportOffsetBar = src.ReportOffsetBar;
            IsCreateReport = src.IsCreateReport;
            GroupExpression = src.GroupExpression;
            GroupSettings = src.GroupSettings.Select(c => new StockSelectGroupSetting(c)).ToList();
            SelectStockTacticItems = src.SelectStockTacticItems.Select(c => new CTacticSetting(c)).ToList();
            ReportTacticItems = src.ReportTacticItems.Select(c => new CTacticSetting(c)).ToList();
            IsCoverOutput = src.IsCoverOutput;
            IsOutPutMobile = src.IsOutPutMobile;
            IsOutPutPlate = src.IsOutPutPlate;
            // Order matters here. OutPutPlate is set while SelectOutPutPlate is still null, so
            // nothing is cleared, and then setting the plate rewrites OutPutPlate to the plate's
            // title. In the reverse order, a src.OutPutPlate that differs from the plate's title
            // would clear the copied plate.
            OutPutPlate = src.OutPutPlate;
            SelectOutPutPlate = src.SelectOutPutPlate;
            UseCategoryTradeSetting = src.UseCategoryTradeSetting;
            GoodsTradeSetting = new GoodsTradeSetting(src.GoodsTradeSetting);
            UnitTradeSetting = new CTradeUnitTradeSetting(src.UnitTradeSetting);
        }


        public List<StockSelectGroupSetting> GroupSettings { get; set; }



        [XmlAttribute]
        public string GroupExpression
        {
            get
            {
                return GetProperty(() => GroupExpression);
            }

            set
            {
                SetProperty(() => GroupExpression, value);
            }
        }

        [XmlIgnore]
        public bool IsHaveGroupExpression
        {
            get
            {
                return !string.IsNullOrWhiteSpace(GroupExpression);
            }
        }


        [XmlAttribute]
        public bool IsCreateReport { get; set; }


        [XmlAttribute]
        public bool UseCategoryTradeSetting { get; set; }


        public GoodsTradeSetting GoodsTradeSetting { get; set; }


        public CTradeUnitTradeSetting UnitTradeSetting { get; set; }


        [XmlAttribute]
        public int ReportOffsetBar { get; set; }


        [XmlAttribute]
        public int DelayBar { get; set; }


        public List<CTacticSetting> ReportTacticItems { get; set; }


        public List<CTacticSetting> SelectStockTacticItems { get; set; }


        [XmlAttribute]
        public bool IsCoverOutput { get; set; }


        [XmlAttribute]
        public bool IsOutPutMobile
        {
            get
            {
                return GetProperty(() => IsOutPutMobile);
            }

            set
            {
                SetProperty(() => IsOutPutMobile, value);
            }
        }


        [XmlAttribute]
        public bool IsOutPutPlate
        {
            get
            {
                return GetProperty(() => IsOutPutPlate);
            }

            set
            {
                SetProperty(() => IsOutPutPlate, value);
            }
        }


        /// <summary>
        /// Plate output is listed first, then mobile. With both flags off the list is empty.
        /// </summary>
        public List<string> GetOutPutTargets()
        {
            List<string> lsTargets = new List<string>();
            if (IsOutPutPlate)
            {
                lsTargets.Add("行情报价");
            }
            if (IsOutPutMobile)
            {
                lsTargets.Add("移动端");
            }
            return lsTargets;
        }

  
        [XmlAttribute]
        public string OutPutPlate
        {
            get
            {
                return GetProperty(() => OutPutPlate);
            }

            set
            {
                SetProperty(() => OutPutPlate, value);
                // Example: with a selected plate titled "X", setting "Y" clears the selection and
                // keeps "Y", while setting "X" keeps both. string.Compare here is
                // culture-sensitive.
                if ((SelectOutPutPlate != null) && (string.Compare(SelectOutPutPlate.TitleWithParent, value) != 0))
                {
                    SelectOutPutPlate = null;
                }
            }
        }

        [XmlElement]
        public QuotesType SelectOutPutPlate
        {
            get
            {
                return GetProperty(() => SelectOutPutPlate);
            }
            set
            {
                SetProperty(() => SelectOutPutPlate, value);
                // Null leaves OutPutPlate unchanged. The OutPutPlate setter called here sees
                // matching titles and does not clear the new plate.
                if (value != null)
                {
                    OutPutPlate = value.TitleWithParent;
                }
            }
        }
    }
}
