namespace ZenleTec.Modules.Entities.TradeUnit
{
    //单元重改名类型
    public enum EUnitRenameFlag
    {
        /// <summary>
        /// Unit naming schemes. The comments on these members show sample output for each scheme.
        /// </summary>
        Custom = 0, //自定义08-08
        GoodsAndTerm = 1, //06-16 SR100-300   
        Tactics = 2, //06-16 SR100-300-Demo   
        GoodsNameAndTerm = 3,//06-16 白糖主力合约-300F
        Category = 4,  //08-08
        Replace = 5,  //08-08 文本替换
        TradeCode = 6, //优化任务代码
        AppendCode = 7, //追加优化任务代码
    }
}
