using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 在程序生命周期内全局唯一的交易单位名称管理器
    /// </summary>
    public interface IUnitNameManager
    {
        /// <summary>
        /// 取得新的交易单位名称
        /// </summary>
        UnitNameItem GetNewUnitNameItme(string workSpace, UnitNameBaseModel model);

        /// <summary>
        /// 取得新的交易单位名称(若model已经存在则是相应的交易单位名称)
        /// </summary>
        UnitNameItem AddOrReplaceUnitNameItme(string workSpace, UnitNameBaseModel model, object obj);

        /// <summary>
        /// 移除交易单位名称条目
        /// </summary>
        void RemoveUnitNameItem(object obj);

        /// <summary>
        /// 取得交易单位名称条目
        /// </summary>
        UnitNameItem GetUnitNameItme(object obj);

        /// <summary>
        /// 取得相应交易单位的对象
        /// </summary>
        object GetUnitObject(string workSpace, UnitNameBaseModel model);

        /// <summary>
        /// 返回工程区中是否包含此交易单位
        /// </summary>
        bool Contain(string workSpace, UnitNameBaseModel model);
    }
}
