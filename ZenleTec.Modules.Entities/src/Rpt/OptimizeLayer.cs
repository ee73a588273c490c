/*
 * Describes one optimization layer: a display name, a numeric layer and a list of strategy
 * argument settings. Constructors build it empty, by name, as a copy, or from native argument
 * data. The copy constructor wraps every source item in a new StrategyArgSetting, so edits to the
 * copied settings do not reach the source layer's items.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using torsafen;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class OptimizeLayer: BindableBase
    {
        /// <summary>
        /// Leaves StrategyArgSettings null. XmlSerializer needs a parameterless constructor and
        /// assigns the list while reading.
        /// </summary>
        public OptimizeLayer()
        {

        }

        /// <summary>
        /// Layer keeps its default of 0 here; only the copy and NativeOptimalParams constructors
        /// set it.
        /// </summary>
        public OptimizeLayer(string name)
        {
            LayerName = name;
            StrategyArgSettings = new List<StrategyArgSetting>();
        }

        public OptimizeLayer(OptimizeLayer src)
        {
            LayerName = src.LayerName;
            Layer = src.Layer;
            StrategyArgSettings = new List<StrategyArgSetting>();
            foreach (StrategyArgSetting argSetting in src.StrategyArgSettings)
            {
                StrategyArgSettings.Add(new StrategyArgSetting(argSetting));
            }
        }

        public OptimizeLayer(string name, NativeStrategyArgSetting[] nativeArgInfo)
        {
            LayerName = name;
            StrategyArgSettings = new List<StrategyArgSetting>();
            foreach (NativeStrategyArgSetting nativeInfo in nativeArgInfo)
            {
                StrategyArgSettings.Add(new StrategyArgSetting(nativeInfo));
            }
        }

        public OptimizeLayer(NativeOptimalParams optimalParams)
        {
            // The name is built from the layer number, so layer 2 becomes 第2层.
            LayerName = String.Format("第{0}层", optimalParams.layer);
            Layer = (int)optimalParams.layer;
            StrategyArgSettings = new List<StrategyArgSetting>();
            foreach (NativeStrategyArgParam param in optimalParams.@params)
            {
            }
        }

        /// <summary>
        /// Copies only the name; Layer and StrategyArgSettings keep their current values.
        /// </summary>
        public void CopyFrom(OptimizeLayer layer)
        {
            LayerName = layer.LayerName;
        }

        [XmlAttribute]
        public string LayerName
        {
            get { return GetProperty(() => LayerName); }
            set { SetProperty(() => LayerName, value); }
        }

        /// <summary>
        /// 优化的图层
        /// </summary>
        [XmlAttribute]
        public int Layer { get; set; }

        [XmlArray("StrategyArgSettings")]
        [XmlArrayItem("StrategyArgSetting")]
        public List<StrategyArgSetting> StrategyArgSettings { get; set; }
    }
}
