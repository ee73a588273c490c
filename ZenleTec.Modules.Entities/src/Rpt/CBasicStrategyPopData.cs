using System.Runtime.CompilerServices;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 基本策略表概览信息
    /// </summary>
    public class CBasicStrategyPopData
    {

        /// <summary>
        /// 基本策略名称
        /// </summary>
        public string strName { get; set; }
        /// <summary>
        /// 所属板块
        /// </summary>
        public string strPlate { get; set; }

        /// <summary>
        /// 发布时间描述
        /// </summary>
        public string PublishTimeDesc
        {
            get;set;
        }

        /// <summary>
        /// 数据时间描述
        /// </summary>
        public string DataTimeDesc
        {
            get;set;
        }

        /// <summary>
        /// 属性Key描述
        /// </summary>
        public string strKeyDesc
        {
            get;set;
        }
        public CBasicKeyValueData Data
        {
            get;set;
        }
    }
}
