using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.TradeRule;
using torsafen;

namespace ZenleTec.Modules.Sys.Services
{
    /// <summary>
    /// 系统设置：读写系统设置文件，把风控设置下发到交易规则。
    /// 品种串与关注品种一样以';'分隔。
    /// </summary>
    [Export(typeof(ISysSettingService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SysSettingService : ISysSettingService
    {
        private const string SettingName = "TBSysSetting";
        private CSystemSetting m_systemSetting;

        public CSystemSetting SystemSetting
        {
            get
            {
                if (m_systemSetting == null)
                {
                    string file = SystemConfig.GetSysSettingFile(SettingName);
                    m_systemSetting = (File.Exists(file) ? CSystemSettingSerialization.Deserialize(file) : null) ?? new CSystemSetting();
                }
                return m_systemSetting;
            }
        }

        public void SerializerSysSettings()
        {
            CSystemSettingSerialization.Serializer(SystemSetting, SystemConfig.GetSysSettingFile(SettingName));
        }

        public List<NativeCategoryID> GetCategoryIDsByStr(string strCategories)
        {
            var insertService = ServiceLocator.Current.GetInstance<IInsertGoodsService>();
            return (strCategories ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => insertService.GetCategoryIDByCode(c)).Where(c => c != null).ToList();
        }

        public string GetCategoryExByCategory(string category)
        {
            NativeCategoryID categoryID = ServiceLocator.Current.GetInstance<IInsertGoodsService>().GetCategoryIDByCode(category);
            return categoryID == null ? category : GoodsKey.GetGoodsEx(categoryID.ExchangeID, categoryID.CategoryCode);
        }

        public void InitSyssettingToCore()
        {
            ApplyRiskSetting(SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting);
        }

        public void ApplyRiskSetting(CRiskManageSetting riskSetting)
        {
            var current = SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting;
            if (current != riskSetting)
            {
                current.CopyFrom(riskSetting);
                SysGlobals.SaveSysTradeSettings();
            }

            var rules = TradeRuleService.Instance;
            foreach (var category in GetCategoryExs(riskSetting.StrAttachGoods))
            {
                if (riskSetting.EnableSingleCap)
                    rules.SetSingleVolumeLimit(category, new NativeVolumeLimitInfo { singleLimitVolume = riskSetting.SingleCap });
                else
                    rules.ClearSingleVolumeLimit(category);
                if (riskSetting.EnablePositionLimited)
                    rules.SetTotalVolumeLimit(category, new NativeVolumeLimitInfo { singleLimitVolume = riskSetting.PositionLimited });
                else
                    rules.ClearTotalVolumeLimit(category);
                rules.SetRiskLimit(category, new NativeRiskLimitInfo
                {
                    enablePreMarketValueRate = riskSetting.PreMarketValuePercent > 0,
                    preMarketValueRate = riskSetting.PreMarketValuePercent / 100.0,
                    enableMarketValue = riskSetting.MarketValue > 0,
                    marketValue = riskSetting.MarketValue,
                    duration = new List<NativeDuration>()
                });
            }
            foreach (var category in GetCategoryExs(riskSetting.StrNetPosionAttachGoods))
            {
                if (riskSetting.EnableNetPositionTrading)
                    rules.SetNetPosition(category, riskSetting.NetPosCloseToday ? NativeClosePriority.CLOSE_PRIORITY_TODAY : NativeClosePriority.CLOSE_PRIORITY_YESTERDAY);
                else
                    rules.ClearNetPosition(category);
            }
            SetBanlancePositionAfterLimit(riskSetting);
        }

        /// <summary>
        /// 持仓达到上限后开仓转平仓（开平切换）。
        /// </summary>
        public void SetBanlancePositionAfterLimit(CRiskManageSetting SysSettingModel)
        {
            var rules = TradeRuleService.Instance;
            foreach (var category in GetCategoryExs(SysSettingModel.StrAttachGoods))
            {
                if (!SysSettingModel.EnableOpenExitSwitch)
                {
                    rules.ClearBanlancePositionAfterLimit(category);
                    continue;
                }
                DateTime begin = SysSettingModel.LockPositionStartTime;
                DateTime end = begin.AddMinutes(SysSettingModel.TimeThreshold);
                rules.SetBanlancePositionAfterLimit(category, new NativeBanlanceOpenRuleInfo
                {
                    closeFlag = new List<NativeCombOffsetFlag> { SysSettingModel.EnableExitTodayHolding ? NativeCombOffsetFlag.COMBOFFSET_CLOSE_TODAY : NativeCombOffsetFlag.COMBOFFSET_CLOSE },
                    duration = new NativeDuration { beginTimestamp = ToHHmmss(begin), endTimestamp = ToHHmmss(end) },
                    type = SysSettingModel.EnableMarginLimitClose ? 1 : 0
                });
            }
        }

        private IEnumerable<string> GetCategoryExs(string strCategories)
        {
            return (strCategories ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(GetCategoryExByCategory);
        }

        private static int ToHHmmss(DateTime time)
        {
            return time.Hour * 10000 + time.Minute * 100 + time.Second;
        }
    }
}
