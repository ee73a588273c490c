/*
 * Backs a K-line style editor by exposing a GoodsLineSetting and translating its two enum fields
 * to and from zero-based list indexes. Init swaps in the caller's setting, raises change notices
 * for both index properties because their values come from that setting and not from stored
 * fields, and then runs the optional RefreshStyleColorAction. KLineTypes and KLineStyles supply
 * the option lists, built from the enum types, that the indexes refer to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using BriviVik.Modules.KChart;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    [Export(typeof(GoodsLineStyleViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class GoodsLineStyleViewModel : TBViewModel
    {
        [ImportingConstructor]
        public GoodsLineStyleViewModel()
        {
            // A default setting is assigned so the index getters, which read through
            // GoodsLineSetting, have an object to read before Init is called.
            GoodsLineSetting = new GoodsLineSetting();
        }

        #region 外部赋值动作
        public Action RefreshStyleColorAction { get; set; }
        #endregion

        #region 公共函数

        /// <summary>
        /// Replaces the whole setting object; the caller keeps ownership, so later edits through
        /// the index setters change the caller's instance.
        /// </summary>
        public void Init(GoodsLineSetting model)
        {
            GoodsLineSetting = model;
            RaisePropertyChanged("KLineTypeIndex");
            RaisePropertyChanged("KLineStyleIndex");
            if (RefreshStyleColorAction != null)
            {
                RefreshStyleColorAction();
            }
        }
        #endregion

        #region 界面属性
        /// <summary>
        /// K线设置内容
        /// </summary>
        public GoodsLineSetting GoodsLineSetting
        {
            get { return GetProperty(() => GoodsLineSetting); }
            set { SetProperty(() => GoodsLineSetting, value); }
        }
        /// <summary>
        /// K线样式
        /// </summary>
        public int KLineTypeIndex
        {
            // List position 0 lines up with enum value 1: a KLineType of 3 reads as index 2, and
            // writing index 0 stores value 1.
            get { return (int)GoodsLineSetting.KLineType - 1; }
            set
            {
                // Writes straight into the setting object and raises no change notice for
                // KLineTypeIndex.
                GoodsLineSetting.KLineType = (EKLineType)(value + 1);
            }
        }

        public int KLineStyleIndex
        {
            // Unlike KLineTypeIndex there is no offset: the index is the enum's numeric value.
            get { return (int)GoodsLineSetting.CurrentKLineStyle; }
            set { GoodsLineSetting.CurrentKLineStyle = (EKLineStyle)value; }
        }

        /// <summary>
        /// K线样式
        /// </summary>
        public IList<KeyValuePair<Enum, string>> KLineTypes
        {
            get { return typeof(EKLineType).ToList(); }
        }
        /// <summary>
        /// K线类型
        /// </summary>
        public IList<KeyValuePair<Enum, string>> KLineStyles
        {
            get { return typeof(EKLineStyle).ToList(); }
        }
        #endregion
    }
}
