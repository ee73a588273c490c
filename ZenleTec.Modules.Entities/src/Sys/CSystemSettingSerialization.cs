/*
 * Wraps a CSystemSetting under the XML root TBSysSetting, with the settings in a SysSetting
 * element, for saving and loading through XmlSerialize. Serializer wraps the given settings and
 * writes them to a file. Deserialize(filename) reads the wrapper, passes the same root name, and
 * returns only the inner settings. The parameterless Deserialize reads no file and returns fresh
 * defaults.
 */
using System.Xml.Serialization;
using BriviVik.Common;

namespace ZenleTec.Modules.Entities.Sys
{
    [XmlRoot("TBSysSetting")]
    public class CSystemSettingSerialization
    {
        /// <summary>
        /// Starts with a default CSystemSetting, so a wrapper built without arguments already holds
        /// complete defaults.
        /// </summary>
        public CSystemSettingSerialization()
        {
            SysSetting = new CSystemSetting();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sys">系统设置对象</param>
        public CSystemSettingSerialization(CSystemSetting sys)
        {
            // The reference is stored, not copied, so Serializer writes the caller's object as it
            // is at that moment.
            SysSetting = sys;
        }


        [XmlElement("SysSetting")]
        public CSystemSetting SysSetting
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化
        /// </summary>
        public static void Serializer(CSystemSetting sysSetting, string filename)
        {
            XmlSerialize.Serializer<CSystemSettingSerialization>(new CSystemSettingSerialization(sysSetting), filename, false);
        }

        public static void Serializer(CSystemSetting instance)
        {
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>系统设置对象</returns>
        public static CSystemSetting Deserialize(string filename)
        {
            // The root name passed here must match the XmlRoot attribute on this class. Only the
            // unwrapped SysSetting is returned to the caller.
            var setting = XmlSerialize.Deserialize<CSystemSettingSerialization>(filename, "TBSysSetting", false).SysSetting;

            return setting;
        }

        /// <summary>
        /// 返回系统配置
        /// </summary>
        /// <returns></returns>
        public static CSystemSetting Deserialize()
        {
            // Builds new defaults through the CSystemSetting constructor without touching any
            // file.
            return new CSystemSetting();
        }

        private static object m_lockText = new object();
    }
}
