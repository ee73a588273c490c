/*
 * A futures order-entry control that pairs a view model with an order-book sub-control and lets
 * the view model call back into it through IPlaceOrderView. The constructor builds the view model,
 * hands a shared HandicapViewModel to both sides and points a BindingSource at the view model.
 * OnLoad runs once: it initialises the view model, fills the account list, adds two-way bindings,
 * starts a 500 ms timer that repaints the code panel on request, then attaches click handlers.
 * Callbacks that may arrive from other threads are queued onto the UI thread with BeginInvoke.
 * Cleanup stops the timer, disposes the binding source and clears the view model's delegates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Practices.ServiceLocation;
using torsafen.FutureBiz;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels.Trade.Future;
using BriviVik.Modules.Smart.Views.Trade.Future;
using DalnoTia.Modules.Trader;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.View.Setting;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using BriviVik.Modules.Smart.Common;
using CommonHelper = BriviVik.Common.CommonHelper;

namespace BriviVik.Modules.Smart.Views.Trade
{
	/// <summary>
	/// 综合交易界面-左边下单界面UC-期货
	/// </summary>
	public partial class FutureHandicapOrderUC : BaseUserControl, IPlaceOrderView
	{
		/// <summary>
		/// Set on the first OnLoad so the setup work is not repeated if OnLoad runs again.
		/// </summary>
		private bool isLoaded;
		/// <summary>
		/// Holds the dialog opened by ShowConfirmPlaceOrder so that HideConfirmPlaceOrder can close
		/// it from outside.
		/// </summary>
		private Form confirmPlaceOrderWin;
		private IConfirmPlaceOrder confirmOrderUc;
		private FutureHandicapOrderViewModel viewModel;
		private System.Windows.Forms.Timer refreshTimer;
		/// <summary>
		/// Area where PanelCode_Paint centres the category name, scaled by the DPI factors; with
		/// scaleX 1.5 the left edge is (int)(88 × 1.5) = 132 and the width is 210.
		/// </summary>
		private Rectangle codeNameRect = new Rectangle((int)(88f * scaleX), (int)(5f * scaleY), (int)(140f * scaleX), (int)(30f * scaleY));
		/// <summary>
		/// Created together with accountUserDefMultiple on the first ShowAccountUserDefMultiple
		/// call and reused after that.
		/// </summary>
		private Popup popupAccMultiple;
		private AccountUserDefMultiple accountUserDefMultiple;
		/// <summary>
		/// The one source for every binding made in SetBindings; its DataSource is set to the view
		/// model in the constructor.
		/// </summary>
		private BindingSource bs = new BindingSource();

		#region 属性
		/// <summary>
		/// 账号
		/// </summary>
		protected virtual CheckedComboBoxEdit ComboBoxTradeAccList
		{
			// BindTradeAccounts and GetSelectedTradeAccount go through this virtual property, but
			// Init attaches its event handlers to the field directly.
			get { return comboBoxTradeAccList; }
		}

		/// <summary>
		/// 获取或设置ViewModel
		/// </summary>
		public FutureHandicapOrderViewModel ViewModel
		{
			get { return this.viewModel; }
			// Also assigns the base ViewModel so the base class holds the same instance as the
			// typed field.
			set
			{
				this.viewModel = value;
				base.ViewModel = value;
			}
		}

		/// <summary>
		/// 定时刷新
		/// </summary>
		protected System.Windows.Forms.Timer RefreshTimer
		{
			get
			{
				// Created lazily on first access with Timer_Tick hooked up once, so Cleanup can
				// reach it even if Init never ran.
				if (refreshTimer == null)
				{
					refreshTimer = new System.Windows.Forms.Timer { Interval = 500 };
					refreshTimer.Tick += Timer_Tick;
				}
				return refreshTimer;
			}
		}
		#endregion

		public FutureHandicapOrderUC()
		{
			// Must run first, because everything below uses the designer-created controls.
			InitializeComponent();

			contractPropertyInput.IsStock = false;

			// The view model receives this control so it can call the IPlaceOrderView methods
			// further down.
			ViewModel = new FutureHandicapOrderViewModel(this);
			// Both delegates are set to null again in Cleanup.
			ViewModel.ActionRefreshHandicap = RefreshHandicap;
			ViewModel.OrderDataChanged = OrderDataChanged;
			base.ModuleItemInfo = ModuleItemConstant.HandicapOrder;

			// One instance is given to both the order view model and the order-book control so
			// they work on the same data.
			var hViewModel = new HandicapViewModel(false);
			ViewModel.SetHandicapViewModel(hViewModel);

			futureHandicapUC.SetDataContext(hViewModel, ViewModel);

			// Only the data source is set here; the bindings themselves are added later in
			// SetBindings during OnLoad.
			bs.DataSource = ViewModel;
		}

		#region 私有方法
		private void Timer_Tick(object sender, EventArgs e)
		{
			// Polling flag: the view model sets IsRefresh and each tick clears it and repaints, so
			// several changes within 500 ms produce a single repaint.
			if (!ViewModel.IsRefresh)
			{
				return;
			}

			ViewModel.IsRefresh = false;
			panelCode.Refresh();
		}

		#endregion
		#region 刷新五档

		private void RefreshHandicap()
		{
			this.futureHandicapUC?.RefreshHandicap();
		}

		/// <summary>
		/// 交易数据改变
		/// </summary>
		/// <param name="e"></param>
		private void OrderDataChanged(OrderDataArgs e)
		{
			// BeginInvoke needs a window handle, so calls that arrive before the handle exists or
			// after disposal are dropped.
			if (ViewModel == null || !IsHandleCreated || IsDisposed)
			{
				return;
			}

			BeginInvoke(new System.Action(() =>
			{
				// ViewModel is read again when the queued call runs, not when it was queued.
				var viewModel = this.ViewModel;
				viewModel?.SetHandicapOrderNum();
			}));
		}
		#endregion

		#region 重写方法
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (isLoaded || ViewModel == null)
			{
				return;
			}
			isLoaded = true;

			// The view model is initialised before Init, because Init reads its state such as
			// UnlockContractProperty and TradeAccList.
			ViewModel.InitOnLoad();
			this.Init();
			this.Refresh();
		}

		public override void Cleanup()
		{
			base.Cleanup();

			// Uses the property so the timer exists before its handler is removed through the
			// field on the next line.
			this.RefreshTimer.Stop();
			this.refreshTimer.Tick -= Timer_Tick;

			if (this.bs != null)
			{
				this.bs.Dispose();
			}

			this.contractPropertyInput.Cleanup();

			this.ViewModel.ActionRefreshHandicap = null;
			this.ViewModel.OrderDataChanged = null;
		}
		#endregion
		#region 初始化
		/// <summary>
		/// 初始化页面
		/// </summary>
		private void Init()
		{
			// Loads order-book data for the current code before the handlers and bindings are set
			// up.
			ViewModel.InitHandicapDataForCodeId();

			LoadMenuItem();
			this.pictureBoxLock.Image = ViewModel.UnlockContractProperty ? Resources.lock03_open : Resources.lock03;

			// Handlers are attached here rather than in the constructor, so they are only active
			// after the first load.
			comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
			comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;
			this.panelCode.Paint += new PaintEventHandler(this.PanelCode_Paint);

			SetBindings();

			// Started after the bindings exist, since ticks repaint from view-model state.
			this.RefreshTimer.Start();

			AttachEvent();
		}

		private void AttachEvent()
		{
			this.contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;

			this.pictureBoxLock.Click += PictureBoxLock_Click;
			this.chkBeishu.Click += BtnBeishu_Click;
			this.rdBtnAutoOpenCover.Click += RdBtnSetPsType_Click;
			this.rdBtnOpen.Click += RdBtnSetPsType_Click;
			this.rdBtnCover.Click += RdBtnSetPsType_Click;
			this.rdBtnCoverToday.Click += RdBtnSetPsType_Click;
		}

		/// <summary>
		/// 设置双向绑定
		/// </summary>
		private void SetBindings()
		{
			// The account combo is filled before any binding is added.
			BindTradeAccounts(ViewModel.TradeAccList);

			// 合约
			this.contractPropertyInput.DataBindings.Add("Text", this.bs, "CurrentCPEntity.Code", false, DataSourceUpdateMode.OnPropertyChanged);

			// 倍数
			this.chkBeishu.DataBindings.Add("Checked", this.bs, "UsePlaceOrderRuleSetting", false, DataSourceUpdateMode.OnPropertyChanged);
			// Enabled is bound as well, so the view model decides whether the multiple-rule
			// checkbox can be used.
			this.chkBeishu.DataBindings.Add("Enabled", this.bs, "EnablePlaceOrderRuleSetting", false, DataSourceUpdateMode.OnPropertyChanged);

			// 设置显示数量
			this.numericUpDownD.DataBindings.Add("value", this.bs, "SelectedPlaceOrderRuleValue", false, DataSourceUpdateMode.OnPropertyChanged);
			// The decimal places and step follow whichever order-size rule is currently selected.
			this.numericUpDownD.DataBindings.Add("DecimalPlaces", this.bs, "SelectedPlaceOrderRuleDigit", false, DataSourceUpdateMode.OnPropertyChanged);
			this.numericUpDownD.DataBindings.Add("Increment", this.bs, "SelectedPlaceOrderNumIncrement", false, DataSourceUpdateMode.OnPropertyChanged);
			this.labelUnit.DataBindings.Add("Text", this.bs, "Unit", false, DataSourceUpdateMode.OnPropertyChanged);
			this.checkBoxMinOne.DataBindings.Add("Checked", this.bs, "IsMinOne", false, DataSourceUpdateMode.OnPropertyChanged);

			// RdBtnSetPsType_Click casts these tags to PositionType; a button without a tag is
			// ignored there.
			this.rdBtnAutoOpenCover.Tag = PositionType.CoverAutoOpenClose;
			this.rdBtnOpen.Tag = PositionType.Open;
			this.rdBtnCover.Tag = PositionType.Cover;
			this.rdBtnCoverToday.Tag = PositionType.CoverToday;

			// 开平
			this.rdBtnAutoOpenCover.DataBindings.Add("Checked", this.bs, "PoEntity.IsCoverAutoOpenClose", false, DataSourceUpdateMode.OnPropertyChanged);
			this.rdBtnOpen.DataBindings.Add("Checked", this.bs, "PoEntity.IsOpen", false, DataSourceUpdateMode.OnPropertyChanged);
			// Note that the "平仓" button is bound to IsCoverCloseYesterday.
			this.rdBtnCover.DataBindings.Add("Checked", this.bs, "PoEntity.IsCoverCloseYesterday", false, DataSourceUpdateMode.OnPropertyChanged);
			this.rdBtnCoverToday.DataBindings.Add("Checked", this.bs, "PoEntity.IsCoverToday", false, DataSourceUpdateMode.OnPropertyChanged);

			// 下单弹出确认框
			this.checkBoxOrderDlg.DataBindings.Add("Checked", this.bs, "IsShowOrderDialog", false, DataSourceUpdateMode.OnPropertyChanged);

			#region 下单组合设置
			// 手数
			this.rdUserDefVolume.DataBindings.Add("Checked", this.bs, "IsUserDefVolume", false, DataSourceUpdateMode.OnPropertyChanged);
			// 保证金
			this.rdBtnFixedAmount.DataBindings.Add("Checked", this.bs, "IsFixdAmount", false, DataSourceUpdateMode.OnPropertyChanged);
			// 风险度
			this.rdBtnFixedCapitalRatio.DataBindings.Add("Checked", this.bs, "IsFixedCapitalRatio", false, DataSourceUpdateMode.OnPropertyChanged);
			// 市值
			this.rdBtnMarketValue.DataBindings.Add("Checked", this.bs, "IsMarketValue", false, DataSourceUpdateMode.OnPropertyChanged);
			//仓位倍数=杠杆
			this.rdBtnLever.DataBindings.Add("Checked", this.bs, "IsLever", false, DataSourceUpdateMode.OnPropertyChanged);
			#endregion
		}

		/// <summary>
		/// 加载菜单
		/// </summary>
		private void LoadMenuItem()
		{
		}
		#endregion

		#region 事件
		/// <summary>
		/// 合约类型改变
		/// </summary>
		private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
		{
			if (ViewModel == null)
			{
				return;
			}
			// Looks up the full contract entity for the newly chosen code; the Text binding on
			// contractPropertyInput then follows CurrentCPEntity.Code.
			ViewModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
		}

		/// <summary>
		/// 绘制
		/// </summary>
		private void PanelCode_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is painted until a tick is available; the spread text uses the P format, so
			// 0.0123 is shown as a percentage of about 1.23.
			if (ViewModel.CurrentTickEntity != null)
			{
				// 合约
				var categoryName = PlaceOrderHelper.GetCategoryName(ViewModel.CurrentCPEntity);
				e.Graphics.DrawString(categoryName, GDIResHelper.Instance.Font12B, GDIResHelper.Instance.BlackBrush, codeNameRect, GDIResHelper.Instance.CenterFormat);
				// A new brush is made on every paint and released by the using block; the shared
				// fonts and formats are not disposed.
				using (Brush fluctuationBrush = new SolidBrush(CommonHelper.DataToColor((double)ViewModel.CurrentTickEntity.FluctuationCSpread)))
				{
					var fluctuationCSpreadText = String.Format("{0:P}", ViewModel.CurrentTickEntity.FluctuationCSpread);
					e.Graphics.DrawString(fluctuationCSpreadText, GDIResHelper.Instance.Font12B, fluctuationBrush, 238 * scaleX, 5*scaleY);
				}
			}
		}

		/// <summary>
		/// 锁定打开合约切换
		/// </summary>
		private void PictureBoxLock_Click(object sender, EventArgs e)
		{
			// Flips the lock and swaps the icon so it matches the new state.
			ViewModel.UnlockContractProperty = !ViewModel.UnlockContractProperty;
			this.pictureBoxLock.Image = ViewModel.UnlockContractProperty ? Resources.lock03_open : Resources.lock03;
		}

		/// <summary>
		/// 账号显示事件
		/// </summary>
		private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			if (ViewModel != null)
			{
				// Replaces the combo's default joined item text with the view model's summary.
				e.DisplayText = ViewModel.SelectedTradeInfo;
			}
		}

		private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
		{
			ViewModel?.CheckTradeAccountCmd.Execute(null);
		}

		private void BtnBeishu_Click(object sender, EventArgs e)
		{
			// The handler sees the checkbox state after the click has toggled it, so the settings
			// command runs only when the box is being turned on.
			if (chkBeishu.Checked)
			{
				ViewModel?.ShowAccountTradeSettingsCmd.Execute(null);
			}
		}

		private void RdBtnSetPsType_Click(object sender, EventArgs e)
		{
			var rb = sender as RadioButton;
			if (rb == null || rb.Tag == null)
			{
				return;
			}

			var positionType = (PositionType)rb.Tag;
			ViewModel?.SetPsTypeCmd.Execute(positionType);
		}
		#endregion

		#region IPlaceOrderView接口

		//设置焦点到当前输入项
		public void ResetFocus()
		{
		}

		public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
		{
		}

		public void ShowAccPositionList(bool isShow)
		{
		}

		/// <summary>
		/// 打开自定义倍数的账号列表
		/// </summary>
		public void ShowAccountUserDefMultiple()
		{
			if (accountUserDefMultiple == null)
			{
				// The popup is built once and opens above-right of chkBeishu on every later call.
				accountUserDefMultiple = new AccountUserDefMultiple(EShowTradeAccountMode.Future) { BorderStyle = BorderStyle.FixedSingle };
				accountUserDefMultiple.ResetSize();
				popupAccMultiple = new Popup(accountUserDefMultiple);
				popupAccMultiple.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
			}
			accountUserDefMultiple.ResetSize();
			popupAccMultiple.Show(chkBeishu, new Rectangle(0, -2, 0, 0));

			accountUserDefMultiple.SetFocus();
		}

		/// <summary>
		/// 显示下单确认对话框
		/// </summary>
		/// <returns></returns>
		public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
		{
			var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);
			// Blocks until the modal dialog closes; the result is true only for OK and false
			// otherwise, never null.
			return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
		}

		/// <summary>
		/// 隐藏确认下单对话框
		/// </summary>
		public void HideConfirmPlaceOrder()
		{
			if (this.confirmPlaceOrderWin != null)
			{
				// Setting DialogResult closes the modal dialog, and ShowConfirmPlaceOrder then
				// returns true.
				this.confirmPlaceOrderWin.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// 委托汇总
		/// </summary>
		public void UpdateTotalSummary()
		{
		}

		public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
		{
			// Skipped after the view model is cleaned up, so a late account update cannot refill
			// the combo.
			if (ViewModel == null || ViewModel.IsCleaned || tradeAccList == null || ComboBoxTradeAccList == null)
			{
				return;
			}

			// BeginUpdate/EndUpdate group the whole refill into one update.
			ComboBoxTradeAccList.Properties.Items.BeginUpdate();
			ComboBoxTradeAccList.Properties.Items.Clear();

			foreach (var tradeAcc in tradeAccList)
			{
				// An account shows as checked only if it is both IsChecked and IsEnabled; a
				// disabled account with IsChecked true appears unchecked and greyed out.
				ComboBoxTradeAccList.Properties.Items.Add(tradeAcc, tradeAcc.TradeId, tradeAcc.IsChecked && tradeAcc.IsEnabled ? CheckState.Checked : CheckState.Unchecked, tradeAcc.IsEnabled);
			}

			ComboBoxTradeAccList.Properties.Items.EndUpdate();
			ComboBoxTradeAccList.Refresh();
		}

		public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
		{
			// If the combo is missing or empty, the caller's list is returned unchanged.
			if (ComboBoxTradeAccList == null || ComboBoxTradeAccList.Properties.Items.Count == 0)
			{
				return tradeAccList;
			}
			var selectAccounts = new List<TradeAccountEntity>();
			foreach (var item in ComboBoxTradeAccList.Properties.Items)
			{
				var sel = item as CheckedListBoxItem;
				if (sel != null && sel.CheckState == CheckState.Checked && sel.Enabled)
				{
					var tradeAccount = sel.Value as TradeAccountEntity;
					// Only ever sets IsChecked to true; entities that are not collected keep their
					// earlier IsChecked value.
					tradeAccount.IsChecked = true;
					selectAccounts.Add(tradeAccount);
				}
			}
			return selectAccounts;
		}

		public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
		{
			if (!IsHandleCreated || IsDisposed)
			{
				return;
			}

			// Queued onto the UI thread; the view-model checks run when the call executes, because
			// cleanup may have happened in between.
			BeginInvoke(new Action(() =>
			{
				if (ViewModel == null || ViewModel.IsCleaned)
				{
					return;
				}

				ViewModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
			}));
		}

		public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
		{
			if (!IsHandleCreated || IsDisposed)
			{
				return;
			}

			// Same marshalling as UpdateTradeAccountData, so the account list only changes on the
			// UI thread.
			BeginInvoke(new Action(() =>
			{
				if (ViewModel == null || ViewModel.IsCleaned)
				{
					return;
				}

				ViewModel.SetTradeAccounts(tradeAccounts);
			}));
		}

		#endregion

        /// <summary>
        /// 更新显示数据
        /// </summary>
        public void UpdateDisplayText()
        {
        }
    }
}
