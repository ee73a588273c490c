/*
 * Describes one strategy's argument setup in a form that is both XML-serializable and bindable:
 * name, author, path, maximum bars back and a list of optimize parameters. It converts to and from
 * NativeStrategyArgSetting. Name, author and MaxBarBack notify through BindableBase, while
 * StrategyPath and OptimizeParameters are plain properties. Each constructor rebuilds the
 * parameter list one item at a time through COptimizeParameter, and the conversion back builds a
 * native array from the list.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class StrategyArgSetting:BindableBase
    {
        //策略的名称
        [XmlAttribute]
        public string StrategyName //名称对应的字段。
        {
            get => GetProperty(() => StrategyName);
            set => SetProperty(() => StrategyName, value);
        }
        //策略的作者
        [XmlAttribute]
        public string StrategyAuthor
        {
            get => GetProperty(() => StrategyAuthor);
            set => SetProperty(() => StrategyAuthor, value);
        }

        /// <summary>
        /// 最大回溯Bar数
        /// </summary>
        [XmlAttribute]
        public int MaxBarBack
        {
            get => GetProperty(() => MaxBarBack);
            set => SetProperty(() => MaxBarBack, value);
        }
        /// <summary>
        /// StrategyPath raises no change notification, unlike the other attributes.
        /// </summary>
        [XmlAttribute]
        public string StrategyPath { get; set; }

        [XmlArray("OptimizeParameters")]
        [XmlArrayItem("OptimizeParameter")]
        public List<COptimizeParameter> OptimizeParameters
        {
            get; set;
        }

        /// <summary>
        /// This parameterless constructor is the one XmlSerializer uses. It starts with an empty
        /// parameter list and an empty author, while name and path stay null and MaxBarBack stays
        /// 0.
        /// </summary>
        public StrategyArgSetting()
        {
            OptimizeParameters = new List<COptimizeParameter>();
            StrategyAuthor = string.Empty;
        }
        public StrategyArgSetting(string name,string author,string path, int barBacks)
        {
            StrategyName = name;
            StrategyAuthor = author ;
            StrategyPath = path;
            MaxBarBack = barBacks;
            OptimizeParameters = new List<COptimizeParameter>();
        }

        /// <summary>
        /// Copies a setting by building a new COptimizeParameter from each source item into a new
        /// list; src and its OptimizeParameters must not be null.
        /// </summary>
        public StrategyArgSetting(StrategyArgSetting src)
        {
            StrategyName = src.StrategyName;
            StrategyAuthor = src.StrategyAuthor;
            StrategyPath = src.StrategyPath;
            MaxBarBack = src.MaxBarBack;
            OptimizeParameters = new List<COptimizeParameter>();
            foreach(var para in src.OptimizeParameters)
            {
                OptimizeParameters.Add(new COptimizeParameter(para));
            }
        }
        /// <summary>
        /// 将NativeStrategyArgSetting类型转换为StrategyArgSetting类型
        /// </summary>
        /// <param name="strategy"></param>
        public StrategyArgSetting(NativeStrategyArgSetting strategy)
        {
            StrategyName = strategy.strategy_name;
            StrategyAuthor = strategy.author_name;
            StrategyPath = strategy.strategy_path;
            MaxBarBack = strategy.nMaxBarBack;
            OptimizeParameters = new List<COptimizeParameter>();
            // strategy.settings must not be null. Each entry is built with this setting's name and
            // author, so those two assignments must run before this loop.
            foreach (var para in strategy.settings)
            {
                OptimizeParameters.Add(new COptimizeParameter(StrategyName,StrategyAuthor,para));
            }
        }
        /// <summary>
        /// 将 Strategy类型转换为NativeStrategyArgSetting类型
        /// </summary>
        /// <returns></returns>
        public NativeStrategyArgSetting ConvertToNativeStrategyArgSetting()
        {
            NativeStrategyArgSetting vo = new NativeStrategyArgSetting { 
                author_name = this.StrategyAuthor ,
                strategy_name = this.StrategyName,
                strategy_path = this.StrategyPath,
                nMaxBarBack = this.MaxBarBack     
            };
            List<NativeArgInfo> tmpList = new List<NativeArgInfo>();
            foreach(var item in OptimizeParameters)
            {
                tmpList.Add(item.ConvertToNativeArgInfo());
            }
            // The array keeps the order of OptimizeParameters; an empty list gives an empty array,
            // not null.
            vo.settings = tmpList.ToArray();
            return vo;
        }
    }
}
