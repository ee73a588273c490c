/*
 * Holds the trade units that the layer data view draws, along with the current and selected items
 * that the view writes back. The MEF export is NonShared, so each resolve creates a separate
 * instance with its own collections. Init adds units one at a time so every unit raises an Add
 * notification, and the expand command flips all units' Expand flags and swaps ExpandImage. The
 * IDocumentContent members give a fixed title, and the close and destroy methods do nothing.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Forms;
using SysControlText = System.Windows.Forms;
using BriviVik.Modules.TradeUnit.Resources;
using ZenleTec.Modules.Entities.TradeUnit;
using LanroVik;
using System.Linq.Expressions;
using ZenleTec.Modules.Interfaces.TradeUnit;
using System.Collections.ObjectModel;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(TradeUnitLayerDataViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradeUnitLayerDataViewModel : TBViewModel, IDocumentContent
    {
        #region 构造函数
        [ImportingConstructor]
        public TradeUnitLayerDataViewModel(IGoodsSettingService service)
        {
            // Starts with the collapsed image, matching IsExpand's default of false.
            this.SetExpandImage(false);

            this.TradeUnits = new ObservableCollection<LayerDataTreeUnitModel>();
            this.SelectedTradeUnits = new ObservableCollection<LayerDataTreeGoodsModel>();

            
            this.InitCommands();
        }
        /// <summary>
        /// Adds units one by one instead of replacing the collection, so the view's
        /// CollectionChanged handler builds a node for each one.
        /// </summary>
        public void Init(List<LayerDataTreeUnitModel> units)
        {
            foreach (var i in units)
            {
                this.TradeUnits.Add(i);
            }
        }
        #region 属性

        /// <summary>
        /// 交易单元
        /// </summary>
        public ObservableCollection<LayerDataTreeUnitModel> TradeUnits { get; private set; }

        public LayerDataTreeGoodsModel CurrentTradeUnit
        {
            get { return GetProperty<LayerDataTreeGoodsModel>(() => this.CurrentTradeUnit); }
            set { SetProperty(() => this.CurrentTradeUnit, value); }
        }

        public ObservableCollection<LayerDataTreeGoodsModel> SelectedTradeUnits { get; private set; }

        public string ExpandImage
        {
            get { return GetProperty<string>(() => this.ExpandImage); }
            set { SetProperty<string>(() => this.ExpandImage, value); }
        }
        #endregion
        #endregion

        #region 命令处理
        /// <summary>
        /// 全部展开/折叠交易单元命令
        /// </summary>
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

        private void InitCommands()
        {
            this.ExpandAllTradeUnitCommand = new DelegateCommand(this.ExpandAllTradeUnit_Executed);
        }
        public bool IsExpand { get; set; }
        /// <summary>
        /// Targets the opposite of IsExpand. A unit already at that value is first flipped, so the
        /// final assignment always changes it: with IsExpand false and a unit already at Expand
        /// true, it is set to false and then to true.
        /// </summary>
        private void ExpandAllTradeUnit_Executed()
        {
            bool expand = !this.IsExpand;

            foreach (var t in this.TradeUnits)
            {
                if (t.Expand == expand)
                    t.Expand = !expand;
                t.Expand = expand;
            }
            this.IsExpand = expand;
            this.SetExpandImage(expand);
        }

        private void SetExpandImage(bool expand)
        {
            if (expand)
            {
                this.ExpandImage = TradeUnitConst.ExpandImage;
            }
            else
            {
                this.ExpandImage = TradeUnitConst.CollapseImage;
            }
        }
        #endregion
        #region IDocumentContent 成员
        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get { return "图层详细数据"; }
        }
        #endregion
    }
}
