/*
 * Static helpers that open the trading, calculation, chart and settings windows, and one
 * permission check. Order, margin, super-order and composition windows are single-instance: each
 * call looks up the form registered in ModulesGlobals for its SingleFormType. If none exists, it
 * builds the control, creates a form through IModuleService and registers it. If one exists, it
 * takes the form's first child control, pushes the new codes into it and brings the form forward.
 * Most other helpers build a fresh control on every call, except quick order, which reuses one
 * cached control. The batch-order helpers instead send a refresh message after making sure the
 * window is loaded.
 */
namespace CalvaVia.Common
{
	using DevExpress.XtraEditors;
	using Microsoft.Practices.ServiceLocation;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using torsafen;
	using CalvaVia.View;
	using CalvaVia.View.Common;
	using BriviVik.Common;
	using BriviVik.Common.Interface;
	using BriviVik.Modules.Common;
	using BriviVik.Modules.Common.Forms;
	using BriviVik.Modules.Common.Interface;
	using BriviVik.Modules.Entities;
	using BriviVik.Modules.KChart.Views;
	using BriviVik.Modules.KChart.Views.Chart;
	using BriviVik.Modules.Model;
	using BriviVik.Modules.Model.Templates;
	using BriviVik.Modules.Smart.Views.PlaceOrders;
	using BriviVik.Modules.Smart.Views.Trade;
	using ZenleTec.Modules.Entities.StrategyCreator;
	using ZenleTec.Modules.Entities.Tactic;
	using ZenleTec.Modules.Entities.Trade;
	using ZenleTec.Modules.Interfaces.KChart;
	using ZenleTec.Services.Model.Authen;
	using ZenleTec.Services.Model.GoodsProperty;
	using DalnoTia.Modules.Account.View;
	using CyvaNix.Common;
	using CyvaNix.Log;

	/// <summary>
	/// 公有类库
	/// </summary>
	public class Common
	{
		#region 头寸计算
		/// <summary>
		/// 显示头寸计算
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="codeId"></param>
		public static void ShowPositionCalculation(object owner, NativeCodeID codeId)
		{
			// The code is set on the shared position-calculation service before the control is
			// constructed, so the service already holds it when the control and its view model are
			// built.
			GoodsKey value = new GoodsKey(codeId);
			var svc = ServiceLocator.Current.GetInstance<IPositionCalculationService>();
			svc.SetCodeID(value);
			var innerComp = new PositionCalculationUC();
			var vm = innerComp.ViewModel;
			ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(innerComp, new FormOptions("头寸计算", innerComp.Size, true, null));
		}
		#endregion

		#region 显示覆盖功能的下单窗口
		/// <summary>
		/// 显示覆盖功能的下单窗口
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="codeId"></param>
		public static void ShowCoverPositionWindow(object ownerElement, NativeCodeID codeId, PositionSizeEntity pse = null)
		{
			// Resolves the owner element to its form. A new TradeQuickOrder is built on every call
			// here, unlike ShowQuickOrder, which reuses its cached instance.
			var form = ClientHelper.GetOwnerForm(ownerElement);
			TradeQuickOrder uc = new TradeQuickOrder();
			uc.CurCodeID = codeId;
			uc.IsGlobalGanged = true;
			FormHelper.ShowUserControlForm(uc, form, CyvaNix.Common.ImageHelper.ConvertToIcon(uc.ModuleItemInfo.ModuleImage, uc.ModuleItemInfo.ModulePhoto));
			// The position size is applied only after the form has been shown. pse defaults to
			// null when the caller has no position to cover.
			uc.SetPositionSize(pse);
		}
		#endregion

		#region 快捷下单
		/// <summary>
		/// The one quick-order control shared by ShowQuickOrder calls. It is rebuilt when it is
		/// null or already disposed, because a disposed control cannot be shown again.
		/// </summary>
		static TradeQuickOrder tradeQuickOrder;
		/// <summary>
		/// 快捷下单
		/// </summary>
		public static void ShowQuickOrder(Control owner, NativeCodeID codeID, double price, bool isBuy)
		{
			// With a null owner, the new form is created without an owner form.
			Form form = owner==null ? null : owner.FindForm();
			bool createNew = tradeQuickOrder == null || tradeQuickOrder.IsDisposed;
			TradeQuickOrder uc = createNew ? new TradeQuickOrder() : tradeQuickOrder;
			uc.CurCodeID = codeID;
			uc.IsGlobalGanged = true;
			tradeQuickOrder = uc;
			// A new control is seeded with InitOrderData before it is shown. A reused control gets
			// SetOrderData instead, and its existing host form is restored and brought to the
			// front.
			if (createNew)
			{
				uc.InitOrderData(codeID, price, isBuy);
				FormHelper.ShowUserControlForm(uc, form, CyvaNix.Common.ImageHelper.ConvertToIcon(uc.ModuleItemInfo.ModuleImage, uc.ModuleItemInfo.ModulePhoto));
			}
			else
			{
				uc.SetOrderData(codeID, price, isBuy);
				// The reused control is expected to still sit in the form that showed it earlier,
				// since FindForm walks up to that form.
				Form parent = uc.FindForm();
				if (parent.WindowState == FormWindowState.Minimized)
				{
					parent.WindowState = FormWindowState.Normal;
				}
				parent.Show();
				parent.Activate();
			}
		}
		#endregion

		#region 显示下单窗口
		/// <summary>
		/// 显示下单窗口
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="lsCodes"></param>
		/// <returns>下单窗口实例</returns>
		public static TraderIndex ShowPlaceOrderWindow(Form owner, List<NativeCodeID> lsCodes, bool setCover = false, int initAccountCount = -1)
		{
			// Returns the registered trader-order form, or null when none has been registered yet.
			Form form = ModulesGlobals.GetSingleForm(SingleFormType.TraderOrder);
			TraderIndex uc = null;
			if (form == null)
			{
				uc = new TraderIndex();
				// Codes are set before the form is created, so the first display already shows
				// them.
				uc.setCodeIDs(lsCodes);
				uc.IsGlobalGanged = true;
				FormOptions option = uc.ModuleItemInfo.GetFormOptions();
				option.Owner = owner;
				form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, option);
				// Registering the form makes later calls reuse it through the else branch.
				ModulesGlobals. SetSingleForm(SingleFormType.TraderOrder, form);
			}
			else
			{
				// On reuse, the control is taken as the form's first child. If that child is not a
				// TraderIndex, uc stays null: the form is still shown, but the account count,
				// cover and visibility steps are skipped and null is returned.
				if (form.Controls.Count > 0)
				{
					uc = form.Controls[0] as TraderIndex;
					if (uc != null)
					{
						uc.setCodeIDs(lsCodes);
					}
				}
			}

			if (uc != null)
			{
				// -1 is the default when the caller supplies no account count.
				uc.SetInitAccountCount(initAccountCount);
			}

			// The form is shown before the cover radio and the position-info check run on the
			// control.
			ShowForm(form, owner);

			if( uc != null && lsCodes.IsNotEmpty())
			{
				if(setCover)
					uc.SetCoverRuleRadio();
				// The cross-platform account check runs only when more than one code was passed.
				if( lsCodes.Count > 1)
				{
					uc.CheckSetAccountPosiontsInfoVisible(); //持仓汇总才需要检查是否账户跨平台
				}
			}

			return uc;
		}
		#endregion

		#region 显示下单窗口
		/// <summary>
		/// 显示下单窗口
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="codeId"></param>
		public static void ShowPlaceOrderWindow(Form owner, NativeCodeID? codeId, double openPrice ,bool isBuy)
		{
			// A missing code passes a null list. The open price is applied only if a TraderIndex
			// came back.
			var win = Common.ShowPlaceOrderWindow(owner, codeId.HasValue ? new List<NativeCodeID>() { codeId.Value } : null);
			if (win != null)
			{
				win.SetOpenPrice(openPrice, isBuy);
			}
		}
		/// <summary>
		/// 显示下单窗口
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="ps"></param>
		/// <param name="po"></param>
		/// <param name="value"></param>
		public static void ShowPlaceOrderWindow(Form owner, List<PositionSizeEntity> ps, EPositionOperater po, double? value)
		{
			// Codes and trade ids are both de-duplicated. For example, positions (A, trade 1), (A,
			// trade 2), (B, trade 1) give codes [A, B] and an initial account count of 2. The
			// operation is then applied with the full, undeduplicated position list.
			var win = Common.ShowPlaceOrderWindow(owner, ps.Select(c => c.CodeID).Distinct().ToList(), false, ps.Select(c => c.TradeId).Distinct().Count());
			if (win != null)
			{
				win.SetPositionOperater(ps, po, value);
			}
		}
		#endregion

		#region 限额下单
		/// <summary>
		/// 限额下单
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="codeId"></param>
		public static void ShowMarginOrderWindow(Form owner, NativeCodeID? codeId = null)
		{
			// Same single-instance pattern as the trader-order form, keyed on
			// SingleFormType.MarginOrder.
			Form form = ModulesGlobals.GetSingleForm(SingleFormType.MarginOrder);
			MarginOrderUC uc = null;
			if (form == null)
			{
				// On first creation, codeId goes to both the constructor and InitUI, and the
				// control is ganged globally before the form exists.
				uc = new MarginOrderUC(codeId);
				uc.SetIsGlobalGanged(true);
				uc.InitUI(codeId);
				FormOptions option = uc.ModuleItemInfo.GetFormOptions();
				option.Owner = owner;
				form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, option);
				ModulesGlobals.SetSingleForm(SingleFormType.MarginOrder, form);
			}
			else
			{
				if (form.Controls.Count > 0)
				{
					uc = form.Controls[0] as MarginOrderUC;
					if (uc != null)
					{
						// On reuse, InitUI runs with whatever codeId was passed, including null.
						uc.InitUI(codeId);
					}
				}
			}
			ShowForm(form, owner);
		}
		#endregion

		#region 超级委托
		/// <summary>
		/// 超级委托
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="codeId"></param>
		public static void ShowSuperOrderForm(Form owner, NativeCodeID? codeId = null)
		{
			// Same single-instance pattern, keyed on SingleFormType.SuperOrder.
			Form form = ModulesGlobals.GetSingleForm(SingleFormType.SuperOrder);
			SuperOrderUC uc = null;
			if (form == null)
			{
				uc = new SuperOrderUC();
				// The code is set only when one was given, so a call without a code leaves the
				// control on its default or previously shown code.
				if (codeId != null)
				{
					uc.CurCodeID = codeId.Value;
				}
				uc.IsGlobalGanged = true;
				FormOptions option = uc.ModuleItemInfo.GetFormOptions();
				option.Owner = owner;
				// The super-order form is created without a maximize box.
				option.ShowMaximizeBox = false;
				form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, option);
				ModulesGlobals.SetSingleForm(SingleFormType.SuperOrder, form);
			}
			else
			{
				if (form.Controls.Count > 0)
				{
					uc = form.Controls[0] as SuperOrderUC;
					if (uc != null && codeId != null)
					{
						uc.CurCodeID = codeId.Value;
					}
				}
			}
			ShowForm(form, owner);
		}
		#endregion

		#region 组合计算
		/// <summary>
		/// 组合计算
		/// </summary>
		/// <param name="owner"></param>
        public static void ShowCompositionCalcForm(Form owner, List<NativeCodeID> codeIdList = null)
		{
			Form form = ModulesGlobals.GetSingleForm(SingleFormType.CompositionCalc);
			CompositionCalc uc = null;
			if (form == null)
			{
				// The control's Text becomes the form title in the options built below.
				uc = new CompositionCalc { Text = "组合计算" };
                if (codeIdList != null)
                {
                    uc.AddData(codeIdList);
                }

				// The composition form always opens maximized, sized from the control's own width
				// and height.
				FormOptions option = ClientHelper.GetFormOptions(uc.Text, uc.Width, uc.Height, openMaximized: true);
				option.Owner = owner;
				form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, option);
				ModulesGlobals.SetSingleForm(SingleFormType.CompositionCalc, form);

				// When the registered form closes, the captured control's data is cleared.
				form.FormClosed += (o, e) => uc.ClearData();
			}
			else
			{
				if (form.Controls.Count > 0)
				{
					uc = form.Controls[0] as CompositionCalc;
                    if (uc != null && codeIdList != null)
					{
                        // On reuse, new codes are handed to the existing control only when a list
                        // was supplied.
                        uc.AddData(codeIdList);
					}
				}
			}
			ShowForm(form, owner);
		}
		#endregion

		/// <summary>
		/// 显示非顶层窗口
		/// </summary>
		/// <param name="form"></param>
		/// <param name="owner"></param>
		public static void ShowForm(Form form, Form owner)
		{
			// The owner is changed only while the form is hidden. An already visible form keeps
			// its current owner and is just restored and activated.
			if (!form.Visible)
			{
				if (owner != null && owner != form.Owner)
				{
					form.Owner = null;
					form.Owner = owner;
				}
				form.Show();
			}
			
			// A minimized form is restored before Activate brings it to the front.
			if (form.WindowState == FormWindowState.Minimized)
			{
				form.WindowState = FormWindowState.Normal;
			}
			form.Activate();
		}
		
		/// <summary>
		/// 显示窗口
		/// </summary>
		/// <param name="form"></param>
		public static void ShowForm(Form form)
		{
			// A null or disposed form is ignored silently.
			if (form == null || form.IsDisposed)
			{
				return;
			}
            
			// The form is set to Normal unconditionally, so a maximized form is also returned to
			// its normal size.
			form.WindowState = FormWindowState.Normal;
			// An owned form is hidden along with a minimized owner, so the owner is restored first
			// for the form to be visible.
			if (form.Owner!=null && form.Owner.WindowState == FormWindowState.Minimized)
			{
				form.Owner.WindowState = FormWindowState.Normal;
			}
			form.Show();
			form.Activate();
		}

		/// <summary>
		/// 显示常规下单窗口
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="codeId"></param>
		public static void ShowNormalPlaceOrderWindow(object ownerElement, NativeCodeID codeId)
		{
			var form = ClientHelper.GetOwnerForm(ownerElement);
			
			// Builds a new normal-order control on every call. The window is not tracked in the
			// single-form registry.
			NormalIndexOrder normalOrderUC = new NormalIndexOrder();
			normalOrderUC.CurCodeID = codeId;
			normalOrderUC.IsGlobalGanged = true;

			FormHelper.ShowUserControlForm(normalOrderUC,form, CyvaNix.Common.ImageHelper.ConvertToIcon(normalOrderUC.ModuleItemInfo.ModuleImage, normalOrderUC.ModuleItemInfo.ModulePhoto));
		}
		
		/// <summary>
		/// 显示调仓下单窗口 By 品种
		/// </summary>
		/// <param name="ownerElement"></param>
		/// <param name="codeId"></param>
		public static void ShowAdjustPositionPlaceOrderByCodeIDWindow(object ownerElement, NativeCodeID codeId)
		{
			var form = ClientHelper.GetOwnerForm(ownerElement);

			// Builds a new adjust-position control on every call, seeded with the single code
			// before it is shown.
			AdjustPositionIndexOrder adjustPlaceOrderUC = new AdjustPositionIndexOrder();

            adjustPlaceOrderUC.CurCodeID = codeId;
            adjustPlaceOrderUC.IsGlobalGanged = true;
			FormHelper.ShowUserControlForm(adjustPlaceOrderUC, form, CyvaNix.Common.ImageHelper.ConvertToIcon(adjustPlaceOrderUC.ModuleItemInfo.ModuleImage, adjustPlaceOrderUC.ModuleItemInfo.ModulePhoto));
		}
		
		/// <summary>
		/// 显示调仓下单窗口 By 账号
		/// </summary>
		/// <param name="ownerElement"></param>
		/// <param name="tradeAccList"></param>
        public static void ShowAdjustPlaceOrderByAccWindow(object ownerElement,List<NativeTradeAccountID> tradeAccList)
		{
			var form = ClientHelper.GetOwnerForm(ownerElement);
			
			AccPositionIndexOrder adjustPlaceOrderUC = new AccPositionIndexOrder();
			adjustPlaceOrderUC.IsGlobalGanged = true;
			// Accounts are loaded before the form is shown. No code is set on this control.
			adjustPlaceOrderUC.InitTradeAccounts(tradeAccList);
			FormHelper.ShowUserControlForm(adjustPlaceOrderUC, form, CyvaNix.Common.ImageHelper.ConvertToIcon(adjustPlaceOrderUC.ModuleItemInfo.ModuleImage, adjustPlaceOrderUC.ModuleItemInfo.ModulePhoto));
		}
		
		/// <summary>
		/// 显示智能模型下单窗口
		/// </summary>
		/// <param name="ownerElement"></param>
		/// <param name="positions"></param>
		/// <param name="patternItem"></param>
		/// <param name="codeIds"></param>
		/// <param name="tradeAccIDs"></param>
		/// <param name="pcItem"></param>
		/// <param name="enableTradeRule">是否应用交易规则</param>
		public static void ShowModePlaceOrderWindow(object ownerElement, List<PositionSizeEntity> positions, List<PmVolumnData> pmVolumns, List<NativeCodeID> codeIds, List<NativeTradeAccountID> tradeAccIDs,CPatternItem patternItem,CPatternCreatorItem pcItem = null, List<CTacticSetting> lsSettings = null,bool? enableTradeRule = null, bool? enableIgnore = null, bool isShowSuccessGoto = true)
		{
			// Without a pattern item, nothing is shown.
			if (patternItem == null)
			{
				return;
			}
			
			var form = ClientHelper.GetOwnerForm(ownerElement);
			// Positions take precedence over volume data, and either one replaces the codeIds and
			// tradeAccIDs passed in. The two lists stay paired by index and keep duplicates: two
			// positions on code A give [A, A] and their two accounts.
			if (positions != null)
			{
				codeIds = positions.Select(it => it.CodeID).ToList();
				tradeAccIDs = positions.Select(it => it.GetTradeAccountID()).ToList();;
			}
			else if (pmVolumns != null)
			{
				codeIds = pmVolumns.Select(it => it.Goods).ToList();
				tradeAccIDs = pmVolumns.Select(it => it.AccountId).ToList();
			}
			
			// This bundle is shared by both control types below.
			ModelInitPatternParams patPcPorperty = new ModelInitPatternParams()
			{
				PatternItem = patternItem,
				PatternCreatorItem = pcItem,
				TacticSettings = lsSettings,
			};
			BaseUserControl uc = null;

			// Only a pattern with both trading and a data source enabled gets ModeIndexOrder. Any
			// other combination gets ModeIndexStart, which is told through InitGoods whether
			// trading is enabled.
			if (patternItem.EnableTrade && patternItem.EnableDataSource)
			{
				var indexOrder = new ModeIndexOrder();
				uc = indexOrder;
				indexOrder.IsGlobalGanged = true;
				indexOrder.InitTradeAccounts(tradeAccIDs);
				// Both initializers are called even though at most one of positions and pmVolumns
				// normally drives the lists above. Each receives its list as given, possibly null.
				indexOrder.InitByPositionSize(positions);
				indexOrder.InitByVolumn(pmVolumns);
				indexOrder.InitGoods(codeIds);
				// The first code becomes current. An empty list yields the default NativeCodeID.
				indexOrder.CurCodeID = codeIds.FirstOrDefault();
				indexOrder.InitPattern(patPcPorperty);
				// A null flag leaves the control's own default trade-rule setting untouched.
				if (enableTradeRule != null)
				{
					indexOrder.InitEnableTradeRule(enableTradeRule.Value);
				}

                if (enableIgnore != null)
                {
                    indexOrder.InitEnableIgnoreHistory(enableIgnore.Value);
                }

				indexOrder.InitEnableShowSuccessGoto(isShowSuccessGoto);
			}
			else
			{
				var indexOrder = new ModeIndexStart();
				uc = indexOrder;
				indexOrder.IsGlobalGanged = true;
				indexOrder.InitTradeAccounts(tradeAccIDs);
				indexOrder.InitByPositionSize(positions);
				indexOrder.InitByVolumn(pmVolumns);
				indexOrder.InitGoods(codeIds, patternItem.EnableTrade);
				indexOrder.CurCodeID = codeIds.FirstOrDefault();
				indexOrder.InitPattern(patPcPorperty);
				// In start mode, the trade-rule flag is applied only when the pattern enables
				// trading.
				if (patternItem.EnableTrade && enableTradeRule != null)
				{
					indexOrder.InitEnableTradeRule(enableTradeRule.Value);
				}

                if (enableIgnore != null)
                {
                    indexOrder.InitEnableIgnoreHistory(enableIgnore.Value);
                }
				
				indexOrder.InitEnableShowSuccessGoto(isShowSuccessGoto);
			}

			// The form is created with the owner form resolved above, and its icon is set from the
			// chosen control's module image.
			var frm = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, form, true);
			frm.Icon = CyvaNix.Common.ImageHelper.ConvertToIcon(uc.ModuleItemInfo.ModuleImage, uc.ModuleItemInfo.ModulePhoto);
			ShowForm(frm, form);
		}

		/// <summary>
	    /// 读取模块窗体实例并显示
	    /// </summary>
	    /// <param name="ownerElement"></param>
	    /// <param name="moduleItem"></param>
	    /// <param name="codeId"></param>
	    /// <param name="CreateUserControlFunc"></param>
	    public static void ShowModuleForm(object ownerElement, ModuleItem moduleItem, NativeCodeID codeId, Func<UserControl> CreateUserControlFunc)
		{
            var form = ClientHelper.GetOwnerForm(ownerElement);
            Form uc = ServiceLocator.Current.GetInstance<IFormInstanceService>().ReadInstance(moduleItem);
		
		    // An instance that was stored earlier is shown. If none exists, the control is built
		    // by the given factory and opened in a new module form.
		    if (uc != null)
		    {
		        // The stored form is shown with the resolved owner form. When neither a stored
		        // instance nor a factory exists, nothing is shown.
		        uc.Show(form);
		    }
		    else if (CreateUserControlFunc != null)
		    {
		        ServiceLocator.Current.GetInstance<IModuleService>().ShowForm(moduleItem, CreateUserControlFunc() as IUserControl, form);
		    }
		}
		
		/// <summary>
		/// 显示盘口下单
		/// </summary>
		/// <param name="ownerElement"></param>
		/// <param name="codeId"></param>
		public static void ShowHandicapPlaceOrderWindow(object ownerElement, NativeCodeID codeId)
		{
			var form = ClientHelper.GetOwnerForm(ownerElement);
		
			HandicapIndexOrder handicapOrderUC = new HandicapIndexOrder();
            handicapOrderUC.IsGlobalGanged = true;
            handicapOrderUC.CurCodeID = codeId;
			FormHelper.ShowUserControlForm(handicapOrderUC, form, CyvaNix.Common.ImageHelper.ConvertToIcon(handicapOrderUC.ModuleItemInfo.ModuleImage, handicapOrderUC.ModuleItemInfo.ModulePhoto));
		}

		/// <summary>
		/// 显示K线图窗口
		/// </summary>
		/// <param name="ownerElement"></param>
		/// <param name="codeId"></param>
		public static void ShowKLineChartWindow(object ownerElement, NativeCodeID codeId, bool isDefaultK = true)
		{
			// isDefaultK and the code go to the chart's constructor. The chart is shown through
			// the module service using its own module info, without an owner form.
			var uc = new SuperChart(isDefaultK, codeId);

			ServiceLocator.Current.GetInstance<IModuleService>().ShowForm(uc.ModuleItemInfo,uc);
		}

		/// <summary>
		/// 显示批量下单窗口
		/// </summary>
		/// <param name="codeIdList"></param>
		/// <param name="owner"></param>
		public static void ShowBatchOrder(List<NativeCodeID> codeIdList, object owner)
		{
			// A new batch-order control is built on every call, and the codes are loaded into it
			// before its form is created and shown non-modally.
			var uc = new BatchIndexOrder();
			uc.ReloadData(codeIdList);
			FormOptions option = uc.ModuleItemInfo.GetFormOptions();
			option.Owner = ClientHelper.GetOwnerForm(owner);
            ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, option).Show();
		}

		/// <summary>
		/// 添加到批量下单
		/// </summary>
		/// <param name="codeIdList"></param>
		/// <param name="owner"></param>
		/// <returns>空列表</returns>
		/// <param name="IsSyncDirect">是否同步到服务端和同步到其他窗体</param>
		/// <param name="isDefWeight">是否应用默认权重设置</param>
		public static List<NativeCodeID> AddToBatchOrder(List<BoCP> codeIdList, object owner,bool IsSyncDirect,bool isDefWeight)
		{
			// Nothing is ever added to this list, so every call returns it empty.
			List<NativeCodeID> retList = new List<NativeCodeID>();

			//如果窗口没打开 则打开窗口
			if (!ModulesGlobals.GetHasLoadedUc(typeof(BatchIndexOrder)))
			{
				// A new batch-order window is created and shown only when none is loaded. The
				// refresh message below is sent either way, after the window exists.
				var uc = new BatchIndexOrder();
				FormOptions option = uc.ModuleItemInfo.GetFormOptions();
				option.Owner = ClientHelper.GetOwnerForm(owner);
				ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, option).Show();
			}

			// A failure while sending the refresh message is shown to the user in an error message
			// box and logged, not rethrown. The empty list is still returned.
			try
			{
				//发送消息刷新批量下单显示列表
				CommonHelper.SendRefreshBoCodeTypeItemMsg(codeIdList, MsgAction.Add, IsSyncDirect, isDefWeight);

			}
			catch (Exception exe)
			{
				ClientMessage.ShowMessage("错误",torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,torsafen.ENotifyMsgLevel.Error,string.Format("添加批量下单品种失败:{0}",exe.Message));
				Logger.Error("添加批量下单品种失败:",exe);
			}
			return retList;
		}

		/// <summary>
		/// 添加到批量下单
		/// </summary>
		/// <param name="codeIdList"></param>
		/// <param name="owner"></param>
		/// <returns>空列表</returns>
		/// <param name="IsSyncDirect">是否同步到服务端和同步到其他窗体</param>
		/// <param name="isDefWeight">是否应用默认权重设置</param>
		public static List<NativeCodeID> AddToBatchOrder(List<NativeCodeID> codeIdList, object owner, bool IsSyncDirect, bool isDefWeight)
		{
			// Each code is wrapped in a BoCP with only BoCodeID set, then the call goes to the
			// BoCP overload with the same flags.
			List<BoCP> boCPList = new List<BoCP>();
			foreach (var cpItem in codeIdList)
			{
				boCPList.Add(new BoCP() {BoCodeID = cpItem });
			}
			return AddToBatchOrder(boCPList, owner,IsSyncDirect, isDefWeight);
		}

		/// <summary>
		/// 创建面板设置窗体
		/// </summary>
		/// <param name="pageAttr">参数</param>
		/// <param name="owner"></param>
		/// <param name="formText"></param>
		/// <param name="isSaveAs"></param>
		/// <returns></returns>
		public static Form CreatePageSettingForm(PageDockAttr pageAttr, Form owner, string formText = "", bool isSaveAs = false)
		{
			// Resolves the page's module item and delegates to the ModuleItem overload.
			return CreatePageSettingForm(pageAttr.GetPageModuleItem(), owner, formText, isSaveAs);
		}

		/// <summary>
		/// 创建面板设置窗体
		/// </summary>
		/// <param name="moduleItem">参数</param>
		/// <param name="owner"></param>
		/// <param name="formText"></param>
		/// <param name="isSaveAs"></param>
		/// <returns></returns>
		public static Form CreatePageSettingForm(ModuleItem moduleItem, Form owner, string formText = "", bool isSaveAs = false)
		{
			// The module title, optional caption and save-as flag go to the settings control. The
			// returned form is created but not shown, so the caller must show it.
			PageSetting uc = new PageSetting(moduleItem.ModuleTitle,formText, isSaveAs);
            var parent = FormHelper.CreateUserControlForm(uc, owner, true);
            // The height is a base of 140 scaled for screen DPI and truncated by the int cast: a
            // ScaleY of 1.25 gives 175 pixels, and 1.5 gives 210.
            parent.Height = (int)(140f * Win32Helper.ScaleY);
            // Pressing Enter in the form triggers the control's save button.
            parent.AcceptButton = uc.simpleButtonSave;
            parent.ShowInTaskbar = false;
            return parent;
        }

		/// <summary>
		/// 检查权限平台限定是否提示
		/// </summary>
		/// <param name="moduleItem"></param>
		/// <returns></returns>
		public static bool CheckPromptPermission(ModuleItem moduleItem)
		{
			// The return value is true when the module should be treated as restricted. The checks
			// run in order: a null item gives false, super-authorized modules give false even if
			// platform-limited, platform-limited modules give true, and otherwise the module
			// service's permission answer decides.
			if (moduleItem == null)
				return false;
			
			if (ModuleItem.IsSuperAuth(moduleItem.ImportSetting))
				return false;
			
			if (PlatformLimitedModules.IsPlatformLimited(moduleItem))
				return true;

			// The second argument is passed as true, and the result is true whenever the queried
			// permission is not enabled.
			var permission = ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(moduleItem.PrivilegeType, true);

			return !permission.Enable;
		}
	}
}
