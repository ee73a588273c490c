namespace CyvaNix.Common
{
    /// <summary>
    /// Members take implicit values from their declaration order, so inserting or reordering one
    /// shifts every later value wherever these are cast or stored as numbers.
    /// </summary>
    public enum EUrlType
    {
        /// <summary>
        /// 官方
        /// </summary>
        Official,
        /// <summary>
        /// 商城
        /// </summary>
        Shop,

        /// <summary>
        /// dist
        /// </summary>
        Dist,

        /// <summary>
        /// tb18
        /// </summary>
        tb18,

        /// <summary>
        /// 企业微信回调页面
        /// </summary>
        WechatCb,

        /// <summary>
        /// 跳转到app地址
        /// </summary>
        JumpApp,
        
        /// <summary>
        /// 跳转到商城地址
        /// </summary>
        JumpShop,  

        /// <summary>
        /// 跳转到重设密码页面
        /// </summary>
        JumpResetPwd,
        /// <summary>
        /// 以下地址未单独配置时取官方地址
        /// </summary>
        Resource,
        StaticUrlBase,
        Futures,
        FuncHelpUrl,
        WebTxAuth,
        EUT_helperurlpath,
    }
}
