/*
 * Once login succeeds, this wires the shared mobile request object to the current user and hands
 * it two callbacks. One fills in margin rates for an account and code; the other fills in an
 * instrument's trade setting from its category settings. Both callbacks write into the object they
 * receive and return a success flag.
 */
using System;

using BelriVia.Core.ViewModel.Base;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Common;
using torsafen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;

namespace CydaVik.ViewModel.Base
{
    public class MainFormViewModelBase : BelriVia.Core.ViewModel.Base.MainFormViewModelBase
    {
        /// <summary>
        /// Stays null until InitMobileServiceOnLoginSuccess runs after login.
        /// </summary>
        protected BriviVik.Modules.Services.DAL.MobileRequest m_MobileRequest = null;
        protected override void InitMoreOnLoginSuccess()
        {
            InitMobileServiceOnLoginSuccess();
        }

        /// <summary>
        /// Called from the base login-success hook; it is virtual so subclasses can change how the
        /// request is wired.
        /// </summary>
        protected virtual void InitMobileServiceOnLoginSuccess()
        {
            m_MobileRequest = DataManager.Instance.MobileRequest;
            m_MobileRequest.Init(SysGlobals.CurrentUser.UserName);
            m_MobileRequest.GetMarginFunc = new Func<torsafen.NativeTradeAccountID, torsafen.NativeCodeID, torsafen.NativeMarginRateDetail, bool>(OnGetCodeMargin);
            m_MobileRequest.GetGoodsTradeFunc = new Func<NativeCodeID, NativeInstrumentTradeSetting, bool>(OnGetGoodsTradeSetting);
        }

        private bool OnGetCodeMargin(torsafen.NativeTradeAccountID accId, torsafen.NativeCodeID codeId, torsafen.NativeMarginRateDetail marginratedetail)
        {
            // A null target is the only case that returns false; every other path fills it and
            // returns true.
            if (marginratedetail == null)
                return false;
            // Stock contracts skip the query and get a margin of 1 on both the long and short
            // side, with an unknown fee model.
            if (codeId.IsStockContract())
            {
                marginratedetail.modelType = torsafen.FeeModelType.UnknownType;
                marginratedetail.longMargin = marginratedetail.shortMargin = 1;
                return true;
            }

            torsafen.NativeMarginRate rate = null;
            var res = DataManager.Instance.TradeCenterClr.GetQryMargin(accId, codeId, out rate);
            // The queried rate is used only when the query succeeded and returned a detail;
            // otherwise the category's configured margin is used.
            if (res.Succcess && rate?.detail != null)
            {
                marginratedetail.modelType = rate.detail.modelType;
                marginratedetail.longMargin = rate.detail.longMargin;
                marginratedetail.shortMargin = rate.detail.shortMargin;
            }
            else
            {
                var category = new NativeCategoryID();
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new GoodsKey(codeId), ref category, false);
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.ReadCategoryNativeMargin(category, marginratedetail);
            }

            return true;
        }

        /// <summary>
        /// Always returns true, copying the category's default trade setting into the supplied
        /// object.
        /// </summary>
        private bool OnGetGoodsTradeSetting(NativeCodeID codeID, NativeInstrumentTradeSetting setting)
        {
            var category = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new GoodsKey(codeID), ref category, false);
            var tradeSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(category).DefaultTradeSetting;
            tradeSetting.CopyToNative(setting);
            return true;
        }
    }
}
