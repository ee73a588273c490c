/*
 * Holds the binding state for a bar-data manager view: the selected data term, the current goods
 * and request id, and a fixed display cap of 1000 rows with the warning text built from it.
 */
using DevExpress.Mvvm;
using torsafen;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities;
using CyvaNix.Common;
using System.Windows.Forms;

namespace ZenleTec.Modules.Entities.Sys
{
    public class KLineDataManagerModel : BindableBase
    {
        public KLineDataManagerModel()
        {
            // -1 stands for no request issued yet, until a caller assigns a real id.
            ReqID = -1;
        }

        #region 绑定属性
        public EOriginalDataTerm OriginalDataTerm
        {
            get { return GetProperty(() => OriginalDataTerm); }
            set { SetProperty(() => OriginalDataTerm, value); }

        }
        #endregion 
        
        public int MaxShowCount
        {
            get
            {
                return 1000;
            }
        }
        public string WarningText
        {
            get
            {
                // The warning text embeds MaxShowCount, so it always shows the same fixed number.
                return string.Format("仅显示前{0}笔数据", MaxShowCount);
            }
        }
        public GoodsKey CurrentGoods { get; set; }
        public int ReqID { get; set; }
    }
}
