using System;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 定时选股设置
    /// </summary>
    public class ScreenGoodsTimeModel : BindableBase
    {
        public ScreenGoodsTimeModel()
        {
            StartTime = DateTime.Now;
            TermMin = 1;
        }

        public ScreenGoodsTimeModel(ScreenGoodsTimeModel src) : this()
        {
            CopyFrom(src);
        }

        /// <summary>是否启用定时</summary>
        public bool EnableTime { get { return GetProperty(() => EnableTime); } set { SetProperty(() => EnableTime, value); } }

        /// <summary>开始时间</summary>
        public DateTime StartTime { get { return GetProperty(() => StartTime); } set { SetProperty(() => StartTime, value); } }

        /// <summary>间隔(分钟)</summary>
        public int TermMin { get { return GetProperty(() => TermMin); } set { SetProperty(() => TermMin, value); } }

        public EScreenGoodsTimeEndType TimeEndType { get { return GetProperty(() => TimeEndType); } set { SetProperty(() => TimeEndType, value); } }

        public ScreenResultCustQuoteDataAddMode CustQuoteDataAddMode { get { return GetProperty(() => CustQuoteDataAddMode); } set { SetProperty(() => CustQuoteDataAddMode, value); } }

        public ECodeMarkID RemarkID { get { return GetProperty(() => RemarkID); } set { SetProperty(() => RemarkID, value); } }

        public string RemarkDesc { get { return GetProperty(() => RemarkDesc); } set { SetProperty(() => RemarkDesc, value); } }

        public bool IsPushMobile { get { return GetProperty(() => IsPushMobile); } set { SetProperty(() => IsPushMobile, value); } }

        /// <summary>结果写入的自定义报价</summary>
        public QuotesType SelectedCustQuoteType
        {
            get { return GetProperty(() => SelectedCustQuoteType); }
            set { SetProperty(() => SelectedCustQuoteType, value); RaisePropertyChanged(() => SelectedCustQuoteTitle); }
        }

        public string SelectedCustQuoteTitle
        {
            get { return SelectedCustQuoteType?.Title ?? string.Empty; }
        }

        public void CopyFrom(ScreenGoodsTimeModel src)
        {
            if (src == null)
                return;
            EnableTime = src.EnableTime;
            StartTime = src.StartTime;
            TermMin = src.TermMin;
            TimeEndType = src.TimeEndType;
            CustQuoteDataAddMode = src.CustQuoteDataAddMode;
            RemarkID = src.RemarkID;
            RemarkDesc = src.RemarkDesc;
            IsPushMobile = src.IsPushMobile;
            SelectedCustQuoteType = src.SelectedCustQuoteType;
        }

        /// <summary>
        /// 定时状态描述
        /// </summary>
        public string ReadDesc()
        {
            if (!EnableTime)
                return "定时:未启用";
            return $"定时:{StartTime:HH:mm:ss}起,每{TermMin}分钟";
        }
    }
}
