namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 带参数文本的导出对象：BackObj 为导出的单元，ResultString 为写入文件名的参数文本
    /// </summary>
    public class CSettingParamModel
    {
        public object BackObj { get; set; }

        public string ResultString { get; set; }
    }

    /// <summary>
    /// 文件名中的参数文本
    /// </summary>
    public class SettingParamHelper
    {
        public static SettingParamHelper Instance { get; } = new SettingParamHelper();

        /// <summary>
        /// 导出时参数文本原样接在文件名后(见 CSettingParamModel.ResultString)，故文件名后缀即参数文本；
        /// bTrim 为真时去掉首尾空白
        /// </summary>
        public string GetParamModelFromString(string text, bool bTrim)
        {
            return bTrim ? text.Trim() : text;
        }
    }
}
