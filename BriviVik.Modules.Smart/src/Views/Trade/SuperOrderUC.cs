/*
 * Hosts one of two order child controls, a futures view or a stock view, and switches between them
 * as the contract changes. Each child is created once, on demand, by EnsureFutureUC or
 * EnsureStockUC. Creation copies the flags and account UI held here, routes the child's category
 * and contract-property callbacks back into SwitchTradeUI, and adds the child's model to the
 * ganged view model. CurCodeID, when set before loading, decides which child is built. The delayed
 * Load handler then displays that child. Property setters forward only to children that already
 * exist.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using UICommon = BriviVik.Common;
using BriviVik.Common;

#endregion

namespace BriviVik.Modules.Smart.Views.Trade
{
	public partial class SuperOrderUC : BaseUserControl
	{
		/// <summary>
		/// Read only when a child is created. The DisableSuperUI setter does not update it, so a
		/// child created later takes the value last given to InitUIFlag.
		/// </summary>
		private bool initDisableSuperUI = true;
		private bool initIsExpanded = true;
		private NativeCodeID curCodeID;
		private UICommon.Interface.ISwitchUI accountManageUI;

		#region Public Properties

		public bool IsStock { get; private set; }

		/// <summary>
		/// Write-only: the value goes straight to the existing children and is not kept here.
		/// </summary>
		public bool DisableSuperUI
		{
			set
			{
				if (NormalOrderView != null)
				{
					NormalOrderView.DisableSuperUI = value;
				}
				if (StockNormalOrderView != null)
				{
					StockNormalOrderView.DisableSuperUI = value;
				}
			}
		}

		/// <summary>
		/// The getter also overwrites initIsExpanded with the live state. It is true if either
		/// existing child is expanded, and false when neither child exists.
		/// </summary>
		private bool IsExpanded
		{
			get
			{
				return initIsExpanded =
					(NormalOrderView?.IsExpanded ?? false) || (StockNormalOrderView?.IsExpanded ?? false);
			}
			set
			{
				initIsExpanded = value;
			}
		}

		public new bool IsGlobalGanged
		{
			get
			{
				return base.IsGlobalGanged;
			}

			set
			{
				base.IsGlobalGanged = value;
				if (NormalOrderView != null)
				{
					NormalOrderView.OrderUC.IsGlobalGanged = value;
				}
				if (StockNormalOrderView != null)
				{
					StockNormalOrderView.OrderUC.IsGlobalGanged = value;
				}
			}
		}

		public new BaseGangedViewModel ViewModel
		{
			get
			{
				return base.ViewModel as BaseGangedViewModel;
			}
			private set
			{
				base.ViewModel = value;
			}
		}

		public FutureSuperOrderUC NormalOrderView { get; private set; }

		public StockSuperOrderUC StockNormalOrderView { get; private set; }

		public NativeCodeID CurCodeID
		{
			get
			{
				return curCodeID;
			}

			// Picks the stock view for stock contracts, and for any contract when broker functions
			// are disabled. In that disabled case a non-stock contract still gets a stock view,
			// but no entity is pushed into it. The view is created here but not displayed.
			set
			{
				curCodeID = value;
				IsStock = curCodeID.IsStockContract();
				ContractPropertyEntity contractPropertyEntity = curCodeID.GetContractPropertyEntity();
				if (IsStock || AppHelper.BrokerCommFuncDisabled)
				{
					EnsureStockUC();
					if (IsStock)
					{
						StockNormalOrderView.ControlModel.CurrentCPEntity = contractPropertyEntity;
					}
				}
				else
				{
					EnsureFutureUC();
					NormalOrderView.ControlModel.CurrentCPEntity = contractPropertyEntity;
				}
			}
		}

		public UICommon.Interface.ISwitchUI AccountManageUI
		{
			set
			{
				accountManageUI = value;
				if (NormalOrderView != null)
				{
					NormalOrderView.AccountManageUI = accountManageUI;
				}

				if (StockNormalOrderView != null)
				{
					StockNormalOrderView.AccountManageUI = accountManageUI;
				}
			}
		}

		#endregion

		#region Constructors and Destructor

		public SuperOrderUC()
		{
			this.InitializeComponent();

			this.Init();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Waits 100 ms before building the visible child, using the IsStock value set through
		/// CurCodeID by that time.
		/// </summary>
		private async void SuperOrderUC_Load(object sender, EventArgs e)
		{
			await Task.Delay(100);
			this.InitOnLoad(IsStock);
		}

		/// <summary>
		/// Removes the handlers attached in EnsureFutureUC and EnsureStockUC. Any exception is
		/// logged and not rethrown, so cleanup of the base always completes first.
		/// </summary>
		public override void Cleanup()
		{
			base.Cleanup();

			try
			{
				this.Load -= SuperOrderUC_Load;
				this.StockNormalOrderView?.OrderUC.DetachContractPropertyTypeChanged(this.CommonContractPropertyTypeChanged);
				this.NormalOrderView?.OrderUC.DetachContractPropertyTypeChanged(this.CommonContractPropertyTypeChanged);
			}
			catch(Exception  ex)
			{
				CyvaNix.Log.Logger.Error(ex.ToString());
			}
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Only affects children created after this call. Children that already exist keep their
		/// settings.
		/// </summary>
		public void InitUIFlag(bool isExpanded, bool disableSuperUI)
		{
			this.initIsExpanded = isExpanded;
			this.initDisableSuperUI = disableSuperUI;
		}

		#endregion

		#region Methods

		private void Init()
		{
			this.UseExStyleComposited = true;
			this.IsHideMenuShortcutKey = true;
			this.ModuleItemInfo = UICommon.ModuleItemConstant.SuperOrder;

			this.ViewModel = new BaseGangedViewModel(this);
			this.Size = Win32Helper.DpiSize(ModuleItemInfo.Width, ModuleItemInfo.Height);

			this.Load += SuperOrderUC_Load;
		}

		private void InitOnLoad(bool isStock)
		{
			//构造没有的UI
			if (IsStock || AppHelper.BrokerCommFuncDisabled)
			{
				EnsureStockUC();
				SwitchToStockUI(StockNormalOrderView, this.initIsExpanded, false);
			}
			else
			{
				EnsureFutureUC();
				SwitchToFutureUI(NormalOrderView, this.initIsExpanded, false);
			}
		}

		private void SwitchToFutureUI(FutureSuperOrderUC futureNormalOrderUC, bool isExpanded, bool setFocus)
		{
			// True while no stock view has ever been created. It is passed to ExpandSuperUI and
			// also decides whether a collapsed futures view resets its form size.
			var expandStockUI = this.StockNormalOrderView == null;

			//显示期货的界面
			if (ClientHelper.SetContent(this, futureNormalOrderUC))
			{
				// Expansion and group registration happen only when SetContent returns true.
				if (isExpanded)
				{
					NormalOrderView.ExpandSuperUI(isExpanded, expandStockUI);
				}
				else if (expandStockUI)
				{
					futureNormalOrderUC?.ResetFormSize();
				}

				//加入到统一管理列表中
				this.UpdateGroupIds(futureNormalOrderUC.OrderUC);
			}
			// Focus and account settings are applied even when SetContent returned false.
			if (setFocus)
			{
				futureNormalOrderUC?.OrderUC.SetInputFocus();
			}
			futureNormalOrderUC?.ShowAccountSetting();
		}

		private void SwitchToStockUI(StockSuperOrderUC stockNormalOrderUC, bool isExpanded, bool setFocus)
		{
			//显示证券的界面
			if (ClientHelper.SetContent(this, stockNormalOrderUC))
			{
				if (isExpanded)
				{
					stockNormalOrderUC.ExpandSuperUI(isExpanded, true);
				}
				else
				{
					stockNormalOrderUC?.ResetFormSize();
				}

				//加入到统一管理列表中
				this.UpdateGroupIds(stockNormalOrderUC.OrderUC);
			}
			if (setFocus)
			{
				stockNormalOrderUC?.OrderUC.SetInputFocus();
			}
			stockNormalOrderUC?.ShowAccountSetting();
		}

		private void EnsureFutureUC()
		{
			// Runs once: the view is kept for the control's lifetime and reused on every switch.
			if (this.NormalOrderView == null)
			{
				this.NormalOrderView = new FutureSuperOrderUC()
				{
					DisableNaviMenu = true,
					DisableSuperUI = this.initDisableSuperUI,
					AccountManageUI = accountManageUI,
				};
				this.NormalOrderView.OrderUC.IsGlobalGanged = IsGlobalGanged;
				this.NormalOrderView.OrderUC.HasTopTab = false;
				this.NormalOrderView.ControlModel.CodeCategoryChanged = this.OnCodeCategoryChanged;
				this.NormalOrderView.OrderUC.AttachContractPropertyTypeChanged(this.CommonContractPropertyTypeChanged);

				// Registers the child's model so ganged updates reach it.
				this.ViewModel.SubGangedViewModelList.Add(this.NormalOrderView.ControlModel);
			}
		}

		private void EnsureStockUC()
		{
			if (this.StockNormalOrderView == null)
			{
				this.StockNormalOrderView = new StockSuperOrderUC()
				{
					DisableNaviMenu = true,
					DisableSuperUI = initDisableSuperUI,
					AccountManageUI = accountManageUI,
				};
				this.StockNormalOrderView.OrderUC.IsGlobalGanged = IsGlobalGanged;
				this.StockNormalOrderView.OrderUC.HasTopTab = false;
				this.StockNormalOrderView.ControlModel.CodeCategoryChanged = this.OnCodeCategoryChanged;
				this.StockNormalOrderView.OrderUC.AttachContractPropertyTypeChanged(this.CommonContractPropertyTypeChanged);

				this.ViewModel.SubGangedViewModelList.Add(this.StockNormalOrderView.ControlModel);
			}
		}


		///<summary> 合约类型变化
		/// </summary>
		private void OnCodeCategoryChanged(NativeCodeID codeID)
		{
			// A category change coming from a child switches the view without taking input focus.
			this.SwitchTradeUI(codeID, false);
		}

		private void SwitchTradeUI(NativeCodeID codeID, bool setFocus = true)
		{
			// Ignores callbacks that arrive after Cleanup has run.
			if (this.IsCleared)
				return;

			if (codeID.IsStockContract())
			{
				this.IsStock = true;
				this.EnsureStockUC();
				// A visible stock view whose contract is locked (UnlockContractProperty false)
				// keeps its current contract and stays as it is. A hidden view, or an unlocked
				// one, takes the new entity and is shown.
				if (StockNormalOrderView.ViewModel != null && (!this.StockNormalOrderView.Visible || StockNormalOrderView.ControlModel.UnlockContractProperty))
				{
					this.StockNormalOrderView.ControlModel.SetCPEntity(codeID.GetContractPropertyEntity(), false, false);
					this.SwitchToStockUI(this.StockNormalOrderView, this.IsExpanded, setFocus);
				}
			}
			else if(!AppHelper.BrokerCommFuncDisabled)
			{
				// Reached only for non-stock contracts when broker functions are enabled. When
				// they are disabled, such contracts change nothing.
				this.IsStock = false;
				this.EnsureFutureUC();
				if (NormalOrderView.ViewModel != null)
				{
					if (!this.NormalOrderView.Visible || NormalOrderView.ControlModel.UnlockContractProperty)
					{
						this.NormalOrderView.ControlModel.SetCPEntity(codeID.GetContractPropertyEntity(), false);
						this.SwitchToFutureUI(this.NormalOrderView, this.IsExpanded, setFocus);
					}
				}
			}
		}

		private void CommonContractPropertyTypeChanged(object sneder, ContractPropertyTypeChangedArgs arg)
		{
			// A contract-property type change switches views and, by default, moves input focus to
			// the new order input.
			this.SwitchTradeUI(arg.NewCodeID);
		}

		#endregion
	}
}
