using DevExpress.Mvvm;
using torsafen;

namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 一键全平确认框中的一笔委托: 原始委托及可修改的委托价格
    /// </summary>
    public class OneKeyCoverConfirmData : BindableBase
    {
        public OneKeyCoverConfirmData(NativeMonitorOrder order, double price)
        {
            Order = order;
            Price = price;
            IsSelect = true;
        }

        /// <summary>
        /// 原始委托
        /// </summary>
        public NativeMonitorOrder Order { get; private set; }

        /// <summary>
        /// 是否选中(确认发送)
        /// </summary>
        public bool IsSelect { get { return GetProperty(() => IsSelect); } set { SetProperty(() => IsSelect, value); } }

        /// <summary>
        /// 委托价格
        /// </summary>
        public double Price { get { return GetProperty(() => Price); } set { SetProperty(() => Price, value); } }

        /// <summary>
        /// 转换为确认后的委托: 原始委托带上确认框中的价格
        /// </summary>
        public NativeMonitorOrder ConvertToConfirmData()
        {
            Order.price = Price;
            return Order;
        }
    }
}
