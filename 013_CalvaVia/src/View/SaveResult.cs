using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModel;
using BriviVik.Modules.Common.Views.DataView.DRView;
using BriviVik.Modules.Entities.Order;
using BriviVik.Modules.Services;
using BriviVik.Modules.View.Common.ModifyControl;
using BriviVik.Modules.ViewModel.Trade;
using BriviVik.Modules.ViewModel.Trade.Property.ModifyControl;
using BriviVik.Services.Futures;
using DalnoTia.Modules.Quote.View;
using CyvaNix.Common;
using DBData=BriviVik.Modules.Trade.ViewModel.DBData;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Views;
using BriviVik.Modules.Trader.ViewModels;
using torsafen;
using BriviVik.Modules.Common;
using DalnoTia.Modules.Quote.ViewModel;
using DevExpress.XtraEditors.Controls;
using BriviVik.Common;
using DalnoTia.Modules.MarketData.View;
using BriviVik.Modules.Entities.Tactic;
using DalnoTia.Modules.Quote.QuotePluginFramework;
using DalnoTia.Modules.Quote.View.Price;
using LanroVik.Data.Quote;

namespace CalvaVia.View
{
    /// <summary>
    /// The values are fixed explicitly from 0 to 4. Anything that stores, casts or compares these
    /// as integers depends on each name keeping its number, so new members should be added at the
    /// end.
    /// </summary>
    public enum SaveResult
    {
        Yes = 0,
        AllYes = 1,
        No = 2,
        AllNo = 3,
        Cancel = 4,
    }
}
