/*
 * Hosts a tabbed settings panel for the goods shown in a K chart. It resolves its view model from
 * the service locator and binds each tab page only the first time it is shown, recording that in
 * PageLoadFlags. The view model calls back through delegates the control assigns in Load and
 * InitGridControl. DataChangedAction rebinds the loaded pages when the current goods changes, and
 * the other delegates refresh the grid, properties and colour. The goods grid's focused row drives
 * the view model's CurrentIndex. When the owning form closes, every delegate is cleared, every
 * binding source and bitmap is disposed, and ViewModel is set to null, which makes the guarded
 * handlers return early.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.View;
using CyvaNix.Common;
using DevExpress.XtraTab;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Common;
using System.ComponentModel.Composition;
using BriviVik.Entities;
using Microsoft.Practices.ServiceLocation;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Model.GoodsProperty;
using DevExpress.XtraGrid.Views.Layout;

namespace BriviVik.Modules.KChart.Views
{
    public partial class KChartGoodsSettingUC : UserControl
    {
        /// <summary>
        /// One flag per tab page. A flag becomes true only after that page's bindings exist, so
        /// each LoadPage method runs once. Handlers that write back to the view model check the
        /// flags, so events raised while controls are being filled or rebound are ignored.
        /// </summary>
        class PageLoadFlags
        {
            public bool DataRangePageLoaded;
            public bool PropertyPageLoaded;
            public bool TradePageLoaded;
            public bool DelegatePageLoaded;
            public bool StylePageLoaded;

            /// <summary>
            /// Used when the owner form closes, to mark every page as unbound in one assignment
            /// chain.
            /// </summary>
            public void SetAll(bool value)
            {
                DataRangePageLoaded = PropertyPageLoaded = TradePageLoaded = DelegatePageLoaded = StylePageLoaded = value;
            }
        }

        #region 成员变量
        /// <summary>
        /// Stays null when AppHelper.IsQuasaTec is true, because the order page is hidden then. Any
        /// code touching it must check for null.
        /// </summary>
        GoodsMappingSettingUC m_mappingUC;

        /// <summary>
        /// 启用算法单模板图片
        /// </summary>
        System.Drawing.Bitmap m_EnableAlgoBM;

        /// <summary>
        /// 启用算法单模板图片 灰色图片
        /// </summary>
        System.Drawing.Bitmap m_NoneAlgoBM;

        /// <summary>
        /// Created with the control and placed in tlpDataRange by the constructor. Its ViewModel is
        /// set right after the main view model is resolved.
        /// </summary>
        GoodsDataRangeSettingUC m_dataRangeUC = new GoodsDataRangeSettingUC();

        /// <summary>
        /// 交易设置
        /// </summary>
        System.Windows.Forms.BindingSource m_tradeBS = new System.Windows.Forms.BindingSource();

        /// <summary>
        /// 报单设置
        /// </summary>
        System.Windows.Forms.BindingSource m_delegateBS = new System.Windows.Forms.BindingSource();

        /// <summary>
        /// 自动下单 算法设置
        /// </summary>
        System.Windows.Forms.BindingSource m_algoBS = new System.Windows.Forms.BindingSource();

        /// <summary>
        /// 线图样式
        /// </summary>
        System.Windows.Forms.BindingSource m_styleBS = new System.Windows.Forms.BindingSource();

        /// <summary>
        /// 界面总模型
        /// </summary>
        BindingSource m_bsVM = new BindingSource();

        /// <summary>
        /// 商品列表模型
        /// </summary>
        BindingSource m_bsGoodsVM = new BindingSource();

        /// <summary>
        /// 程序化交易忽略类型
        /// </summary>
        BindingSource m_bsIgnore = new BindingSource();

        /// <summary>
        /// 程序化交易 其他设置
        /// </summary>
        BindingSource m_bsTradeEx = new BindingSource();

        /// <summary>
        /// 交易单元模型
        /// </summary>
        BindingSource m_bsUnitTrade = new BindingSource();

        /// <summary>
        /// Shared by all page loaders and by the handlers that must ignore events fired while a
        /// page is loading or rebinding.
        /// </summary>
        PageLoadFlags m_flages = new PageLoadFlags();
        #endregion

        #region 界面控件
        /// <summary>
        /// Compared with the selected tab in TcSettings_SelectedPageChanged to route to
        /// LoadPageStyle.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage pageStyle;
        #endregion

        #region 声明周期
        /// <summary>
        /// Builds the layout and resolves the view model. All data binding is deferred to the Load
        /// handler.
        /// </summary>
        public KChartGoodsSettingUC()
        {
            InitializeComponent();
            // Setting both Visible and Enabled to false means these buttons can be neither seen
            // nor clicked on the data range page.
            btDataRangeSetToDefault.Visible = btDataRangeSetToDefault.Enabled = false;
            btDataRangeRestore.Visible = btDataRangeRestore.Enabled = false;
            // The suspend/resume pair batches the add and the four-column span into one layout
            // pass, and PerformLayout then applies it.
            tlpDataRange.SuspendLayout();
            tlpDataRange.Controls.Add(m_dataRangeUC, 0, 0);
            tlpDataRange.SetColumnSpan(m_dataRangeUC, 4);
            tlpDataRange.ResumeLayout(false);
            tlpDataRange.PerformLayout();
            // When this is true the order page is hidden and no mapping control is created. Later
            // null checks on m_mappingUC depend on this.
            if (AppHelper.IsQuasaTec)
            {
                pageOrder.PageVisible = false;
            }
            else
            {
                m_mappingUC = new GoodsMappingSettingUC();
                tlpOrder.SuspendLayout();
                tlpOrder.Controls.Add(m_mappingUC, 0, 1);
                tlpOrder.SetColumnSpan(m_mappingUC, 4);
                // 这个图片 如果自动拉伸会变形，只要自适应大小
                pbStartAlgoTemplate.SizeMode = PictureBoxSizeMode.CenterImage;
                tlpOrder.ResumeLayout(false);
                tlpOrder.PerformLayout();
            }

            // The sub view models are read from this instance, so it must be resolved before the
            // child controls receive theirs.
            ViewModel = ServiceLocator.Current.GetInstance<KChartGoodsSettingViewModel>();
            m_dataRangeUC.ViewModel = ViewModel.DataRangeSettingViewModel;
            if (m_mappingUC != null)
            {
                m_mappingUC.ViewModel = ViewModel.MappingSettingViewModel;
            }
            // Binding waits for Load because UserControl_Load calls FindForm(), which needs the
            // control to be placed on a form.
            this.Load += UserControl_Load;
            // The limit shown in the label is read once, here, from the global trade settings.
            label1.Text = String.Format("商品列表(最多显示{0}个商品图表)：", SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit);

            // Applies the project's auto-size helper to the control and its children. The four
            // flags are passed exactly as the helper expects.
            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        /// <summary>
        /// Runs once, because it unsubscribes itself first. It hands the view model its close and
        /// data-changed callbacks and binds the goods list buttons one way. It then sets up the
        /// grid and hooks the property, colour and tab events. Finally it loads the page that is
        /// already selected.
        /// </summary>
        private void UserControl_Load(object sender, EventArgs e)
        {
            this.Load -= UserControl_Load;

            ViewModel.CloseViewAction = CloseForm;
            ViewModel.DataChangedAction = OnDataChanged;
            m_bsVM.DataSource = ViewModel;
            m_bsGoodsVM.DataSource = ViewModel.GoodsSettingListViewModel;
            // With DataSourceUpdateMode.Never, the Enabled state flows only from the list view
            // model to the buttons and is never written back.
            btDeleteGoods.DataBindings.Add("Enabled", m_bsGoodsVM, "EnableDelete", false, DataSourceUpdateMode.Never);
            btMoveUp.DataBindings.Add("Enabled", m_bsGoodsVM, "EnableMoveUp", false, DataSourceUpdateMode.Never);
            btMoveDown.DataBindings.Add("Enabled", m_bsGoodsVM, "EnableMoveDown", false, DataSourceUpdateMode.Never);
            InitGridControl();
            ViewModel.GoodsPropertyViewModel.RefreshPropertyAction = OnRefreshGoodsProperty;
            ViewModel.GoodsLineStyleViewModel.RefreshStyleColorAction = RefreshStyleColor;
            cmbKCutTradeTimeFlag.SelectedIndexChanged += CmbKCutTradeTimeFlag_SelectedIndexChanged;
            // FindForm() must return the owning form here. The FormClosed handler is where all
            // teardown happens.
            this.FindForm().FormClosed += OwnerForm_FormClosed;
            tcSettings.SelectedPageChanged += TcSettings_SelectedPageChanged;
            //TabPageChangedEventArgs e.Page和e.PrevPage有时为空 所以来直接调用
            TcSettings_SelectedPageChanged(null, null);
        }

        /// <summary>
        /// Reads SelectedTabPage directly instead of the event args, so it also works when called
        /// with nulls from Load. A page matching none of the branches loads nothing. Each loader
        /// returns at once if its flag is already set, so revisiting a page costs nothing.
        /// </summary>
        private void TcSettings_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            XtraTabPage tabPage = tcSettings.SelectedTabPage;
            if (tabPage == pageDataRange)
            {
                LoadPageDataRange();
            }
            else if (tabPage == pageProperty)
            {
                LoadPageProperty();
            }
            else if (tabPage == pageTrade)
            {
                LoadPageTrade();
            }
            else if (tabPage == pageOrder)
            {
                LoadPageDelegate();
            }
            else if (tabPage == pageStyle)
            {
                LoadPageStyle();
            }
        }

        /// <summary>
        /// Binds the data range page. The combo, the checkboxes and the radio buttons are written
        /// back to the view model in different ways.
        /// </summary>
        private void LoadPageDataRange()
        {
            if (m_flages.DataRangePageLoaded) { return; }
            cmbKChartDataRange.DataSource = ViewModel.KChartDataRanges;
            // OnPropertyChanged pushes each combo or checkbox change into the view model
            // immediately, not on validation.
            cmbKChartDataRange.DataBindings.Add("SelectedValue", this.m_bsVM, "eKChartDataRange", false, DataSourceUpdateMode.OnPropertyChanged);
            this.ckbCCStart.DataBindings.Add("Checked", this.m_bsVM, "EnableCC", false, DataSourceUpdateMode.OnPropertyChanged);
            // This panel's Enabled state simply follows the trade-time radio button, control to
            // control, with nothing written back.
            this.tlpKCutTradeTime.DataBindings.Add("Enabled", this.rbKCutTradeTime, "Checked", false, DataSourceUpdateMode.Never);
            // This combo has a DataSource but no value binding. Its index is synced by hand in
            // ResetRadioButtons and in CmbKCutTradeTimeFlag_SelectedIndexChanged.
            cmbKCutTradeTimeFlag.DataSource = ViewModel.KCutTradeTimeFlags;
            this.ckbKCutShowEndTime.DataBindings.Add("Checked", this.m_bsVM, "EnableKCutShowEndTime", false, DataSourceUpdateMode.OnPropertyChanged);
            this.tlpRangeOnPage.DataBindings.Add("Enabled", this.m_bsVM, "EnableUserChange", false, DataSourceUpdateMode.Never);
            // Runs while DataRangePageLoaded is still false. The CheckedChanged and
            // SelectedIndexChanged events it raises are therefore ignored and nothing is echoed
            // back to the view model.
            ResetRadioButtons();
            m_flages.DataRangePageLoaded = true;
        }
        /// <summary>
        /// The flag is set before the refresh because OnRefreshGoodsProperty returns early unless
        /// PropertyPageLoaded is true.
        /// </summary>
        private void LoadPageProperty()
        {
            if (m_flages.PropertyPageLoaded) { return; }
            m_flages.PropertyPageLoaded = true;
            OnRefreshGoodsProperty();
        }
        /// <summary>
        /// Binds the trade page: margin, commission and slippage fields. Mode selectors sit next to
        /// their value boxes, and description labels are one-way.
        /// </summary>
        private void LoadPageTrade()
        {
            if (m_flages.TradePageLoaded) { return; }
            // m_tradeBS数据源不能绑到整体ViewModel，否则在切换商品时 整个视图刷新，组件值和数据绑定会不一致
            m_tradeBS.DataSource = ViewModel.TradeSettingViewModel.TradeSetting;
            cmbSecurityCharge.DataSource = ViewModel.TradeSettingViewModel.SecurityCharge;
            // MarginFlag chooses the margin mode. Both description labels below read the same
            // SecurityChargeDesc text.
            cmbSecurityCharge.DataBindings.Add("SelectedValue", this.m_tradeBS, "MarginFlag", false, DataSourceUpdateMode.OnPropertyChanged);
            nudSecurityPercent.DataBindings.Add("Value", this.m_tradeBS, "LongMargin", false, DataSourceUpdateMode.OnPropertyChanged);
            nudShortMarginPercent.DataBindings.Add("Value", this.m_tradeBS, "ShortMargin", false, DataSourceUpdateMode.OnPropertyChanged);
            lbLongMarginDesc.DataBindings.Add("Text", this.m_tradeBS, "SecurityChargeDesc", false, DataSourceUpdateMode.Never);
            lbShortMarginDesc.DataBindings.Add("Text", this.m_tradeBS, "SecurityChargeDesc", false, DataSourceUpdateMode.Never);
            // Bound to TradeSettingViewModel itself rather than m_tradeBS. When OnDataChanged
            // swaps m_tradeBS to another goods' TradeSetting, this box keeps pointing at the same
            // object.
            nudCurrentPercent.DataBindings.Add("Value", ViewModel.TradeSettingViewModel, "CurrentPercent", false, DataSourceUpdateMode.OnPropertyChanged);
            // 当前梯度不能修改，只显示用，修改时保证1<=CurrentPercent<=Count 在切换商品时不会触发自动设置当前梯度(跳过循环)，避免覆盖上一个商品的配置值

            nudCurrentPercent.Enabled = false;

            // One commission mode serves all three commission boxes, so all three description
            // labels share ServiceChargeDesc.
            cmbServiceCharge.DataSource = ViewModel.TradeSettingViewModel.ServiceCharges;
            cmbServiceCharge.DataBindings.Add("SelectedValue", this.m_tradeBS, "CommissionFlag", false, DataSourceUpdateMode.OnPropertyChanged);
            nudServiceChargeValue.DataBindings.Add("Value", this.m_tradeBS, "CommissionOpen", false, DataSourceUpdateMode.OnPropertyChanged);
            nudCommissionCloseValue.DataBindings.Add("Value", this.m_tradeBS, "CommissionClose", false, DataSourceUpdateMode.OnPropertyChanged);
            nudCommissionCloseTodayValue.DataBindings.Add("Value", this.m_tradeBS, "CommissionCloseToday", false, DataSourceUpdateMode.OnPropertyChanged);
            lbServiceChargeDesc.DataBindings.Add("Text", this.m_tradeBS, "ServiceChargeDesc", false, DataSourceUpdateMode.Never);
            lbCommissionCloseDesc.DataBindings.Add("Text", this.m_tradeBS, "ServiceChargeDesc", false, DataSourceUpdateMode.Never);
            lbCommissionCloseTodayDesc.DataBindings.Add("Text", this.m_tradeBS, "ServiceChargeDesc", false, DataSourceUpdateMode.Never);

            cmbSlipPoint.DataSource = ViewModel.TradeSettingViewModel.SlipPointTypes;
            cmbSlipPoint.DataBindings.Add("SelectedValue", this.m_tradeBS, "SlipPointMode", false, DataSourceUpdateMode.OnPropertyChanged);
            nudSlipPointValue.DataBindings.Add("Value", this.m_tradeBS, "SlipPointValue", false, DataSourceUpdateMode.OnPropertyChanged);
            lbSlipPointModeDesc.DataBindings.Add("Text", this.m_tradeBS, "SlipPointModeDesc", false, DataSourceUpdateMode.Never);

            // The whole trade panel is enabled only while the view model's EnableUserChange is
            // true.
            this.tlpTradeOnPage.DataBindings.Add("Enabled", this.m_bsVM, "EnableUserChange", false, DataSourceUpdateMode.Never);
            // Set last, so OnDataChanged does not rebind m_tradeBS before the bindings above
            // exist.
            m_flages.TradePageLoaded = true;
        }
        /// <summary>
        /// Points five binding sources at separate sub-objects of the view model. OnDataChanged
        /// reassigns exactly these five when bit 2 is set, so the two lists must stay in step.
        /// </summary>
        private void LoadPageDelegate()
        {
            if (m_flages.DelegatePageLoaded) { return; }
            // m_delegateBS数据源不能绑到整体ViewModel，否则在切换商品时 整个视图刷新，组件值和数据绑定会不一致
            m_delegateBS.DataSource = ViewModel.DelegateSetting;
            m_algoBS.DataSource = ViewModel.AlgoSetting;
            this.m_bsIgnore.DataSource = ViewModel.ProgramTradeIgnoreSetting;
            this.m_bsTradeEx.DataSource = ViewModel.ProgramTradeExSetting;
            this.m_bsUnitTrade.DataSource = ViewModel.UnitTradeSetting;

            ckbEnableMarketPrice.DataBindings.Add("Checked", m_delegateBS, "EnableMarketPrice", false, DataSourceUpdateMode.OnPropertyChanged);
            nudMarketStep.DataBindings.Add("Value", m_delegateBS, "MarketStep", false, DataSourceUpdateMode.OnPropertyChanged);
            // The market step box is enabled only while the market price checkbox is ticked.
            nudMarketStep.DataBindings.Add("Enabled", ckbEnableMarketPrice, "Checked", false, DataSourceUpdateMode.Never);

            // A change to this checkbox also reaches ckbEnableAlgo_CheckedChanged, which swaps the
            // template image.
            ckbStartAlgo.DataBindings.Add("Checked", m_algoBS, "EnableAlgo", false, DataSourceUpdateMode.OnPropertyChanged);

            ckbIgnoreBuy.DataBindings.Add("Checked", this.m_bsIgnore, "IgnoreBuy", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbIgnoreSell.DataBindings.Add("Checked", this.m_bsIgnore, "IgnoreSell", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbIgnoreSellShort.DataBindings.Add("Checked", this.m_bsIgnore, "IgnoreSellShort", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbIgnoreBuyToCover.DataBindings.Add("Checked", this.m_bsIgnore, "IgnoreBuyToCover", false, DataSourceUpdateMode.OnPropertyChanged);

            ckbOrderUserConfirm.DataBindings.Add("Checked", this.m_bsTradeEx, "OrderUserConfirm", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbStrategyShowDialog.DataBindings.Add("Checked", this.m_bsTradeEx, "StrategyShowDialog", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbStrategyShowDialog.Visible = false;

            // 取最小手数，自动模式下修改固定手数（委托手数）
            numIniMargin.Maximum = Decimal.MaxValue;
            // Maximum is raised before the binding is added. This is because NumericUpDown rejects
            // a Value above its Maximum, and the bound IniMargin could exceed the default limit.
            numIniMargin.DataBindings.Add("Value", this.m_bsUnitTrade, "IniMargin", false, DataSourceUpdateMode.OnPropertyChanged);

            // Same rule as the other pages: the order panel follows EnableUserChange one way.
            this.tlpOrderOnPage.DataBindings.Add("Enabled", this.m_bsVM, "EnableUserChange", false, DataSourceUpdateMode.Never);

            // LoadImages must come first, because ResetImages compares the picture box image
            // against the two bitmaps it captures.
            LoadImages();
            ResetImages();
            // Sets the aim radio buttons from AimType. FormerRights_CheckedChanged compares before
            // assigning, so the resulting check events do not reassign the same value.
            ResetAimRadioButtons();

            m_flages.DelegatePageLoaded = true;
        }
        /// <summary>
        /// Fills both list boxes by hand from the view model's collections, then binds their
        /// SelectedIndex. Type is bound two-way. Style is one-way, and its write-back happens in
        /// LbxKLineStyles_SelectedIndexChanged so the colour can be refreshed at the same time.
        /// </summary>
        private void LoadPageStyle()
        {
            if (m_flages.StylePageLoaded) { return; }
            // m_styleBS数据源不能绑到整体ViewModel，否则在切换商品时 整个视图刷新，组件值和数据绑定会不一致
            m_styleBS.DataSource = ViewModel.GoodsLineStyleViewModel;

            // 线型
            lbxKLineTypes.Items.Clear();
            foreach (var kv in ViewModel.GoodsLineStyleViewModel.KLineTypes)
            {
                lbxKLineTypes.Items.Add(kv);
            }
            lbxKLineTypes.DataBindings.Add("SelectedIndex", this.m_styleBS, "KLineTypeIndex", false, DataSourceUpdateMode.OnPropertyChanged);
            // The index is assigned explicitly after binding, so the list opens on the view
            // model's current line type.
            lbxKLineTypes.SelectedIndex = ViewModel.GoodsLineStyleViewModel.KLineTypeIndex;

            // 样式
            lbxKLineStyles.Items.Clear();
            foreach (var kv in ViewModel.GoodsLineStyleViewModel.KLineStyles)
            {
                lbxKLineStyles.Items.Add(kv);
            }
            // With Never, a user selection is not written by the binding.
            // LbxKLineStyles_SelectedIndexChanged copies it into the view model instead.
            lbxKLineStyles.DataBindings.Add("SelectedIndex", this.m_styleBS, "KLineStyleIndex", false, DataSourceUpdateMode.Never);
            lbxKLineStyles.SelectedIndex = ViewModel.GoodsLineStyleViewModel.KLineStyleIndex;
            lbxKLineStyles.SelectedIndexChanged += LbxKLineStyles_SelectedIndexChanged;
            LbxKLineStyles_SelectedIndexChanged(null, EventArgs.Empty);

            // 颜色
            lbStyleColor.Click += LbStyleColor_Click;

            this.tlpStyleOnPage.DataBindings.Add("Enabled", this.m_bsVM, "EnableUserChange", false, DataSourceUpdateMode.Never);
            m_flages.StylePageLoaded = true;

            // Called after StylePageLoaded is true, because RefreshStyleColor returns early while
            // the flag is false.
            RefreshStyleColor();
        }
        /// <summary>
        /// 刷新商品列表控件的选中行
        /// </summary>
        private void RefreshSelectRowTerms()
        {
            // Redraws only the colGoodsTerm cell of each selected row. The view model triggers
            // this through RefreshSelectTermsAction.
            var handles = gvGoods.GetSelectedRows();
            foreach (int rowHandle in handles)
            {
                gvGoods.RefreshRowCell(rowHandle, colGoodsTerm);
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// Runs once per form. It unhooks itself, then tears down all links between the view model
        /// and this control, so that later changes to the view model no longer reach the disposed
        /// control.
        /// </summary>
        private void OwnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 触发一次，仅此释放资源
            Form form = sender as Form;
            if (form != null)
            {
                form.FormClosed -= OwnerForm_FormClosed;
            }
            // If ViewModel is already null, teardown has already happened and nothing is left to
            // release.
            if (ViewModel == null) { return; }
            // 打开的各Page加载标记重置
            m_flages.SetAll(false);
            // 释放资源
            ViewModel.SetLastPropertyModel(null);
            #region 绑定的数据源需要释放才不会触发其数据的value change，否则多次打开图表 这五个数据会重复触发事件
            // Clearing these delegates stops the view model from calling CloseForm or
            // OnDataChanged on this control after it is gone.
            ViewModel.CloseViewAction = null;
            ViewModel.DataChangedAction = null;
            m_tradeBS.Dispose();
            m_delegateBS.Dispose();
            m_algoBS.Dispose();
            m_styleBS.Dispose();
            m_bsVM.Dispose();
            m_bsGoodsVM.Dispose();
            m_bsIgnore.Dispose();
            m_bsTradeEx.Dispose();
            m_bsUnitTrade.Dispose();
            #endregion
            // Every delegate assigned in UserControl_Load and InitGridControl is cleared here, one
            // for one. Adding a new callback means clearing it here too.
            ViewModel.RefreshSelectTermsAction = null;
            ViewModel.GoodsLineStyleViewModel.RefreshStyleColorAction = null;
            ViewModel.GoodsPropertyViewModel.RefreshPropertyAction = null;
            ViewModel.GoodsSettingListViewModel.GetSelectGoodsFunc = null;
            ViewModel.GoodsSettingListViewModel.RefreshGoodsSelectAllAction = null;
            ViewModel.GoodsSettingListViewModel.SetCurrentIndexAction = null;
            ViewModel.MappingSettingViewModel.MappingGoodsChangedAction = null;
            // After this, every handler that checks ViewModel == null returns early.
            ViewModel = null;//在设计器模式下 其他几个对象未实例化 这个对象未实例化 所以Dispose事该对象重新生成UI对象时会报错
            // The null-conditional is needed because both bitmaps are set only by LoadImages,
            // which runs only if the order page was opened.
            m_EnableAlgoBM?.Dispose();
            m_NoneAlgoBM?.Dispose();
        }

        /// <summary>
        /// changeFlags is a bit mask. Bit 0 (value 1) resets the data range radio buttons, bit 1
        /// (value 2) rebinds the trade page, and bit 2 (value 4) rebinds the order page. For
        /// example, 5 covers bits 0 and 2, so the trade page is left alone. A page that has not
        /// been loaded is skipped, since it reads current data when first opened.
        /// </summary>
        private void OnDataChanged(int changeFlags)
        {
            // 设计器模式下 ViewModel还未实例化对象 授权不足时 服务也无法打开
            if (ViewModel == null) { return; }
            if ((changeFlags & (1 << 0)) == (1 << 0) && m_flages.DataRangePageLoaded) // 数据范围 高级设置切换
            {
                // The flag is lowered for the duration of the reset, so the radio and combo
                // handlers treat the resulting events as programmatic and do not write them back.
                m_flages.DataRangePageLoaded = false;
                ResetRadioButtons();
                m_flages.DataRangePageLoaded = true;
            }

            if ((changeFlags & (1 << 1)) == (1 << 1) && m_flages.TradePageLoaded) // 当前商品手续费切换
            {
                m_flages.TradePageLoaded = false;
                // Only the DataSource is swapped. The controls keep their existing bindings and
                // show the new goods' TradeSetting.
                m_tradeBS.DataSource = ViewModel.TradeSettingViewModel.TradeSetting;
                m_flages.TradePageLoaded = true;
            }

            if ((changeFlags & (1 << 2)) == (1 << 2) && m_flages.DelegatePageLoaded) // 报单参数 程序化交易切换
            {
                m_flages.DelegatePageLoaded = false;

                m_delegateBS.DataSource = ViewModel.DelegateSetting;
                m_algoBS.DataSource = ViewModel.AlgoSetting;
                this.m_bsIgnore.DataSource = ViewModel.ProgramTradeIgnoreSetting;
                this.m_bsTradeEx.DataSource = ViewModel.ProgramTradeExSetting;
                this.m_bsUnitTrade.DataSource = ViewModel.UnitTradeSetting;

                // ckbEnableAlgo_CheckedChanged returns early while the flag is down, so the image
                // and aim radio buttons are resynced here by hand.
                ResetImages();
                ResetAimRadioButtons();
                m_flages.DelegatePageLoaded = true;
            }
        }

        /// <summary>
        /// Ignored while the style panel is disabled or not yet loaded. The dialog opens on the
        /// colour currently shown.
        /// </summary>
        private void LbStyleColor_Click(object sender, EventArgs e)
        {
            if (!tlpStyleOnPage.Enabled || !m_flages.StylePageLoaded) { return; }
            colorDialog.Color = lbStyleColor.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                var color = lbStyleColor.BackColor = colorDialog.Color;
                ViewModel.GoodsLineStyleViewModel.GoodsLineSetting.CurrentKLineStyleObj.KLineColor = color;
                // 更改颜色时，为了方便用户，应用到其他选中的商品
                var adds = GetSelectModels().Where(c => c.GoodsLineSetting != ViewModel.GoodsLineStyleViewModel.GoodsLineSetting).ToList();
                foreach (var item in adds)
                {
                    item.GoodsLineSetting.CurrentKLineStyleObj.KLineColor = ViewModel.GoodsLineStyleViewModel.GoodsLineSetting.CurrentKLineStyleObj.KLineColor;
                }
            }
        }

        /// <summary>
        /// This is the only path that writes the style index back, since its binding is one-way.
        /// Each style has its own colour, so the swatch is refreshed afterwards.
        /// </summary>
        private void LbxKLineStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ViewModel == null || !m_flages.StylePageLoaded) { return; }
            ViewModel.GoodsLineStyleViewModel.KLineStyleIndex = lbxKLineStyles.SelectedIndex;
            RefreshStyleColor();
        }
        private void RefreshStyleColor()
        {
            if (ViewModel == null || !m_flages.StylePageLoaded) { return; }
            var color = ViewModel.GoodsLineStyleViewModel.GoodsLineSetting.CurrentKLineStyleObj.KLineColor;
            // Builds a new Color from the A, R, G and B components of the current style's colour.
            lbStyleColor.BackColor = Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// 手动设置图片
        /// </summary>
        private void LoadImages()
        {
            // The designer's image becomes the enabled picture, and a grey copy is derived from it
            // for the disabled state. Both are later disposed in OwnerForm_FormClosed.
            m_EnableAlgoBM = pbStartAlgoTemplate.Image as Bitmap;
            // 启用算法单模板图片 灰色图片
            m_NoneAlgoBM = NormalCommon.GetGrayBitmap(m_EnableAlgoBM);
        }

        #endregion

        #region 公开的属性
        /// <summary>
        /// 界面整体的数据模型（一级属性不创建对象，便于业务层修改）
        /// </summary>
        public KChartGoodsSettingViewModel ViewModel { get; set; }
        #endregion

        #region 图标显示设置
        /// <summary>
        /// Shows the colour template when the algorithm is enabled and the grey one otherwise. The
        /// image is assigned only when a different bitmap is showing.
        /// </summary>
        private void ResetImages()
        {
            if (ckbStartAlgo.Checked)
            {
                if (pbStartAlgoTemplate.Image != m_EnableAlgoBM)
                    pbStartAlgoTemplate.Image = m_EnableAlgoBM;
            }
            else
            {
                if (pbStartAlgoTemplate.Image != m_NoneAlgoBM)
                    pbStartAlgoTemplate.Image = m_NoneAlgoBM;
            }
        }
        #endregion

        #region 单选按钮设置
        /// <summary>
        /// Pushes FormerRights, EnableKCutTradeTime and KCutTradeTimeFlag into the controls.
        /// Callers keep DataRangePageLoaded false meanwhile, so the handlers do not echo these
        /// values back.
        /// </summary>
        private void ResetRadioButtons()
        {
            if (ViewModel.FormerRights)
            {
                rbPreFormerRights.Checked = true;
            }
            else
            {
                rbNoFormerRights.Checked = true;
            }
            if (ViewModel.EnableKCutTradeTime)
            {
                rbKCutTradeTime.Checked = true;
            }
            else
            {
                rbKCutNormalTime.Checked = true;
            }
            // The enum value is used directly as a combo index. This assumes the order of
            // KCutTradeTimeFlags matches the enum, and CmbKCutTradeTimeFlag_SelectedIndexChanged
            // casts the same way in reverse.
            cmbKCutTradeTimeFlag.SelectedIndex = (int)ViewModel.KCutTradeTimeFlag;
            RefreshShowEndEnable();
        }

        private void ResetAimRadioButtons()
        {
            // The default branch covers 交易次数 and any other AimType value.
            switch (ViewModel.TradeAimSetting.AimType)
            {
                case EAimType.保证金额:
                    rbAimTypeBZ.Checked = true;
                    break;
                case EAimType.亏损金额:
                    rbAimTypeTL.Checked = true;
                    break;
                default://EAimType.交易次数
                    rbAimTypeTJ.Checked = true;
                    break;
            }
        }

        private void RefreshShowEndEnable()
        {
            // The show-end-time checkbox is enabled only for items after the first. Index 0, or -1
            // when nothing is selected, disables it.
            ckbKCutShowEndTime.Enabled = cmbKCutTradeTimeFlag.SelectedIndex > 0;
            if (ViewModel != null)
            {
                toolTip1.SetToolTip(cmbKCutTradeTimeFlag,ViewModel.GetKCutTradeTimeFlagTip());
            }
        }

        private void CmbKCutTradeTimeFlag_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means no selection. The page flag filters out index changes made by
            // ResetRadioButtons during loading.
            if (ViewModel == null || cmbKCutTradeTimeFlag.SelectedIndex < 0 || !m_flages.DataRangePageLoaded)
                return;
            // For example, choosing the third item gives (EKCutTradeTimeFlag)2. The view model is
            // written only when the value actually differs.
            var newFlag = (EKCutTradeTimeFlag)cmbKCutTradeTimeFlag.SelectedIndex;
            if(newFlag!=ViewModel.KCutTradeTimeFlag)
            {
                ViewModel.KCutTradeTimeFlag = newFlag;
            }
            RefreshShowEndEnable();
        }

        /// <summary>
        /// Shared handler for all seven radio buttons, dispatched on the control's Name. A renamed
        /// button falls through to default and stops updating the view model. The aim buttons on
        /// the order page are gated by DataRangePageLoaded like the others.
        /// </summary>
        private void FormerRights_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_flages.DataRangePageLoaded)
                return;
            var rb = sender as RadioButton;
            // Unchecking a radio button also raises this event. Only the button that became
            // checked is acted on.
            if (rb == null || !rb.Checked)
                return;
            switch (rb.Name)
            {
                case "rbPreFormerRights":
                    if (ViewModel.FormerRights != true)
                        ViewModel.FormerRights = true;
                    break;
                case "rbNoFormerRights":
                    if (ViewModel.FormerRights)
                        ViewModel.FormerRights = false;
                    break;
                case "rbKCutNormalTime":
                    if (ViewModel.EnableKCutTradeTime)
                        ViewModel.EnableKCutTradeTime = false;
                    break;
                case "rbKCutTradeTime":
                    if (!ViewModel.EnableKCutTradeTime)
                        ViewModel.EnableKCutTradeTime = true;
                    break;
                case "rbAimTypeBZ":
                    if (ViewModel.TradeAimSetting.AimType != EAimType.保证金额)
                        ViewModel.TradeAimSetting.AimType = EAimType.保证金额;
                    break;
                case "rbAimTypeTL":
                    if (ViewModel.TradeAimSetting.AimType != EAimType.亏损金额)
                        ViewModel.TradeAimSetting.AimType = EAimType.亏损金额;
                    break;
                case "rbAimTypeTJ":
                    if (ViewModel.TradeAimSetting.AimType != EAimType.交易次数)
                        ViewModel.TradeAimSetting.AimType = EAimType.交易次数;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// After the order page is loaded, keeps the template image in step with the checkbox.
        /// </summary>
        private void ckbEnableAlgo_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_flages.DelegatePageLoaded)
                return;
            ResetImages();
        }
        #endregion

        #region 商品选择列表

        /// <summary>
        /// Configures the goods grid as editable, binds its rows to GoodsItems one way, and
        /// registers the grid callbacks the list view model uses.
        /// </summary>
        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(gcGoods);
            gvGoods.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvGoods.OptionsView.ShowFooter = false;
            gvGoods.OptionsView.ColumnAutoWidth = true;
            gvGoods.OptionsBehavior.Editable = true;
            gvGoods.OptionsBehavior.ReadOnly = false;
            gvGoods.Appearance.FocusedRow.BackColor = Color.LightBlue;
            gvGoods.Appearance.FocusedRow.Options.UseBackColor = true;

            gcGoods.DataBindings.Add("DataSource", m_bsGoodsVM, "GoodsItems", false, DataSourceUpdateMode.Never);
            gvGoods.Click += GvGoods_Click;
            gvGoods.FocusedRowChanged += GvGoods_FocusedRowChanged;
            riceIsGoodsDisplay.EditValueChanged += RiceGoodsSelect_EditValueChanged;

            ViewModel.GoodsSettingListViewModel.RefreshGoodsSelectAllAction = SetGoodsCheckdState;
            ViewModel.GoodsSettingListViewModel.SetCurrentIndexAction = SetCurrentGoodsIndex;
            // Only a CurrentIndex above 0 moves the focus, and the list index is used directly as
            // a row handle. A value of 0 or -1 leaves the grid's own initial focus.
            if(ViewModel.GoodsSettingListViewModel.CurrentIndex>0)
                gvGoods.FocusedRowHandle = ViewModel.GoodsSettingListViewModel.CurrentIndex;
            ViewModel.GoodsSettingListViewModel.GetSelectGoodsFunc = GetSelectModels;

            ViewModel.RefreshSelectTermsAction = RefreshSelectRowTerms;
        }

        private System.Collections.Generic.List<GoodsSettingModel> GetSelectModels()
        {
            // Maps every selected row handle to its row object. A row that is not a
            // GoodsSettingModel yields a null entry.
            return gvGoods.GetSelectedRows().Select(c => gvGoods.GetRow(c) as GoodsSettingModel).ToList();
        }

        /// <summary>
        /// Setting FocusedRowHandle raises FocusedRowChanged, which updates CurrentIndex. When the
        /// row is already focused no event fires, so the update is called directly.
        /// </summary>
        private void SetCurrentGoodsIndex(int nIndex)
        {
            if (gvGoods.FocusedRowHandle == nIndex)
            {
                OnCurrentGoodsIndexChanged();
            }
            else
            {
                gvGoods.FocusedRowHandle = nIndex;
            }
        }

        /// <summary>
        /// Copies the focused row's position in GoodsItems into CurrentIndex, or -1 when no model
        /// row is focused. It does nothing until the data range page has been loaded.
        /// </summary>
        private void OnCurrentGoodsIndexChanged()
        {
            if (ViewModel == null || !m_flages.DataRangePageLoaded)
                return;
            var vItem = gvGoods.GetRow(gvGoods.FocusedRowHandle) as GoodsSettingModel;
            if (vItem == null)
            {
                ViewModel.GoodsSettingListViewModel.CurrentIndex = -1;
            }
            else
            {
                ViewModel.GoodsSettingListViewModel.CurrentIndex = ViewModel.GoodsSettingListViewModel.GoodsItems.IndexOf(vItem);
            }
        }
        private void GvGoods_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            OnCurrentGoodsIndexChanged();
        }

        /// <summary>
        /// Reads the new tick from the editor that raised the event and applies it to the focused
        /// row. It then runs the matching checked or unchecked command on the list view model.
        /// </summary>
        private void RiceGoodsSelect_EditValueChanged(object sender, EventArgs e)
        {
            var vItem = gvGoods.GetRow(gvGoods.FocusedRowHandle) as GoodsSettingModel;
            if (vItem == null)
                return;
            var ce = sender as DevExpress.XtraEditors.CheckEdit;
            if (ce == null)
                return;
            if ((bool)ce.EditValue)
            {
                vItem.IsDisplay = true;
                ViewModel.GoodsSettingListViewModel.CheckedCommand.Execute(null);
            }
            else
            {
                vItem.IsDisplay = false;
                ViewModel.GoodsSettingListViewModel.UnCheckedCommand.Execute(null);
            }
        }

        /// <summary>
        /// Hit-tests the mouse position. Only a click on the display column's header toggles
        /// AllSelect, and RefreshData then redraws the rows.
        /// </summary>
        private void GvGoods_Click(object sender, EventArgs e)
        {
            var pt = gvGoods.GridControl.PointToClient(MousePosition);
            GridHitInfo info = gvGoods.CalcHitInfo(pt);
            if (info.InColumn && info.Column == colGoodsDisplay)
            {
                ViewModel.GoodsSettingListViewModel.AllSelect = !ViewModel.GoodsSettingListViewModel.AllSelect;
                gvGoods.RefreshData();
            }
        }
        /// <summary>
        /// Draws the normal header, then overlays a checkbox reflecting AllSelect. Handled stops
        /// the grid from painting over it.
        /// </summary>
        void GvGoods_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colGoodsDisplay)
            {
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, ViewModel.GoodsSettingListViewModel.AllSelect);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Given to the view model as RefreshGoodsSelectAllAction. Invalidating the header makes
        /// GvGoods_CustomDrawColumnHeader repaint it with the new AllSelect.
        /// </summary>
        private void SetGoodsCheckdState()
        {
            gvGoods.InvalidateColumnHeader(colGoodsDisplay);
        }
        #endregion

        #region 右边的属性联动
        /// <summary>
        /// Copies the property view model's text into the read-only fields. It returns early until
        /// the property page has been opened.
        /// </summary>
        private void OnRefreshGoodsProperty()
        {
            if (ViewModel == null || !m_flages.PropertyPageLoaded)
                return;
            var proVM = ViewModel.GoodsPropertyViewModel;
            if (proVM == null)
                return;

            tbGoodsName.Text = proVM.GoodsName;
            tbExchange.Text = proVM.Exchange;
            tbCurrency.Text = proVM.Classification;
            tbDecDigits.Text = proVM.DecDigits;
            tbMinMove.Text = proVM.MinMove;
            tbPointValue.Text = proVM.PointValue;
            tbBaseShares.Text = proVM.BaseShares;
            lbUnitTypeDesc.Text = proVM.UnitTypeDesc;
            tbIncrementalShares.Text = proVM.IncrementalShares;
            lbUnitTypeDesc2.Text = proVM.UnitTypeDesc;
            tbTradeUnit.Text = proVM.TradeUnit;
            tbUpperLimit.Text = proVM.UpperLimit;
            tbMarginRate.Text = proVM.MarginRate;
            tbLowerLimit.Text = proVM.LowerLimit;
            tbExpiredDate.Text = proVM.ExpiredDate;
            tbRelativeGoods.Text = proVM.RelativeGoods;
            tbRegionDesc.Text = proVM.RegionDesc;
            tbDealTimes.Text = proVM.DealTimes;
            tbLocalDealTimes.Text = proVM.LocalDealTimes;
            // The label and the local trading-times box are shown or hidden together.
            label19.Visible = tbLocalDealTimes.Visible = proVM.LocalDealTimesVisible;
        }
        #endregion

        #region 上下文按键命令
        /// <summary>
        /// These button handlers forward to the matching view model command with a null parameter.
        /// The list buttons' Enabled state comes from the bindings added in UserControl_Load.
        /// </summary>
        private void btAddGoods_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.InsertCommand.Execute(null);
        }

        private void btAddByCustomQuote_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.AddByCustomQuoteCommand.Execute(null);
        }

        private void btAddByTree_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.AddByTreeCommand.Execute(null);
        }

        private void btDeleteGoods_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.DeleteCommand.Execute(null);
        }

        private void btMoveUp_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.MoveUpCommand.Execute(null);
        }

        private void btMoveDown_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.MoveDownCommand.Execute(null);
        }

        private void btImport_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.ImportCommand.Execute(null);
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.ExportCommand.Execute(null);
        }
        private void btDataRangeSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.DataRangeSetToDefaultCommand.Execute(null);
        }
        private void btDataRangeRestore_Click(object sender, EventArgs e)
        {
            ViewModel.DataRangeRestoreCommand.Execute(null);
        }

        private void btTradeSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.TradeSetToDefaultCommand.Execute(null);
        }

        private void btTradeRestore_Click(object sender, EventArgs e)
        {
            ViewModel.TradeRestoreCommand.Execute(null);
        }

        private void btOrderSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.OrderSetToDefaultCommand.Execute(null);
        }

        private void btOrderRestore_Click(object sender, EventArgs e)
        {
            ViewModel.OrderRestoreCommand.Execute(null);
        }

        private void btStyleSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.StyleSetToDefaultCommand.Execute(null);
        }

        private void btStyleRestore_Click(object sender, EventArgs e)
        {
            ViewModel.StyleRestoreCommand.Execute(null);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // The view model closes the window through CloseViewAction, which is CloseForm.
            ViewModel.OKCommand.Execute(null);
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            ViewModel.CancelCommand.Execute(null);
        }

        /// <summary>
        /// Closing the form raises FormClosed, so OwnerForm_FormClosed performs the full teardown.
        /// </summary>
        private void CloseForm()
        {
            FindForm().Close();
        }

        private void pbStartAlgoTemplate_Click(object sender, EventArgs e)
        {
            // The template opens only while the algorithm is enabled, which matches the coloured,
            // not grey, image.
            if (!ckbStartAlgo.Checked)
                return;
            ViewModel.AlgoSettingCommand.Execute(null);
        }
        #endregion
    }
}
