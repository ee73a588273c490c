using System;

namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>
    /// 账户透视页的工作区配置: 实时与历史两个查询界面的布局, 以 XML 存在 ModuleItemInfo.SettingsXml.
    /// </summary>
    [Serializable]
    public class AccountPageUISetting
    {
        public AccountQueryUISetting RealtimeSetting { get; set; }

        public AccountQueryUISetting HistorySetting { get; set; }
    }

    /// <summary>
    /// 账户查询界面的布局: 资金账户区所占的宽高比例, 以及品种持仓列表的宽度(按 100% 缩放).
    /// </summary>
    [Serializable]
    public class AccountQueryUISetting
    {
        public double AccountListWidthPct { get; set; }

        public double AccountListHeightPct { get; set; }

        public int CodeTypeListWidth { get; set; }
    }
}
