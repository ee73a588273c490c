/*
 * Declares a confirmation contract. InitData takes confirm rows and error strings. Observable
 * OrderDatas and ErrMsgs collections, a read-only list getter and a ResultOK flag sit alongside
 * it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Interfaces.Trade.OneKeyAllCoverSubItems
{
    public interface IOrderRecordConfirmService
    {
        bool ResultOK { get; set; }
        void InitData(List<OneKeyCoverConfirmData> datas, List<string> lsErrors);
        List<OneKeyCoverConfirmData> GetOrderDatas { get;  }
        ObservableCollection<OneKeyCoverConfirmData> OrderDatas { get; set; }
        ObservableCollection<string> ErrMsgs { get; set; }
    }
}
