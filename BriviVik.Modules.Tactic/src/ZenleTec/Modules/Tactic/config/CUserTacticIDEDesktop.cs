using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using BriviVik.Common;

namespace ZenleTec.Modules.Tactic.config
{
    /// <summary>
    /// 序列变量最大范围设置
    /// </summary>
    public class CSeriesVarSetting
    {
        public bool EnableMax { get; set; }
        public ulong MaxValue { get; set; } = 1000;
    }

    /// <summary>
    /// 公式编辑器的用户界面设置 (字体、缩放、制表符宽、各面板的显示), 存于当前用户的配置目录.
    /// </summary>
    [XmlRoot("TacticIDEDesktop")]
    public class CUserTacticIDEDesktop
    {
        private const string FileName = "TacticIDEDesktop.xml";
        private static CUserTacticIDEDesktop m_Instance;

        public static CUserTacticIDEDesktop Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = XmlSerialize.Deserialize<CUserTacticIDEDesktop>(FilePath, "TacticIDEDesktop", true) ?? new CUserTacticIDEDesktop();
                }
                return m_Instance;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(AppConfig.Instance.CurrentUserConfigPath, FileName); }
        }

        public static void Serializer(CUserTacticIDEDesktop desktop)
        {
            XmlSerialize.Serializer(desktop, FilePath, true);
        }

        public const string DefaultEditorFontName = "Consolas";
        public const float DefaultEditorFontSize = 10f;

        public string FontName { get; set; } = DefaultEditorFontName;
        public float FontSize { get; set; } = DefaultEditorFontSize;

        [XmlIgnore]
        public Font TextFont
        {
            get { return new Font(FontName, FontSize); }
            set
            {
                FontName = value.Name;
                FontSize = value.Size;
            }
        }

        public int ZoomFactor { get; set; }
        public int TabWidth { get; set; } = 4;
        public bool ShowNavigation { get; set; } = true;
        public bool ShowToolBar { get; set; } = true;
        public bool ShowProportyInfo { get; set; } = true;
        public bool ShowInvokeInfo { get; set; } = true;
        public bool ShowOutput { get; set; } = true;
        public bool ShowSearch { get; set; } = true;
        public bool ShowStatus { get; set; } = true;
        public bool ShowLineNum { get; set; } = true;
        public bool ShowWordSpace { get; set; }
        public CSeriesVarSetting SeriesVarSetting { get; set; } = new CSeriesVarSetting();

        /// <summary>
        /// 字体/缩放改过、其他已打开文档尚未跟随时为 true.
        /// </summary>
        [XmlIgnore]
        public bool FontChanged { get; set; }
        [XmlIgnore]
        public bool ZoomFactorChanged { get; set; }
    }
}
