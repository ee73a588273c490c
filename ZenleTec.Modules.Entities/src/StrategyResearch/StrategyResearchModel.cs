/*
 * Holds a research workspace as the root of its XML document: its name, K-line chart settings XML,
 * thread-pool setting for optimization and its list of research units. The copy constructor stamps
 * the copy with the current UsedVersion and builds each unit in parallel with the lightweight
 * ResearchUnitModel copy. Runtime flags and the import setting are XML-ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;
using DevExpress.Mvvm;
using System.Threading.Tasks;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    /// <summary>
    /// 策略研究模型
    /// </summary>
    [XmlRoot("StrategyResearch")]
    public class StrategyResearchModel : BindableBase
    {
        /// <summary>
        /// 当前工作环境对应的版本
        /// </summary>
        [XmlAttribute]
        public String Version { get; set; }

        /// <summary>
        /// 工作环境的版本号
        /// </summary>
        [XmlIgnore]
        public static Version UsedVersion
        {
            get;
            private set;
        } = new System.Version(1, 0, 0, 0);

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public StrategyResearchModel()
        {
            Units = new List<ResearchUnitModel>();
            // UnitNameSeq is XML-ignored, so a deserialized workspace also starts the sequence at
            // 1.
            UnitNameSeq = 1;
            OptimizeThreadSetting = new COptimizeThreadSetting();
        }

        /// <summary>
        /// 策略研究模型复制构造函数
        /// </summary>
        /// <param name="src">复制构造函数作为源头的实例</param>
        public StrategyResearchModel(StrategyResearchModel src, bool onlyCopyUserLayer, int useDest)
        {
            // The copy gets the current UsedVersion string rather than the source's Version.
            Version = StrategyResearchModel.UsedVersion.ToString();
            ID = src.ID;
            WorkSpaceName = src.WorkSpaceName;
            KChartSettingXml = src.KChartSettingXml;
            WorkspaceIsChanged = src.WorkspaceIsChanged;
            UnitNameSeq = src.UnitNameSeq;
            OptimizeThreadSetting = new COptimizeThreadSetting(src.OptimizeThreadSetting);
            
            // Nulls are added first so that every parallel iteration writes its own existing slot,
            // keeping units in source order.
            Units = new List<ResearchUnitModel>();

            int length = src.Units.Count;
            for (int i = 0; i < length; i++)
            {
                Units.Add(null);
            }
            // Each unit is built with the lightweight copy, which shares setting objects with the
            // source unit and strips settings that should not be kept.
            Parallel.For(0, length,index=> {
                if (index < Units.Count)
                {
                    var u = src.Units[index];
                    Units[index] = new ResearchUnitModel(u, onlyCopyUserLayer, useDest);
                }
            });
        }
        #endregion

        #region Public Property

        /// <summary>
        /// 工作区标识
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        /// <summary>
        /// 工作区名称
        /// </summary>
        [XmlAttribute]
        public String WorkSpaceName { get; set;}

        /// <summary>
        /// 工作区是否修改
        /// </summary>
        [XmlIgnore]
        public Boolean WorkspaceIsChanged { get; set; }

        /// <summary>
        /// 是否保存工作区
        /// </summary>
        [XmlIgnore]
        public Boolean IsSaveWorkspace { get; set; }

        /// <summary>
        /// 是否生成配置文件（如果数据库有模式信息，数据库id将复用，如果没有将重新生成配置文件，入库）
        /// </summary>
        [XmlIgnore]
        public Boolean IsCreateConfig { get; set; }

        /// <summary>
        /// 研究单元序列标识
        /// </summary>
        [XmlIgnore]
        public int UnitNameSeq { get; set; }

        /// <summary>
        /// K线视图配置
        /// </summary>
        [XmlAttribute]
        public String KChartSettingXml { get; set; }

        /// <summary>
        /// 获取或者设置研究单元列表
        /// </summary>
        [XmlArray("Units")]
        [XmlArrayItem("U")]
        public List<ResearchUnitModel> Units { get; set; }

        /// <summary>
        /// 获取或设置优化线程池配置对象
        /// </summary>
        [XmlElement]
        public COptimizeThreadSetting OptimizeThreadSetting
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// It is neither serialized nor copied by the copy constructor, and the same holds for
        /// IsSaveWorkspace and IsCreateConfig.
        /// </summary>
        [XmlIgnore]
        public NativeImportSetting ModuleImportSetting { get; set; }
    }
}
