/*
 * Holds one basic-data refresh type, which defaults to BDR_OTHERDAY in the constructor. CopyFrom
 * overwrites that single value from another instance, and no other state is kept.
 */
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Trade;
using BriviVik.Common;

namespace ZenleTec.Modules.Entities.Sys
{
    /// <summary>
    /// 基础数据刷新设置
    /// </summary>
    public class CBasicDataRefreshSetting
    {
        /// <summary>
        /// 基础数据刷新设置
        /// </summary>
        public CBasicDataRefreshSetting()
        {
            //默认设定为非交易日刷新
            this.RefreshType = eBasicDataReqType.BDR_OTHERDAY;
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(CBasicDataRefreshSetting src)
        {
            RefreshType = src.RefreshType;
        }

        /// <summary>
        /// 刷新方式
        /// </summary>
        public eBasicDataReqType RefreshType
        {
            get;
            set;
        }
    }
}
