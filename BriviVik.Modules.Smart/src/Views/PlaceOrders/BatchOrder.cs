/*
 * Implements the view for batch position orders across several trade accounts. It has three parts:
 * a left panel of order settings, a grid of target instruments, and a grid of weight categories
 * that can be folded away. Most settings are bound through a BindingSource to BatchOrderViewModel
 * properties. Grid edits, radio choices and button clicks become ViewModel calls or command
 * executions. The ViewModel talks back through the public methods here to set radios, refill the
 * account list, refresh sums and show dialogs. The constructor creates the ViewModel and wires
 * events, and the first OnLoad runs InitOnLoad before any binding is made. Shared flags
 * (IsUpdating, IsToCodeType, isChecking) stop a change made by one side from feeding back into the
 * other.
 */
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using LanroVik;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Interface;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.View;
using DalnoTia.Modules.Trader.View.Setting;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 批量调仓
    /// </summary>
    public partial class BatchOrder : BaseUserControl, IBatchOrderView
    {
        /// <summary>
        /// Holds the same instance that the ViewModel property returns. Assigning this property
        /// directly skips the assignment to the base control's ViewModel that the wrapper setter
        /// performs.
        /// </summary>
        public BatchOrderViewModel viewModel
        {
            get;
            set;
        }

        public BatchOrderViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                // The instance is stored here and also handed to the base control, so code reading
                // either property sees the same object.
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// 是否显示键盘精灵
        /// </summary>
        private bool isShowKeyboardWizard = false;

        /// <summary>
        /// 记录旧权重
        /// </summary>
        private double saveOldWeight = 0;

        /// <summary>
        /// 记录旧杠杆
        /// </summary>
        private double saveOldBaseLever = 0;

        /// <summary>
        /// 记录旧权重
        /// </summary>
        private double saveOldCtWeight = 0;

        /// <summary>
        /// 确认下单窗口
        /// </summary>
        private Form confirmPlaceOrderWin = null;

        /// <summary>
        /// 确认下单窗口
        /// </summary>
        private IConfirmPlaceOrder confirmOrderUc = null;
        /// <summary>
        /// 是否正在处理单选按钮切换
        /// </summary>
        private bool isChecking = false;

        /// <summary>
        /// Every simple DataBindings entry made in SetBinding goes through this source. Its
        /// DataSource is set in the constructor, well before SetBinding runs from OnLoad.
        /// </summary>
        BindingSource bs = new BindingSource();

        public BatchOrder()
        {
            InitializeComponent();
            // The ViewModel receives this view so it can call back into it. It is created before
            // Init wires any event, so every handler that checks for a null ViewModel finds one
            // from the start.
            this.ViewModel = new BatchOrderViewModel(this);
            bs.DataSource = ViewModel;
            // ModuleItemInfo must be set here because ResetFormSize later reads its Width and
            // Height to size the hosting form.
            this.ModuleItemInfo = ModuleItemConstant.BatchOrder;
            this.Init();
            ControlAutoSize();
        }

        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this, false, false, false, true);
            // After the general scaling, the thin toggle button is placed again 12 scaled pixels
            // in from the right edge of the target panel, at a scaled top of 169. For example,
            // with a scale of 1.5 and a panel width of 338, X becomes 338 - 18 = 320 and Y becomes
            // 253.
            buttonRight.Location = new Point((int)(panelTargetCp.Width - 12 * Win32Helper.ScaleX), (int)(169 * Win32Helper.ScaleY));
        }
        /// <summary>
        /// Guards OnLoad so that InitOnLoad, SetBinding and the first resize run only once, even if
        /// the load is raised again. A second SetBinding would try to bind the same control
        /// properties again.
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// Set to true after the first ResetFormSize. A caller that sets it beforehand keeps OnLoad
        /// from resizing the hosting form.
        /// </summary>
        public bool FormSizeChanged { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;
            // InitOnLoad comes first so the lists and properties read by the bindings are ready.
            // ChangedPorSpinEditMask then sees the rule type that InitOnLoad selected.
            this.ViewModel.InitOnLoad();
            SetBinding();
            ChangedPorSpinEditMask();
            if (!FormSizeChanged)
            {
                ResetFormSize();
                FormSizeChanged = true;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the toggle button vertically centred on every resize. For example, a height of
            // 370 and a button height of 40 put its top at 165.
            this.buttonRight.Top = (this.Height - this.buttonRight.Height) / 2;
        }

        void LoadMenuItem()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Both grids get the same helper setup. Each view is then set editable and not
            // read-only here, so the weight and base lever cells accept typed input.
            DevWfHelper.InitGridControl(gdTargetCp, false, "", "", false, true, null, null);
            DevWfHelper.InitGridControl(gdTargetCodeType, false, "", "", false, true, null, null);
            this.gvTargetCp.OptionsBehavior.Editable = true;
            this.gvTargetCp.OptionsBehavior.ReadOnly = false;
            this.gvTargetCodeType.OptionsBehavior.Editable = true;
            this.gvTargetCodeType.OptionsBehavior.ReadOnly = false;

            this.gvTargetCp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.gvTargetCodeType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

            toolTip.SetToolTip(buttonRight, "显示/隐藏分类");

            // The checked account combo shows the ViewModel's SelectedTradeInfo instead of its own
            // item text. Every change to its edit value runs CheckTradeAccountCmd.
            this.comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            this.comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;

            // Events are attached in the constructor, so they are already live when OnLoad fills
            // the grids and bindings.
            this.AttachEvent();
        }

        /// <summary>
        /// 设置绑定
        /// </summary>
        private void SetBinding()
        {
            // The checked combo is filled by hand from TradeAccList. It is not data bound, which
            // is why BindTradeAccounts clears and rebuilds its items on each call.
            this.BindTradeAccounts(ViewModel.TradeAccList);
            // The grids are bound straight to the ViewModel lists rather than through bs. The
            // CustomColumnDisplayText handlers index these same lists by ListSourceRowIndex.
            this.gdTargetCp.DataSource = ViewModel.TargetCpList;
            this.gdTargetCodeType.DataSource = ViewModel.TargetCodeTypeList;

            this.comboBoxSingleTradeAcc.DataBindings.Add(nameof(comboBoxSingleTradeAcc.DataSource), bs, nameof(ViewModel.SingleTradeAccList), false, DataSourceUpdateMode.OnPropertyChanged);

            // Import, batch add, delete and clear all take their Enabled state from
            // IsNoLockCodeType. The lock checkbox itself is bound to IsLockCodeType just below.
            this.btnImport.DataBindings.Add(nameof(Enabled), bs, nameof(ViewModel.IsNoLockCodeType), false, DataSourceUpdateMode.OnPropertyChanged);
            this.btnBatchAdd.DataBindings.Add(nameof(Enabled), bs, nameof(ViewModel.IsNoLockCodeType), false, DataSourceUpdateMode.OnPropertyChanged);
            this.btnDel.DataBindings.Add(nameof(Enabled), bs, nameof(ViewModel.IsNoLockCodeType), false, DataSourceUpdateMode.OnPropertyChanged);
            this.btnClear.DataBindings.Add(nameof(Enabled), bs, nameof(ViewModel.IsNoLockCodeType), false, DataSourceUpdateMode.OnPropertyChanged);
            this.chkIsLockCodeType.DataBindings.Add(nameof(chkIsLockCodeType.Checked), bs, nameof(ViewModel.IsLockCodeType), false, DataSourceUpdateMode.OnPropertyChanged);

            // One numeric box holds the rule value for whichever rule type is selected. labelG
            // shows the unit text from Unit, and ChangedPorSpinEditMask sets the box's decimal
            // places.
            this.npdPriceLever.DataBindings.Add(nameof(npdPriceLever.Value), bs, nameof(ViewModel.SelectedPlaceOrderRuleValue), false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelG.DataBindings.Add(nameof(labelG.Text), bs, nameof(ViewModel.Unit), false, DataSourceUpdateMode.OnPropertyChanged);

            this.numericUpDownPY.DataBindings.Add(nameof(this.numericUpDownPY.Value), bs, nameof(ViewModel.PriceOffset), false, DataSourceUpdateMode.OnPropertyChanged);
            // The item list is bound before SelectedValue, so the price types exist when the
            // selected value is applied. Values match each item's Return member and show its
            // Display member, as set in the designer.
            this.comboBoxPriceType.DataBindings.Add(nameof(comboBoxPriceType.DataSource), bs, nameof(ViewModel.StockPriceTypes), false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBoxPriceType.DataBindings.Add(nameof(comboBoxPriceType.SelectedValue), bs, nameof(ViewModel.OpenPlaceOrderPriceType), false, DataSourceUpdateMode.OnPropertyChanged);

            // chkBeishu writes UsePlaceOrderRuleSetting through this binding. Its Click handler
            // also opens the account settings popup when it is checked.
            this.chkBeishu.DataBindings.Add(nameof(this.chkBeishu.Checked), bs, nameof(ViewModel.UsePlaceOrderRuleSetting), false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBoxOrderDlg.DataBindings.Add(nameof(this.checkBoxOrderDlg.Checked), bs, nameof(ViewModel.IsShowOrderDialog), false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBoxTradeRule.DataBindings.Add(nameof(this.checkBoxTradeRule.Checked), bs, nameof(ViewModel.EnableTradeRule), false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBoxTemplate.DataBindings.Add(nameof(this.checkBoxTemplate.Checked), bs, nameof(ViewModel.EnableTemplate), false, DataSourceUpdateMode.OnPropertyChanged);
            // btnMBSZ is enabled by the same EnableTemplate flag that checkBoxTemplate edits, so
            // ticking the box enables the button.
            this.btnMBSZ.DataBindings.Add(nameof(this.btnMBSZ.Enabled), bs, nameof(ViewModel.EnableTemplate), false, DataSourceUpdateMode.OnPropertyChanged);
            // When IsSmartFutr is true the button is hidden, whatever its bound Enabled state.
            if (ImageConsts.BrokerInfo.IsSmartFutr())
            {
                this.btnMBSZ.Visible = false;
            }
        }

        /// <summary>
        /// 监听事件
        /// </summary>
        private void AttachEvent()
        {
            // Each grid gets display text, focus tracking, value change and key handlers. The
            // category grid reuses the target grid's KeyDown handler.
            this.gvTargetCp.CustomColumnDisplayText += GvTargetCp_CustomColumnDisplayText;
            this.gvTargetCp.FocusedColumnChanged += GvTargetCp_FocusedColumnChanged;
            this.gvTargetCp.FocusedRowChanged += GvTargetCp_FocusedRowChanged;
            this.gvTargetCp.CellValueChanging += GvTargetCp_CellValueChanging;
            this.gvTargetCp.KeyDown += GvTargetCp_KeyDown;
            this.gvTargetCp.GotFocus += GvTargetCp_GotFocus;

            this.gvTargetCodeType.CustomColumnDisplayText += GvTargetCodeType_CustomColumnDisplayText;
            this.gvTargetCodeType.FocusedColumnChanged += GvTargetCodeType_FocusedColumnChanged;
            this.gvTargetCodeType.FocusedRowChanged += GvTargetCodeType_FocusedRowChanged;
            this.gvTargetCodeType.CellValueChanging += GvTargetCodeType_CellValueChanging;
            this.gvTargetCodeType.KeyDown += GvTargetCp_KeyDown;
            this.gvTargetCodeType.GotFocus += GvTargetCodeType_GotFocus;

            this.chkIsLockCodeType.CheckedChanged += ChkIsLockCodeType_CheckedChanged;

            // The two rule type radios share one handler and the six order type radios share
            // another. Each handler ignores the event raised by the radio that is losing its
            // check.
            this.rdbtnMarketValue.CheckedChanged += PlaceOrderRuleType_CheckedChanged;
            this.rdBtnLevel.CheckedChanged += PlaceOrderRuleType_CheckedChanged;

            this.rdBtnAutoOpenCover.CheckedChanged += BatchOrderType_CheckedChanged;
            this.rdBtnOpen.CheckedChanged += BatchOrderType_CheckedChanged;
            this.rdBtnCover.CheckedChanged += BatchOrderType_CheckedChanged;
            this.rdBtnCoverToday.CheckedChanged += BatchOrderType_CheckedChanged;
            this.rdBtnAdjustByCodeID.CheckedChanged += BatchOrderType_CheckedChanged;
            this.rdBtnAdjustByAccount.CheckedChanged += BatchOrderType_CheckedChanged;

            // Click is used rather than CheckedChanged because Click is not raised when the
            // binding sets Checked, so only a user action opens the settings.
            this.chkBeishu.Click += BtnBeishu_Click;
            this.btnSetting.Click += BtnSetting_Click;
            this.btnMBSZ.Click += BtnMBSZ_Click;
            this.btnImport.Click += BtnImport_Click;
            this.btnExport.Click += BtnExport_Click;
            this.btnBatchAdd.Click += BtnBatchAdd_Click;
            this.btnDel.Click += BtnDel_Click;
            this.btnClear.Click += BtnClear_Click;

            this.miAutoWeightCJE.Click += MiAutoWeightCJE_Click;
            this.miAutoWeightCCE.Click += MiAutoWeightCCE_Click;
            this.miAutoWeightCJECCE.Click += MiAutoWeightCJECCE_Click;
            this.buttonRight.Click += ButtonRight_Click;
            this.buttonPD.Click += ButtonPD_Click;
            // SelectionChangeCommitted fires only for a pick the user makes. When
            // SelectTradeAccount sets SelectedItem from code, the command below is not run again.
            this.comboBoxSingleTradeAcc.SelectionChangeCommitted += ComboBoxTradeAccList_SelectionChangeCommitted;
        }

        /// <summary>
        /// 权重分类的显示文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTargetCodeType_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // A negative ListSourceRowIndex, or an index past the end of the list, leaves the
            // grid's default text in place.
            if (this.ViewModel == null || this.ViewModel.TargetCodeTypeList == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= this.ViewModel.TargetCodeTypeList.Count)
            {
                return;
            }
            var tcte = this.ViewModel.TargetCodeTypeList[e.ListSourceRowIndex];
            if (tcte == null)
            {
                return;
            }
            // Columns not named here, such as the category column, keep their default text. For
            // example, a Weight of 1.5 shows as 1.50, a NormalizedWeight of 0.125 as 12.50 in the
            // current culture's percent style, and a MarketValue of 12345.6 as 12346.
            switch (e.Column.FieldName)
            {
                case "Weight":
                    {
                        e.DisplayText = string.Format("{0:F2}", tcte.Weight);
                        break;
                    }
                case "NormalizedWeight":
                    {
                        e.DisplayText = string.Format("{0:P2}", tcte.NormalizedWeight);
                        break;
                    }
                case "BaseLever":
                    {
                        e.DisplayText = string.Format("{0:F2}", tcte.BaseLever);
                        break;
                    }
                case "Lever":
                    {
                        e.DisplayText = string.Format("{0:F2}", tcte.Lever);
                        break;
                    }
                case "MarketValue":
                    {
                        e.DisplayText = string.Format("{0:F0}", tcte.MarketValue);
                        break;
                    }
            }
        }

        /// <summary>
        /// 聚焦的权重分类权重字段变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTargetCodeType_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            this.SetTCTOldValue();
        }

        /// <summary>
        /// 聚焦的权重分类行变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTargetCodeType_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.SetTCTOldValue();
        }

        /// <summary>
        /// 设置权重分类旧值记录值
        /// </summary>
        private void SetTCTOldValue()
        {
            // Runs whenever the focused row or column of the category grid changes. It records the
            // row's weight before any edit, so the edit handler can pass the previous value to the
            // ViewModel.
            if (this.gvTargetCodeType.FocusedColumn == null)
            {
                return;
            }
            var editTcte = this.gvTargetCodeType.GetRow(this.gvTargetCodeType.FocusedRowHandle) as TargetCodeTypeEntity;
            if (editTcte == null)
            {
                return;
            }
            // The value is saved only when the focus lands on the weight column. Other columns
            // leave saveOldCtWeight as it was.
            if (this.gvTargetCodeType.FocusedColumn == this.gridColCtWeight)
            {
                saveOldCtWeight = editTcte.Weight;
            }
            // On the weight column, the keyboard lookup is switched off so typed digits go into
            // the cell, and the ViewModel is made writable. On any other column, the lookup is
            // switched back on and IsReadOnly is set, which makes both CellValueChanging handlers
            // return at once.
            if (this.gvTargetCodeType.FocusedColumn == this.gridColCtWeight)
            {
                this.SetStatus(false, false);
            }
            else
            {
                this.SetStatus(true, true);
            }
        }

        /// <summary>
        /// 权重分类值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTargetCodeType_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // IsToCodeType records which grid owns the update in progress: null means none, true
            // means the category grid, false means the target grid. This handler quits when the
            // ViewModel is read-only, is already updating, or the target grid owns the update. A
            // change raised while the other grid's update is running is therefore ignored.
            if (this.ViewModel == null || this.ViewModel.IsReadOnly || this.ViewModel.IsUpdating || (this.ViewModel.IsToCodeType.HasValue && this.ViewModel.IsToCodeType == false))
            {
                return;
            }
            // Claims the update for the category grid.
            if (!this.ViewModel.IsToCodeType.HasValue)
            {
                this.ViewModel.IsToCodeType = true;
            }
            if (this.gvTargetCodeType.FocusedColumn == null)
            {
                return;
            }
            TargetCodeTypeEntity editTcte = null;
            if (this.gvTargetCodeType.RowCount > 0)
            {
                editTcte = this.gvTargetCodeType.GetRow(e.RowHandle) as TargetCodeTypeEntity;
            }
            if (editTcte == null)
            {
                return;
            }
            double oldValue = 0;
            double value = 0;
            // e.Value is the editor's pending value, read before the grid commits it to the row. A
            // null value converts to 0.
            value = Convert.ToDouble(e.Value);
            // IsUpdating stays true for the whole ViewModel call, so any cell change that call
            // causes is dropped by both handlers.
            this.ViewModel.IsUpdating = true;
            if (this.gvTargetCodeType.FocusedColumn == this.gridColCtWeight)
            {
                // The row gets the new weight first, and the ViewModel then receives the earlier
                // one. For example, it receives old 2 with the row now at 3. saveOldCtWeight moves
                // to 3, so the next spin step is compared with 3.
                editTcte.Weight = value;
                oldValue = saveOldCtWeight;
                saveOldCtWeight = editTcte.Weight;
                this.ViewModel.UpdateTargetCodeTypeWeight(editTcte, oldValue);
            }
            // Both flags are cleared so the next user edit in either grid is accepted.
            this.ViewModel.IsUpdating = false;
            this.ViewModel.IsToCodeType = null;
        }

        /// <summary>
        /// 权重改变后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTargetCp_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Mirrors the category grid guard. Edits are ignored when the category grid owns the
            // update, the ViewModel is read-only, or an update is already running.
            if (this.ViewModel == null || (this.ViewModel.IsToCodeType.HasValue && this.ViewModel.IsToCodeType == true) || this.ViewModel.IsReadOnly || this.ViewModel.IsUpdating)
            {
                return;
            }
            if (!this.ViewModel.IsToCodeType.HasValue)
            {
                // Claims the update for the target grid.
                this.ViewModel.IsToCodeType = false;
            }
            if (this.gvTargetCp.FocusedColumn == null)
            {
                return;
            }
            TargetCpEntity editTce = null;
            if (this.gvTargetCp.RowCount > 0)
            {
                editTce = this.gvTargetCp.GetRow(e.RowHandle) as TargetCpEntity;
            }
            if (editTce == null)
            {
                return;
            }
            double oldValue = 0;
            double value = 0;
            value = Convert.ToDouble(e.Value);
            this.ViewModel.IsUpdating = true;
            // The edited row is stored as CurrUpdateTargetCpe and passed to the ViewModel with its
            // previous weight. CloseEditor ends the in-place edit only after the ViewModel has
            // run. saveOldWeight is read from the row afterwards, so it holds whatever weight the
            // row has once the ViewModel is done.
            if (this.gvTargetCp.FocusedColumn == this.gridColWeight)
            {
                editTce.Weight = value;
                this.ViewModel.CurrUpdateTargetCpe = editTce;
                oldValue = saveOldWeight;
                this.ViewModel.ChangeTargetCpWeight(editTce, oldValue);
                this.gvTargetCp.CloseEditor();
                saveOldWeight = editTce.Weight;
            }
            else if (this.gvTargetCp.FocusedColumn == this.gridColBaseLever)
            {
                editTce.BaseLever = value;
                this.ViewModel.CurrUpdateTargetCpe = editTce;
                oldValue = saveOldBaseLever;
                this.ViewModel.ChangeTargetCpBaseLever(editTce, oldValue);
                this.gvTargetCp.CloseEditor();
                saveOldBaseLever = editTce.BaseLever;
            }
            this.ViewModel.IsUpdating = false;
            this.ViewModel.IsToCodeType = null;
        }
        private void GvTargetCp_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.SetCpOldValue();
        }
        private void GvTargetCp_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            this.SetCpOldValue();
        }

        /// <summary>
        /// 目标品种的聚焦行或者聚焦列变化
        /// </summary>
        private void SetCpOldValue()
        {
            // Records the focused target row's weight or base lever before editing, depending on
            // which of those two columns has focus.
            if (this.gvTargetCp.FocusedColumn == null)
            {
                return;
            }
            var editTce = this.gvTargetCp.GetRow(this.gvTargetCp.FocusedRowHandle) as TargetCpEntity;
            if (editTce == null)
            {
                return;
            }
            if (this.gvTargetCp.FocusedColumn == this.gridColWeight)
            {
                saveOldWeight = editTce.Weight;
            }
            else if (this.gvTargetCp.FocusedColumn == this.gridColBaseLever)
            {
                saveOldBaseLever = editTce.BaseLever;
            }
            // The two editable columns switch the keyboard lookup off and make the ViewModel
            // writable. Every other column turns the lookup on and sets IsReadOnly, which blocks
            // the edit handlers.
            if (this.gvTargetCp.FocusedColumn == this.gridColWeight || this.gvTargetCp.FocusedColumn == this.gridColBaseLever)
            {
                this.SetStatus(false, false);
            }
            else
            {
                this.SetStatus(true, true);
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Offers to export the target list before the hosting form closes.
            this.ShowSaveDlg();
        }

        /// <summary>
        /// 下单类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchOrderType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rbtn = sender as RadioButton;
            // The radio that is losing its check also raises CheckedChanged. Only the newly
            // checked one acts here.
            if (rbtn == null || rbtn.Checked == false || this.ViewModel == null)
            {
                return;
            }
            // isChecking stays true while the ViewModel property is set. If the ViewModel calls
            // SetSelectedBatchOrderType during that set, the radios are not set a second time.
            isChecking = true;
            if (rbtn.Equals(this.rdBtnAutoOpenCover))
            {
                this.ViewModel.SelectedBatchOrderType = BatchOrderType.AutoOpenCover;
            }
            else if (rbtn.Equals(this.rdBtnOpen))
            {
                this.ViewModel.SelectedBatchOrderType = BatchOrderType.Open;
            }
            else if (rbtn.Equals(this.rdBtnCover))
            {
                this.ViewModel.SelectedBatchOrderType = BatchOrderType.Cover;
            }
            else if (rbtn.Equals(this.rdBtnCoverToday))
            {
                this.ViewModel.SelectedBatchOrderType = BatchOrderType.CoverToday;
            }
            else if (rbtn.Equals(this.rdBtnAdjustByCodeID))
            {
                this.ViewModel.SelectedBatchOrderType = BatchOrderType.AdjustByCodeID;
            }
            else if (rbtn.Equals(this.rdBtnAdjustByAccount))
            {
                this.ViewModel.SelectedBatchOrderType = BatchOrderType.AdjustByAccount;
            }
            isChecking = false;
        }

        /// <summary>
        /// 锁定权重分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkIsLockCodeType_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // Locking makes the category weight column read-only. The list-editing buttons follow
            // the lock separately through their IsNoLockCodeType bindings.
            this.gridColCtWeight.OptionsColumn.ReadOnly = this.chkIsLockCodeType.Checked;
        }

        /// <summary>
        /// 仓位参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlaceOrderRuleType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rbtn = sender as RadioButton;
            if (rbtn == null || rbtn.Checked == false || this.ViewModel == null)
            {
                return;
            }

            isChecking = true;
            if (rbtn.Equals(this.rdbtnMarketValue))
            {
                // The market value radio maps to UserDefVolume and the lever radio to
                // FixedCapitalRatio. ChangedPorSpinEditMask uses the same pairing to give the
                // value box 0 or 3 decimal places.
                this.ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
            }
            else if (rbtn.Equals(this.rdBtnLevel))
            {
                this.ViewModel.SelectedPlaceOrderRuleType = ETraderVolumeRule.FixedCapitalRatio;
            }
            isChecking = false;
        }

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (this.ViewModel != null)
            {
                // Replaces the combo's default text with the summary string built by the
                // ViewModel. Without a ViewModel, the default text stays.
                e.DisplayText = this.ViewModel.SelectedTradeInfo;
            }
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.ViewModel.CheckTradeAccountCmd.Execute(null);
        }

        private void GvTargetCp_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData equal to Delete means Delete with no modifier. It removes every selected
            // target row and marks the key as handled. Other keys held with Ctrl go to the grid
            // unchanged.
            if (e.KeyData == Keys.Delete)
            {
                this.DelTargetCp();
                e.Handled = true;
            }
            else if (e.Modifiers == Keys.Control)
            {
                return;
            }
            else if (isShowKeyboardWizard)
            {
                // While the lookup flag is on, any other key opens the goods search. Its return
                // value decides whether the grid still sees the key, and a chosen item comes back
                // through InsertGoodsService_Inserted.
                e.Handled = BriviVik.Modules.Common.ClientHelper.ShowInsertGoodsTactic(e, ESearchType.Category, this.InsertGoodsService_Inserted, false, false, false);
            }
        }

        private void GvTargetCp_GotFocus(object sender, EventArgs e)
        {
            // Focusing either grid turns the lookup on. SetTCTOldValue and SetCpOldValue turn it
            // off again when an editable column gets focus.
            isShowKeyboardWizard = true;
        }

        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // Only the first inserted item is added, even when the search returns several.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1)
            {
                NativeCodeID codeID = e.InsertGoodsItems.FirstOrDefault().CodeID.nCodeID.GetCodeID();
                this.ViewModel.InsertGoods(codeID);
            }
        }

        private void GvTargetCp_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (this.ViewModel == null || this.ViewModel.TargetCpList == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= this.ViewModel.TargetCpList.Count)
            {
                return;
            }
            TargetCpEntity tce = this.ViewModel.TargetCpList[e.ListSourceRowIndex];
            if (tce == null)
            {
                return;
            }
            switch (e.Column.FieldName)
            {
                case "Weight":
                    {
                        e.DisplayText = string.Format("{0:F2}", tce.Weight);
                        break;
                    }
                case "NormalizedWeight":
                    {
                        e.DisplayText = string.Format("{0:P2}", tce.NormalizedWeight);
                        break;
                    }
                case "BaseLever":
                    {
                        e.DisplayText = string.Format("{0:F2}", tce.BaseLever);
                        break;
                    }
                case "Lever":
                    {
                        e.DisplayText = string.Format("{0:F2}", tce.Lever);
                        break;
                    }
                case "MarketValue":
                    {
                        e.DisplayText = string.Format("{0:F0}", tce.MarketValue);
                        break;
                    }
                case "Direct":
                    {
                        // The direction value is turned into text by CommonHelper rather than by a
                        // number format.
                        e.DisplayText = CommonHelper.GetWeightDirectStr(tce.Direct, false);
                        break;
                    }
            }
        }

        private void GvTargetCodeType_GotFocus(object sender, EventArgs e)
        {
            isShowKeyboardWizard = true;
        }

        private void BtnBeishu_Click(object sender, EventArgs e)
        {
            // Click is raised after the box has toggled, so Checked already holds the new state.
            // The settings popup opens only when the box has just been ticked. Unticking only
            // clears UsePlaceOrderRuleSetting through the binding.
            if (!this.chkBeishu.Checked)
            {
                return;
            }
            this.ViewModel?.ShowAccountTradeSettingsCmd.Execute(null);
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            // Parameters is reset to null on the shared ModuleItemConstant entry before the
            // settings page is opened with it.
            ModuleItemConstant.MutiAccTradeSettings.Parameters = null;
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        /// <summary>
        /// 模板设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMBSZ_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.ViewModel.TemplateSettingCommand.Execute(null);
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            this.ImportExportData(ExportType.Import);
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExport_Click(object sender, EventArgs e)
        {
            this.ImportExportData(ExportType.Export);
        }

        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBatchAdd_Click(object sender, EventArgs e)
        {
            // Shows the contract tree as a modal dialog owned by this control's form.
            var contractTree = new ContractTree(false);

            FormOptions formOptions
                   = new FormOptions("商品选择")
                   {
                       ShowMaximizeBox = false,
                       ShowMinimizeBox = false,
                       PressEscKeyToClose = false,
                       FormSize = new Size(480, 500),
                       ShowDialog = true,
                       Owner = BriviVik.Modules.Common.ClientHelper.GetOwnerForm(this)
                   };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(contractTree, formOptions) == DialogResult.OK)
            {
                // Cancel, an empty selection or a missing ViewModel add nothing.
                if (contractTree.CheckedCodeIDList == null || contractTree.CheckedCodeIDList.Count <= 0 || this.ViewModel == null)
                {
                    return;
                }
                // Each checked code becomes a BoCP, and the whole batch is passed to
                // AddDefineWeight in one call.
                List<BoCP> boCPs = new List<BoCP>();
                foreach (var item in contractTree.CheckedCodeIDList)
                {
                    boCPs.Add(new BoCP() { BoCodeID = item });
                }
                this.ViewModel.AddDefineWeight(boCPs);
            }
        }

        /// <summary>
        /// 目标删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDel_Click(object sender, EventArgs e)
        {
            this.DelTargetCp();
        }

        private void BtnClear_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null || this.ViewModel.TradeAccList == null)
            {
                return;
            }
            // Collects every code in TargetCpList and removes them through the same no-message
            // path that the Delete key uses.
            var codeIdList = this.ViewModel.TargetCpList.Select(it => it.CodeID).ToList();
            this.ViewModel.DelCpWithoutMsg(codeIdList);
        }

        /// <summary>
        /// 自动调整权重
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MiAutoWeightCJE_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.ViewModel.AutoWeightCJECmd.Execute(null);
        }

        private void MiAutoWeightCCE_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.ViewModel.AutoWeightCCECmd.Execute(null);
        }

        private void ButtonRight_Click(object sender, EventArgs e)
        {
            ShowCodeType();
        }

        /// <summary>
        /// 展开/折叠权重分类Panel
        /// </summary>
        private void ShowCodeType()
        {
            // The arrow on buttonRight follows the panel state: "<" when the panel is shown and
            // ">" when hidden. IsCodeTypeShowing reads the text back, so the two must always
            // change together.
            panelCodeType.Visible = !panelCodeType.Visible;
            buttonRight.Text = panelCodeType.Visible ? "<" : ">";
            // The hosting form is resized so it grows or shrinks by the panel's width.
            ResetFormSize();
        }

        public void CheckResetCodeTypeVisible(bool bShow, Size mini, Size size)
        {
            // Does nothing when the panel already has the requested state. Otherwise it applies
            // the given minimum size and size directly, instead of going through ResetFormSize.
            if (this.panelCodeType.Visible == bShow)
            {
                return;
            }
            this.panelCodeType.Visible = bShow;
            this.buttonRight.Text = bShow ? "<" : ">";
            this.MinimumSize = mini;
            this.Size = size;
        }

        public bool IsCodeTypeShowing
        {
            get
            {
                return this.buttonRight.Text == "<";
            }
        }

        public void ResetFormSize()
        {
            var form = this.Form;
            // A null Form means the control is not hosted yet, and an MDI child keeps the size its
            // parent gives it.
            if (form == null || form.IsMdiChild)
            {
                return;
            }
            // When categories are shown, the width is the full ModuleItemInfo width; when hidden,
            // the panel width is subtracted. The minimum always excludes the panel. For example,
            // with a width of 1030 and a panel width of 370, the shown width is 1030, the hidden
            // width is 660 and the minimum is 660. Both sizes are DPI scaled before use.
            float dpwWidth = this.panelCodeType.Visible ? (float)ModuleItemInfo.Width : (float)this.ModuleItemInfo.Width - this.panelCodeType.Width;
            int height = this.ModuleItemInfo.Height;
            Size mitiSize = Win32Helper.DpiSize(this.ModuleItemInfo.Width - this.panelCodeType.Width, this.ModuleItemInfo.Height);
            Size dpiSize = Win32Helper.DpiSize(dpwWidth, height);
            if (form != null)
            {
                form.ResetFormSize(dpiSize, mitiSize, false);
            }
        }

        private void MiAutoWeightCJECCE_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            this.ViewModel.AutoWeightCJECCECmd.Execute(null);
        }

        private void ButtonPD_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            // All order building and sending happens in BatchPlaceOrderCmd. A confirmation window,
            // if the ViewModel needs one, is shown through ShowConfirmPlaceOrder.
            this.ViewModel.BatchPlaceOrderCmd.Execute(null);
        }

        /// <summary>
        /// 选择交易账户调用刷新函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxTradeAccList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Items are TradeAccountEntity objects because the combo is bound to
            // SingleTradeAccList. The command runs only when the pick differs from
            // SelectSingleTradeAcc.
            TradeAccountEntity selectedTradeAccount = this.comboBoxSingleTradeAcc.SelectedItem as TradeAccountEntity;
            if (selectedTradeAccount == null)
            {
                return;
            }
            if (this.ViewModel.SelectSingleTradeAcc != selectedTradeAccount)
            {
                this.ViewModel.SelecteTradeAccCmd.Execute(selectedTradeAccount);
            }
        }

        /// <summary>
        /// 导入或导出数据
        /// </summary>
        /// <param name="exportType"></param>
        public void ImportExportData(ExportType exportType)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // The dialog filters on csv files, and the same exportType chooses the dialog mode and
            // the ViewModel method. A null or empty file name leaves everything unchanged.
            var strFileName = ClientHelper.GetFileDialogFileName("目标品种设置", "csv", "*.csv|*.csv|所有(*.*)|*.*", exportType, "", false);
            if (!string.IsNullOrEmpty(strFileName))
            {
                switch (exportType)
                {
                    case ExportType.Import:
                        this.ViewModel.ImportCsv(strFileName);
                        break;
                    case ExportType.Export:
                        this.ViewModel.ExportCsv(strFileName);
                        break;
                }
            }
        }

        /// <summary>
        /// 删除目标品种
        /// </summary>
        private void DelTargetCp()
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // With nothing selected, an empty list is still passed to DelCpWithoutMsg.
            List<NativeCodeID> codeIdList = new List<NativeCodeID>();
            var list = this.GetSelectedTargetCps();
            if (list != null)
            {
                foreach (var item in list)
                {
                    codeIdList.Add(item.CodeID);
                }
            }
            this.ViewModel.DelCpWithoutMsg(codeIdList);
        }

        /// <summary>
        /// 获取选中的品种列表
        /// </summary>
        /// <returns></returns>
        public IList<TargetCpEntity> GetSelectedTargetCps()
        {
            var selectedTargetList = new List<TargetCpEntity>();

            // GetSelectedRows returns row handles. Any handle whose row is not a TargetCpEntity,
            // such as a group row, is skipped.
            foreach (int selectedRow in this.gvTargetCp.GetSelectedRows())
            {
                var tce = this.gvTargetCp.GetRow(selectedRow) as TargetCpEntity;
                if (tce != null)
                {
                    selectedTargetList.Add(tce);
                }
            }
            return selectedTargetList;
        }

        /// <summary>
        /// 重新加载品种数据
        /// </summary>
        /// <param name="codeIDList"></param>
        public void ReloadData(List<NativeCodeID> codeIDList)
        {
            if (this.ViewModel == null || codeIDList == null)
            {
                return;
            }
            // Duplicates are removed using NativeCodeID equality before loading, so [A, B, A]
            // loads [A, B].
            var distinctCodeIds = codeIDList.Distinct().ToList();
            this.ViewModel.LoadTargetCpList(distinctCodeIds);
        }



        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="isShowKeyboard">是否能显示精灵键盘</param>
        /// <param name="isReadOnly">是否只读</param>
        private void SetStatus(bool isShowKeyboard, bool isReadOnly)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // The lookup flag and the ViewModel's read-only flag are always set together. The only
            // callers pass (false, false) or (true, true).
            this.isShowKeyboardWizard = isShowKeyboard;
            this.ViewModel.IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// 资源清理
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
        }

        /// <summary>
        /// 下单倍数账户，每次重新赋值前清空组合框，避免绑定的数据串号
        /// </summary>
        /// <param name="tradeAccList"></param>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            // Does nothing once the ViewModel has been cleaned up or when the list is null, and
            // the current items stay in place.
            if (this.ViewModel == null || this.ViewModel.IsCleaned)
            {
                return;
            }
            if (tradeAccList == null)
            {
                return;
            }
            // Items are cleared and rebuilt between BeginUpdate and EndUpdate, so the combo is
            // refreshed once after the loop. Each entity is the item's value and its TradeId is
            // the caption. An item is checked only when IsChecked and IsEnabled are both true, and
            // a disabled account is listed but cannot be toggled.
            this.comboBoxTradeAccList.Properties.Items.BeginUpdate();
            this.comboBoxTradeAccList.Properties.Items.Clear();
            foreach (var tradeAccount in tradeAccList)
            {
                this.comboBoxTradeAccList.Properties.Items.Add(tradeAccount, tradeAccount.TradeId, tradeAccount.IsChecked && tradeAccount.IsEnabled ? CheckState.Checked : CheckState.Unchecked, tradeAccount.IsEnabled);
            }
            this.comboBoxTradeAccList.Properties.Items.EndUpdate();
        }

        /// <summary>
        /// 更新显示的值
        /// </summary>
        public void UpdateDisplayText()
        {
            // Repaints the combo so its text, supplied by ComboBoxTradeAccList_CustomDisplayText,
            // shows the current SelectedTradeInfo.
            this.comboBoxTradeAccList.Refresh();
        }

        /// <summary>
        /// 按仓位参数类型设置输入框的小数位数
        /// </summary>
        public void ChangedPorSpinEditMask()
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // Any other rule type leaves the decimal places as they were.
            switch (this.ViewModel.SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                    this.npdPriceLever.DecimalPlaces = 0;
                    break;
                case ETraderVolumeRule.FixedCapitalRatio:
                    this.npdPriceLever.DecimalPlaces = 3;
                    break;
            }
        }

        /// <summary>
        /// 更新目标品种的合计
        /// </summary>
        public void UpdateTargetCpSummary()
        {
            // Recomputes the footer sums of weight, levers and market value. It is skipped while
            // the grid has no data source.
            if (this.gvTargetCp.DataSource == null)
            {
                return;
            }
            this.gvTargetCp.UpdateTotalSummary();
        }
        /// <summary>
        /// 更新权重分类的合计
        /// </summary>
        public void UpdateTargetCodeTypeSummary()
        {
            if (this.gvTargetCodeType.DataSource == null)
            {
                return;
            }
            this.gvTargetCodeType.UpdateTotalSummary();
        }

        /// <summary>
        /// 聚焦当前View
        /// </summary>
        public void FocuseToView()
        {
            var form = this.Form;
            if (form != null)
            {
                // Brings the hosting form to the front. Without a hosting form nothing happens.
                form.Activate();
            }
        }

        /// <summary>
        /// 设置报单类型
        /// </summary>
        /// <param name="batchOrderType">报单类型</param>
        public void SetSelectedBatchOrderType(BatchOrderType batchOrderType)
        {
            // Returns while a radio handler is pushing its own choice into the ViewModel, so that
            // echo cannot reset the radios.
            if (isChecking)
            {
                return;
            }
            // All six radios share panel4, so checking one unchecks the rest. It also raises
            // BatchOrderType_CheckedChanged, which writes the same type back to the ViewModel.
            switch (batchOrderType)
            {
                case BatchOrderType.AdjustByCodeID:
                    this.rdBtnAdjustByCodeID.Checked = true;
                    break;
                case BatchOrderType.AdjustByAccount:
                    this.rdBtnAdjustByAccount.Checked = true;
                    break;
                case BatchOrderType.AutoOpenCover:
                    this.rdBtnAutoOpenCover.Checked = true;
                    break;
                case BatchOrderType.Open:
                    this.rdBtnOpen.Checked = true;
                    break;
                case BatchOrderType.Cover:
                    this.rdBtnCover.Checked = true;
                    break;
                case BatchOrderType.CoverToday:
                    this.rdBtnCoverToday.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 设置规则类型
        /// </summary>
        /// <param name="placeOrderRuleType">设置规则类型</param>
        public void SetPlaceOrderRuleType(ETraderVolumeRule placeOrderRuleType)
        {
            if (isChecking)
            {
                return;
            }
            // Both radios are set explicitly, so the unselected one is cleared. Rule types other
            // than these two change nothing.
            switch (placeOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                    this.rdbtnMarketValue.Checked = true;
                    this.rdBtnLevel.Checked = false;
                    break;
                case ETraderVolumeRule.FixedCapitalRatio:
                    this.rdbtnMarketValue.Checked = false;
                    this.rdBtnLevel.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 更新交易账户的数据
        /// </summary>
        /// <param name="tradeAccountEntity">交易账户</param>
        /// <param name="isRomove">是否删除</param>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            // BeginInvoke needs a created handle, so nothing is queued before the control has a
            // handle or after it is disposed.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            // The work is queued to the UI thread without waiting. The ViewModel is checked again
            // when the queued call runs, because it may have been cleaned up in the meantime.
            BeginInvoke(new Action(() =>
            {
                if (this.ViewModel == null || this.ViewModel.IsCleaned)
                {
                    return;
                }
                this.ViewModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            }));
        }

        /// <summary>
        /// 关闭确认下单窗口
        /// </summary>
        public void HideConfirmPlaceOrder()
        {
            if (confirmPlaceOrderWin != null)
            {
                // Setting DialogResult on a modal form closes it, and the ShowDialog call in
                // ShowConfirmPlaceOrder then returns OK.
                confirmPlaceOrderWin.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// 显示账户多选界面
        /// </summary>
        public void ShowAccountUserDefMultiple()
        {
            // The popup and its content are created on the first call and reused afterwards.
            // ResetSize runs again on every show.
            if (accountUserDefMultiple == null)
            {
                accountUserDefMultiple = new AccountUserDefMultiple(EShowTradeAccountMode.Future)
                {
                    BorderStyle = BorderStyle.FixedSingle,
                };

                accountUserDefMultiple.ResetSize();
                popupAccMultiple = new Popup(accountUserDefMultiple);
                popupAccMultiple.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
            }

            accountUserDefMultiple.ResetSize();

            // Opens above and to the right of chkBeishu, 2 pixels higher, then moves focus into
            // the account list.
            popupAccMultiple.Show(this.chkBeishu, new Rectangle(0, -2, 0, 0));
            accountUserDefMultiple.SetFocus();
        }

        Popup popupAccMultiple;
        AccountUserDefMultiple accountUserDefMultiple;

        /// <summary>
        /// 显示确认下单窗口
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="placeOrderPane"></param>
        /// <returns>窗口dialog返回值</returns>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // The service returns the window and, through the out parameter, the inner control
            // that UpdateTotalSummary uses.
            this.confirmPlaceOrderWin = service.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out this.confirmOrderUc);
            // Clearing the field on close makes HideConfirmPlaceOrder do nothing once the window
            // is gone.
            confirmPlaceOrderWin.Closed += (o, e) =>
            {
                confirmPlaceOrderWin = null;
            };
            // Blocks until the window closes. It returns true only for OK; the nullable result is
            // never null here.
            return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// 更新下单确认界面的合计
        /// </summary>
        public void UpdateTotalSummary()
        {
            if (this.confirmOrderUc != null)
            {
                this.confirmOrderUc.UpdateDgTotalSummary();
            }
        }

        /// <summary>
        /// 选择交易账户
        /// </summary>
        /// <param name="tradeAccount">交易账户</param>
        public void SelectTradeAccount(TradeAccountEntity tradeAccount)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            // From another thread, the call is run synchronously on the UI thread through Invoke,
            // and the recursive call does the rest there.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    this.SelectTradeAccount(tradeAccount);
                }));
                return;
            }
            // Setting SelectedItem from code does not raise SelectionChangeCommitted, so
            // SelecteTradeAccCmd is not run again.
            if (this.comboBoxSingleTradeAcc.SelectedItem != tradeAccount)
            {
                this.comboBoxSingleTradeAcc.SelectedItem = tradeAccount;
            }
        }

        /// <summary>
        /// 更新下单倍数账户显示文本
        /// </summary>
        public void RefreshDiaplayText()
        {
            this.comboBoxTradeAccList.Refresh();
        }

        /// <summary>
        /// 获取所有选中的交易账户
        /// </summary>
        /// <param name="tradeAccList">初始化的交易账户</param>
        /// <returns></returns>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            // While the combo has no items, the list passed in is returned as it is. This covers
            // the time before BindTradeAccounts has filled the combo.
            if (this.comboBoxTradeAccList.Properties.Items.Count == 0 && tradeAccList != null)
            {
                return tradeAccList;
            }
            var tradeAcclist = new List<TradeAccountEntity>();
            foreach (object comboItem in this.comboBoxTradeAccList.Properties.Items)
            {
                var item = comboItem as CheckedListBoxItem;
                // Only items that are both checked and enabled count. Each one's IsChecked is set
                // to true as it is collected, and with none checked an empty list is returned.
                if (item != null && item.CheckState == CheckState.Checked && item.Enabled)
                {
                    var tradeAcc = item.Value as TradeAccountEntity;
                    tradeAcc.IsChecked = true;
                    tradeAcclist.Add(tradeAcc);
                }
            }
            return tradeAcclist;
        }

        private void ShowSaveDlg()
        {
            // The question is asked only when the target list has rows. Yes runs the normal export
            // with its file dialog, and No does nothing.
            if (this.ViewModel == null || this.ViewModel.TargetCpList.Count <= 0)
            {
                return;
            }
            if (System.Windows.Forms.MessageBox.Show(string.Format("{0}", "是否导出目标品种数据？"), BriviVik.Common.Resources.Confirm, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
            {
                this.ImportExportData(ExportType.Export);
            }
        }

        /// <summary>
        /// Left empty, so calls have no effect on this view.
        /// </summary>
        public void ShowAccPositionList(bool isShow)
        {
        }

        /// <summary>
        /// Left empty, so tick updates are not shown by this view.
        /// </summary>
        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
        }

        /// <summary>
        /// Left empty. Accounts reach this view through BindTradeAccounts and SelectTradeAccount
        /// instead.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
        }
    }
}
