namespace CyvaNix.Common
{
    /// <summary>
    /// 数字限制类型
    /// </summary>
    public enum ENumricDefineType
    {
        /// <summary>
        /// 默认值
        /// </summary>
        [EnumDescription("0")]
        None,

        /// <summary>
        /// 客户号，最大字符个数
        /// </summary>
        [EnumDescription("32")]
        User_Code_MAX,

        /// <summary>
        /// 客户号，最小字符个数
        /// </summary>
        [EnumDescription("6")]
        User_Code_MIN,

        /// <summary>
        /// 最大账户长度
        /// </summary>
        [EnumDescription("16")]
        TradeAccount_MAX,

        /// <summary>
        /// 最小账户长度
        /// </summary>
        [EnumDescription("3")]
        TradeAccount_MIN,

        /// <summary>
        /// 最大身份卡
        /// </summary>
        [EnumDescription("30")]
        CardNum_MAX,

        /// <summary>
        /// 最大客户名
        /// </summary>
        [EnumDescription("50")]
        AccountName_MAX,

        /// <summary>
        /// 最大客户姓
        /// </summary>
        [EnumDescription("30")]
        SurName_MAX,

        /// <summary>
        /// 最大密码长度
        /// </summary>
        [EnumDescription("16")]
        PassWord_MAX,

        /// <summary>
        /// 最小密码长度
        /// </summary>
        [EnumDescription("6")]
        PassWord_MIN,

        /// <summary>
        /// 最大功能编号
        /// </summary>
        [EnumDescription("60")]
        Func_Code_MAX,

        /// <summary>
        /// 最小功能编号
        /// </summary>
        [EnumDescription("2")]
        Func_Code_MIN,

        /// <summary>
        /// 最大功能名称
        /// </summary>
        [EnumDescription("60")]
        Func_Name_MAX,

        /// <summary>
        /// 备注最大长度
        /// </summary>
        [EnumDescription("1024")]
        Zhu_Shi_MAX,

        /// <summary>
        /// 优化显示所有参数限制
        /// </summary>
        [EnumDescription("99")]
        OptimizeShowParamter_MAX,

        /// <summary>
        /// K线名称ID
        /// </summary>
        [EnumDescription("50")]
        KChartNameID_MAX,

        /// <summary>
        /// 公式名
        /// </summary>
        [EnumDescription("50")]
        FormularNameID_MAX,

        /// <summary>
        /// K线子商品最大个数
        /// </summary>
        [EnumDescription("3")]
        KCharSubGoods_MAX,

        /// <summary>
        /// 战法新增ID限制
        /// </summary>
        [EnumDescription("1000")]
        TacticIDAddNum,

        /// <summary>
        /// 战法密码限制最大
        /// </summary>
        [EnumDescription("32")]
        TacticPassWord_MAX,

        /// <summary>
        /// 战法密码限制最小
        /// </summary>
        [EnumDescription("1")]
        TacticPassWord_MIN,
    }
}
