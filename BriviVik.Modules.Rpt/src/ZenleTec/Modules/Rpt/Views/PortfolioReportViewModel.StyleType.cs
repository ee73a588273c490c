/*
 * Adds a detail-or-daily style choice to the portfolio report view model. It also defines a plain
 * holder that groups a workspace name, a unit base name, a goods setting and a category
 * description. The constructor sets all four values, and each stays writable afterward.
 */
using DevExpress.Mvvm.POCO;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Rpt.Views;
using torsafen;
using LanroVik;
using DevExpress.XtraEditors;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : LanroVik.TBViewModel, DevExpress.Mvvm.IDocumentContent
    {
        public enum EStyleType
        {
            Detail,  // 明细
            Day,     // 日
        }
    }

    class UnitNameAndGoodsSetting
    {
        public UnitNameAndGoodsSetting(string workSpace, UnitNameBaseModel name, GoodsSettingModel model,
            string categoryDesc)
        {
            WorkSpace = workSpace;
            BaseName = name;
            GoodsSetting = model;
            CategoryDesc = categoryDesc;
        }

        public string WorkSpace { get; set; }
        public UnitNameBaseModel BaseName { get; set; }
        public GoodsSettingModel GoodsSetting { get; set; }
        public string CategoryDesc { get; set; }
    }
}
