using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.StrategyCreator;
using CalvaVia.Common;

namespace CalvaVia.Services
{
    /// <summary>
    /// 客户端(TBMarket/DalnoTia)的模块服务: 公共的成员由CydaVik.Services.CModuleService提供,
    /// 下单类窗口经CalvaVia.Common.Common打开
    /// </summary>
    public class CModuleService : CydaVik.Services.CModuleService, IModuleService
    {
        public void ShowSuperOrderForm(Form owner, NativeCodeID? codeId = null)
        {
            CalvaVia.Common.Common.ShowSuperOrderForm(owner, codeId);
        }

        public void ShowCompositionCalcForm(object ownerElement, List<NativeCodeID> codeIdList = null)
        {
            CalvaVia.Common.Common.ShowCompositionCalcForm(ClientHelper.GetOwnerForm(ownerElement), codeIdList);
        }

        public void ShowCoverPosition(object ownerElement, NativeCodeID codeId, PositionSizeEntity pse = null)
        {
            CalvaVia.Common.Common.ShowCoverPositionWindow(ownerElement, codeId, pse);
        }

        public void ShowQuickOrder(Control owner, NativeCodeID codeID, double price, bool isBuy)
        {
            CalvaVia.Common.Common.ShowQuickOrder(owner, codeID, price, isBuy);
        }

        public void ShowPlaceOrder(object ownerElement, NativeCodeID? codeId = null, bool setCover = false)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(ClientHelper.GetOwnerForm(ownerElement), codeId.HasValue ? new List<NativeCodeID>() { codeId.Value } : null, setCover);
        }

        public void ShowPlaceOrder(object ownerElement, List<NativeCodeID> lsCodes = null, bool setCover = false)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(ClientHelper.GetOwnerForm(ownerElement), lsCodes, setCover);
        }

        public void ShowPlaceOrder(Form owner, NativeCodeID? codeId, double openPrice, bool isBuy)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(owner, codeId, openPrice, isBuy);
        }

        public void ShowPlaceOrder(Form owner, List<PositionSizeEntity> ps, EPositionOperater po, double? value = null)
        {
            CalvaVia.Common.Common.ShowPlaceOrderWindow(owner, ps, po, value);
        }

        public void ShowMarginOrder(object ownerElement, NativeCodeID? codeId = null)
        {
            CalvaVia.Common.Common.ShowMarginOrderWindow(ClientHelper.GetOwnerForm(ownerElement), codeId);
        }

        public void ShowBatchOrder(object ownerElement, List<NativeCodeID> codeIdList)
        {
            CalvaVia.Common.Common.ShowBatchOrder(codeIdList, ownerElement);
        }

        public void ShowNormalPlaceOrderWindow(object ownerElement, NativeCodeID codeId)
        {
            CalvaVia.Common.Common.ShowNormalPlaceOrderWindow(ownerElement, codeId);
        }

        public void ShowAdjustPositionPlaceOrderByCodeIDWindow(object ownerElement, NativeCodeID codeId)
        {
            CalvaVia.Common.Common.ShowAdjustPositionPlaceOrderByCodeIDWindow(ownerElement, codeId);
        }

        public void ShowAdjustPlaceOrderByAccWindow(object ownerElement, List<NativeTradeAccountID> tradeAccList)
        {
            CalvaVia.Common.Common.ShowAdjustPlaceOrderByAccWindow(ownerElement, tradeAccList);
        }

        public List<NativeCodeID> AddToBatchOrder(List<BoCP> codeIdList, object owner, bool IsSyncDirect, bool isDefWeight)
        {
            return CalvaVia.Common.Common.AddToBatchOrder(codeIdList, owner, IsSyncDirect, isDefWeight);
        }

        /// <summary>
        /// 头寸计算
        /// </summary>
        public void ShowCalculator(object ownerElement, NativeCodeID codeID)
        {
            CalvaVia.Common.Common.ShowPositionCalculation(ownerElement, codeID);
        }

        public void ShowModePlaceOrderWindow(object ownerElement, List<NativeCodeID> codeIds, List<NativeTradeAccountID> tradeAccIDs)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, codeIds, tradeAccIDs, null);
        }

        public void ShowModePlaceOrderWindow(object ownerElement, List<NativeCodeID> codeIds, List<NativeTradeAccountID> tradeAccIDs, CPatternItem patternItem, bool isOrderJumpAccount = true)
        {
            CalvaVia.Common.Common.ShowModePlaceOrderWindow(ownerElement, null, null, codeIds, tradeAccIDs, patternItem, isShowSuccessGoto: isOrderJumpAccount);
        }

        public void SaveWorkspace(Form formPage, bool notPop)
        {
            AppHelper.CMainForm.SaveWorkspace(formPage, notPop);
        }
    }
}
