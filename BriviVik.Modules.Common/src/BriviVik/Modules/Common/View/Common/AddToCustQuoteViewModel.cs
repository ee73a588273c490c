using System;
using System.ComponentModel;
using DevExpress.Mvvm;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 持仓合约添加至自定义行情: 目标板块与取多头或空头持仓.
    /// 视图模型各自保存上次的选择, 打开对话框时 Init 拷入, 确定后再拷回.
    /// </summary>
    public class AddToCustQuoteViewModel : BindableBase
    {
        /// <summary>自定义行情板块ID</summary>
        public string CustQuoteId { get; set; }

        /// <summary>添加多头持仓合约</summary>
        public bool EnableLongPosition { get; set; } = true;

        /// <summary>添加空头持仓合约</summary>
        public bool EnableShortPosition { get; set; }

        /// <summary>确定时调用, 置 Cancel 则不关闭</summary>
        public Action<CancelEventArgs> OKAction { get; set; }

        public void Init(AddToCustQuoteViewModel source)
        {
            CustQuoteId = source.CustQuoteId;
            EnableLongPosition = source.EnableLongPosition;
            EnableShortPosition = source.EnableShortPosition;
        }
    }
}
