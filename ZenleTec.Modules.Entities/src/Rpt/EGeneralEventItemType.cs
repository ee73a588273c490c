namespace ZenleTec.Modules.Entities.Rpt
{
    //TradeCell中触发通用事件的类型
   public enum EGeneralEventItemType
    {
        /// <summary>
        /// Only WorkSpace has an explicit value, and the others follow in order from 1 to 5, so
        /// reordering changes their numbers.
        /// </summary>
        WorkSpace = 0,//当前工作区
        Group,        //当前分类
        Unit,         //当前单元
        Strategy,     //当前策略
        Category,       //当前交易像限
        Goods,         //当前交易品种
    }
}
