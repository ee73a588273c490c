using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModels;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 模式下单界面 (plain form shared by the futures and stock forms): the accounts to order for,
    /// the pattern's parameters, the volume and the order button; the view model does the work.
    /// </summary>
    public abstract class ModeOrderV2UCBase : BaseUserControl
    {
        private Form confirmPlaceOrderWin;
        private IConfirmPlaceOrder confirmOrderUc;
        protected readonly CheckedListBox listTradeAcc = new CheckedListBox { Dock = DockStyle.Top, Height = 80, CheckOnClick = true };
        protected readonly DataGridView gridPatternParams = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
        protected readonly NumericUpDown spinVolume = new NumericUpDown { Maximum = 100000000, Width = 100 };
        protected readonly Button btnPlaceOrder = new Button { Text = "下单" };
        private readonly BindingSource bs = new BindingSource();

        protected ModeOrderV2UCBase()
        {
            var panelBottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            panelBottom.Controls.AddRange(new Control[] { new Label { Text = "数量", AutoSize = true }, spinVolume, btnPlaceOrder });
            Controls.Add(gridPatternParams);
            Controls.Add(listTradeAcc);
            Controls.Add(panelBottom);
            btnPlaceOrder.Click += (s, e) => ModePlaceOrderCmd?.Execute(null);
            ResetFormSize();
        }

        protected abstract DelegateCommand ModePlaceOrderCmd { get; }

        protected abstract object PatternParams { get; }

        protected abstract void UpdateTradeAccountDataOnModel(TradeAccountEntity tradeAccountEntity, bool isRomove);

        protected abstract void SetTradeAccountsOnModel(IEnumerable<TradeAccountEntity> tradeAccounts);

        protected void BindModel(object model)
        {
            bs.DataSource = model;
            spinVolume.DataBindings.Add("Value", bs, "SelectedPlaceOrderRuleValue", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public void InitPatternParamUC()
        {
            gridPatternParams.DataSource = null;
            gridPatternParams.DataSource = PatternParams;
        }

        public void SetPatternTradeStatus()
        {
            btnPlaceOrder.Enabled = PatternParams != null;
        }

        public void ResetPanelVisibleWithPattern()
        {
            gridPatternParams.Visible = PatternParams != null;
        }

        public void ResetFormSize()
        {
            Size = new Size(Win32Helper.DpiW(460), Win32Helper.DpiH(300));
        }

        public void ResetFocus()
        {
            spinVolume.Focus();
        }

        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            if (tradeAccList == null) return;
            listTradeAcc.Items.Clear();
            foreach (var it in tradeAccList)
            {
                listTradeAcc.Items.Add(it, it.IsChecked && it.IsEnabled);
            }
            listTradeAcc.DisplayMember = "TradeId";
        }

        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            if (listTradeAcc.Items.Count == 0) return tradeAccList;
            var ret = new List<TradeAccountEntity>();
            for (int i = 0; i < listTradeAcc.Items.Count; i++)
            {
                var taEntity = (TradeAccountEntity)listTradeAcc.Items[i];
                taEntity.IsChecked = listTradeAcc.GetItemChecked(i) && taEntity.IsEnabled;
                if (taEntity.IsChecked) ret.Add(taEntity);
            }
            return ret;
        }

        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            if (!this.IsHandleCreated || base.IsDisposed) return;
            this.BeginInvoke(new Action(() => UpdateTradeAccountDataOnModel(tradeAccountEntity, isRomove)));
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (!this.IsHandleCreated || base.IsDisposed) return;
            this.BeginInvoke(new Action(() => SetTradeAccountsOnModel(tradeAccounts)));
        }

        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            this.confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);
            return this.confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        public void HideConfirmPlaceOrder()
        {
            if (this.confirmPlaceOrderWin != null)
                this.confirmPlaceOrderWin.DialogResult = DialogResult.OK;
        }

        public void UpdateTotalSummary()
        {
            confirmOrderUc?.UpdateDgTotalSummary();
        }

        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
        }

        public void ShowAccPositionList(bool isShow)
        {
        }

        public void ShowAccountUserDefMultiple()
        {
        }

        public void UpdateDisplayText()
        {
        }
    }

    /// <summary>
    /// 期货模式下单
    /// </summary>
    public class FutureModeOrderV2UC : ModeOrderV2UCBase, IPlaceOrderView
    {
        public FutureModeOrderV2UC()
        {
            ControlModel = new FutureModeOrderViewModel(this);
            ViewModel = ControlModel;
            BindModel(ControlModel);
        }

        public FutureModeOrderViewModel ControlModel { get; private set; }

        protected override DelegateCommand ModePlaceOrderCmd => ControlModel?.ModePlaceOrderCmd;

        protected override object PatternParams => ControlModel?.PatternParams;

        public void InitGoods(List<NativeCodeID> codeIDs)
        {
            ControlModel.InitCodeIDs(codeIDs);
        }

        public void InitTradeAccounts(List<NativeTradeAccountID> tradeAccIDs)
        {
            ControlModel.SetTradeAccounts(tradeAccIDs);
        }

        protected override void UpdateTradeAccountDataOnModel(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            if (ControlModel != null && !ControlModel.IsCleaned)
                ControlModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
        }

        protected override void SetTradeAccountsOnModel(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (ControlModel != null && !ControlModel.IsCleaned)
                ControlModel.SetTradeAccounts(tradeAccounts);
        }
    }

    /// <summary>
    /// 股票模式下单
    /// </summary>
    public class StockModeOrderV2UC : ModeOrderV2UCBase, IBasePlaceOrderCommonView
    {
        public StockModeOrderV2UC()
        {
            ControlModel = new StockModeOrderViewModel(this);
            ViewModel = ControlModel;
            BindModel(ControlModel);
        }

        public StockModeOrderViewModel ControlModel { get; private set; }

        protected override DelegateCommand ModePlaceOrderCmd => ControlModel?.ModePlaceOrderCmd;

        protected override object PatternParams => ControlModel?.PatternParams;

        public void InitGoods(List<NativeCodeID> codeIDs)
        {
            ControlModel.InitCodeIDs(codeIDs);
        }

        public void InitTradeAccounts(List<NativeTradeAccountID> tradeAccIDs)
        {
            ControlModel.SetTradeAccounts(ControlModel.TradeAccList.Where(x => tradeAccIDs.Contains(x.GetTradeAccount())));
        }

        protected override void UpdateTradeAccountDataOnModel(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            if (ControlModel != null && !ControlModel.IsCleaned)
                ControlModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
        }

        protected override void SetTradeAccountsOnModel(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (ControlModel != null && !ControlModel.IsCleaned)
                ControlModel.SetTradeAccounts(tradeAccounts);
        }
    }

    /// <summary>
    /// 期货模式启动: the same form as the futures mode order.
    /// </summary>
    public class FutureModeStartV2UC : FutureModeOrderV2UC
    {
        public void InitGoods(List<NativeCodeID> codeIDs, bool disableTrade)
        {
            InitGoods(codeIDs);
            btnPlaceOrder.Enabled = !disableTrade;
        }
    }

    /// <summary>
    /// 股票模式启动: the same form as the stock mode order.
    /// </summary>
    public class StockModeStartV2UC : StockModeOrderV2UC
    {
        public void InitGoods(List<NativeCodeID> codeIDs, bool disableTrade)
        {
            InitGoods(codeIDs);
            btnPlaceOrder.Enabled = !disableTrade;
        }
    }
}
