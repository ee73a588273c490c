using System;

namespace ZenleTec.Modules.Entities.Insert
{
    /// <summary>
    /// Bit flags that callers combine; Goods is not a separate bit but ValidGoods | ExpiredGoods
    /// (0x2001).
    /// </summary>
    [Flags]
    public enum ESearchType
    {
        /// <summary>
        /// 行情中的商品（通指股票期权和期货）
        /// </summary>
        ValidGoods = 0x1,
        /// <summary>
        /// 交易中的商品（通指股票期权和期货）
        /// </summary>
        TradeGoods = 0x2,
        /// <summary>
        /// 分类
        /// </summary>
        Category = 0x4,
        /// <summary>
        /// 策略(K线图信号)
        /// </summary>
        Tactic = 0x8,
        /// <summary>
        /// 交易策略(K线图信号)
        /// </summary>
        TradeTactic = 0x10,
        /// <summary>
        /// 自定义函数
        /// </summary>
        UserFunc = 0x20,
        /// <summary>
        /// 交易公式
        /// </summary>
        UserFormula = 0x40,
        /// <summary>
        /// K线画线函数
        /// </summary>
        LineFuncs = 0x200,
        ///<summary>
        ///系统画线函数
        ///<summary>
        SysLineFuncs = 0x400,
        ///<summary>
        ///策略下单(画线工具)
        ///</summary>
        LineStrategys = 0x800,
        ///<summary>
        /// 行情中的期权商品
        ///</summary>
        OptionGoods = 0x1000,
        ///<summary>
        /// 过期合约(期权期货)
        ///</summary>
        ExpiredGoods = 0x2000,
        /// <summary>
        /// 包含行情中的商品、过期商品
        /// </summary>
        Goods = 0x2001,
        /// <summary>
        /// 自定义跟踪交易策略
        /// </summary>
        CustomStrategys = 0x4000,
        /// <summary>
        /// 商品分类及品种菜单
        /// </summary>
        CategoryExRef = 0x8000,
        /// <summary>
        /// 自己关注的标的
        /// </summary>
        UserGoods = 0x10000,
        /// <summary>
        /// 行情列表需要显示哪些商品的标识
        /// </summary>
        QuotesType = 0x20000,
        /// <summary>
        /// 事件挂载的静态函数
        /// </summary>
        Function = 0x40000,
        /// <summary>
        /// 选股策略
        /// </summary>
        PickStockTactic = 0x80000,
        // The insert dialogs of the custom-column, enum-property, command, UI-designer and dynamic-variable editors.
        InsertCustomColumn = 0x100000,
        InsertEnumProperty = 0x200000,
        InsertCMDProperty = 0x400000,
        InsertUcDesigner = 0x800000,
        InsertDynamicVariableExp = 0x1000000,
        InsertDynamicVariableVarOut = 0x2000000,
        InsertDynamicVariableSendOut = 0x4000000,

    }

    public interface ISearchItem
    {
        string Code { get; set; }
        string Name { get; set; }
        string Group { get; set; }
        string CNSpellName { get; set; }
        string CNSpellGroup { get; set; }
        string Time { get; set; }
        /// <summary>
        /// 根据CNSpellName和CNSpellGroup的值配置name和group属性
        /// </summary>
        bool IsEquals { get; set; }
    }

 
}
