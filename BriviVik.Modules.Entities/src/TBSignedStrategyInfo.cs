/*
 * Carries what was read from a signed strategy set: its strategy keys, function and formula
 * strategies, a map between formulas and functions, author and extra text, and the import
 * settings. It also holds a message and two progress flags. The constructor creates every
 * collection and the ImportSetting object, so only the strings start null and both flags start
 * false.
 */
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.Entities
{
    public class TBSignedStrategyInfo
    {
        public TBSignedStrategyInfo()
        {
            IDList = new List<CNativeStrategyKey>();
            Funcs = new List<CNativeStrategy>();
            Formulars = new List<CNativeStrategy>();
            MapFunctionRelations = new Dictionary<string, List<string>>();
            ImportSetting = new NativeImportSetting();
        }

        /// <summary>
        /// 签名文件名称
        /// </summary>
        public string FileName
        {
            get;
            set;
        }

        public string NewWorkspaceName
        {
            get;
            set;
        }

        public List<CNativeStrategyKey> IDList
        {
            get;
            set;
        }

        public List<CNativeStrategy> Funcs
        {
            get;
            set;
        }

        public List<CNativeStrategy> Formulars
        {
            get;
            set;
        }

        /// <summary>
        /// 公式与函数之间的关系表
        /// </summary>
        public Dictionary<string, List<string>> MapFunctionRelations
        {
            // Starts empty and uses the default string comparer, so its keys are case-sensitive.
            get;
            set;
        }

        /// <summary>
        /// 其它的签名附加信息
        /// </summary>
        public string ExtInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 签名作者
        /// </summary>
        public string Author
        {
            get;
            set;
        }

        /// <summary>
        /// 导入签名的配置保存,20150826
        /// </summary>
        public NativeImportSetting ImportSetting
        {
            get;
            set;
        }

        public string Msg
        {
            get;
            set;
        }

        /// <summary>
        /// ReadFinished and ImportFinished are plain flags for callers to set; nothing in this
        /// class changes them after construction.
        /// </summary>
        public bool ReadFinished
        {
            get;
            set;
        }

        public bool ImportFinished
        {
            get;
            set;
        }
    }
}
