/*
 * Holds four bindable flags that say which program-trade signals to ignore: buy, sell, sell short
 * and buy to cover. Init copies the flags from a CProgramTradeIgnoreSetting. Reset sets them from
 * a four-character code instead. GetResult builds a new CProgramTradeIgnoreSetting from the
 * current flags, so edits never touch the object passed to Init.
 */
using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 1.报价策略的程序交易忽略信号设置
    /// </summary>
    [Export(typeof(AutoTradeIgnoreOptionsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AutoTradeIgnoreOptionsViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public AutoTradeIgnoreOptionsViewModel()
        {

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="src"></param>
        public void Init(CProgramTradeIgnoreSetting src)
        {
            IgnoreBuy = src.IgnoreBuy;
            IgnoreSell = src.IgnoreSell;
            IgnoreBuyToCover = src.IgnoreBuyToCover;
            IgnoreSellShort = src.IgnoreSellShort;
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="statu"></param>
        public void Reset(string statu)
        {
            // A code of any other length leaves all four flags as they were.
            if (statu.Length != 4) return;
            char[] ch = statu.ToCharArray();
            char c = 'Y';
            // The positions are buy, sell, sell short, buy to cover, which is not the order Init
            // uses. Only an uppercase 'Y' sets a flag; any other character clears it. Example:
            // "YNNY" sets IgnoreBuy and IgnoreBuyToCover to true and the other two to false.
            IgnoreBuy = (ch[0] == c);
            IgnoreSell = (ch[1] == c);
            IgnoreSellShort = (ch[2] == c);
            IgnoreBuyToCover = (ch[3] == c);
        }


        #region 公共数据
        /// <summary>
        /// 买入
        /// </summary>
        public bool IgnoreBuy
        {
            // Values live in the DevExpress property store, so a changed value raises change
            // notification for bindings.
            get { return GetProperty(() => IgnoreBuy); }
            set { SetProperty(() => IgnoreBuy, value); }
        }

        /// <summary>
        /// 卖出
        /// </summary>
        public bool IgnoreSell
        {
            get { return GetProperty(() => IgnoreSell); }
            set { SetProperty(() => IgnoreSell, value); }
        }

        /// <summary>
        /// 卖空
        /// </summary>
        public bool IgnoreSellShort
        {
            get { return GetProperty(() => IgnoreSellShort); }
            set { SetProperty(() => IgnoreSellShort, value); }
        }

        /// <summary>
        /// 买平
        /// </summary>
        public bool IgnoreBuyToCover
        {
            get { return GetProperty(() => IgnoreBuyToCover); }
            set { SetProperty(() => IgnoreBuyToCover, value); }
        }
        #endregion

        /// <summary>
        /// 获取结果
        /// </summary>
        /// <returns></returns>
        public CProgramTradeIgnoreSetting GetResult()
        {
            // Each call returns a fresh object, so the caller's copy stays apart from later edits
            // in the dialog.
            var result = new CProgramTradeIgnoreSetting();

            result.IgnoreBuy = IgnoreBuy;
            result.IgnoreBuyToCover = IgnoreBuyToCover;
            result.IgnoreSell = IgnoreSell;
            result.IgnoreSellShort = IgnoreSellShort;

            return result;
        }
    }




}
