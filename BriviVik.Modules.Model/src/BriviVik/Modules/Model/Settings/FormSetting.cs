using BriviVik.Modules.Entities;
using System.Xml.Serialization;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 窗体显示信息
    /// </summary>
    public class FormSetting
    {
        /// <summary>
        /// 窗体类型，该信息只是为了更清晰，实际操作中未影响默认参数
        /// </summary>
        public string FormType{get;set;}

        /// <summary>
        /// 窗体宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 窗体高度
        /// </summary>
        public int Height { get; set; }

    }
}
