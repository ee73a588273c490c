/*
 * Shows a grid of screening conditions and lets the user pick one, as a dialog body. The view
 * model builds the list in a fixed order: a constant-value row, then rows for price and volume
 * system functions, then one row per plot of each tactic in the bound group. The host is expected
 * to call ControlModel.Init with a group, and OnLoad then binds the grid to the collection that
 * Init fills. Picking a row, by the OK button or a double-click, stores it in
 * ControlModel.ScreenTacticsCondi and sets the host form's DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Tactic;
using BriviVik.Modules.Common;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace BriviVik.Modules.TradeUnit.Views.ScreenGoodsSubItems
{
    /// <summary>
    /// 选股策略条件设置界面
    /// </summary>
    public class ScreenGoodsCustomConditionUC : UserControl
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private DataGridView dgvConditions;
        private Button btOK;
        private Button btCancel;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;

        /// <summary>
        /// 关联的ViewModel
        /// </summary>
        public ScreenGoodsCustomConditionViewModel ControlModel { get; private set; }

        public ScreenGoodsCustomConditionUC()
        {
            InitializeComponent();
            Init();
            // The view model is created after Init has wired the grid events, so the
            // SelectionChanged handler checks for null in case it fires first.
            ControlModel = new ScreenGoodsCustomConditionViewModel();
            this.ControlAutoSize(true, false, true, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Binding waits until load so that conditions filled by ControlModel.Init after
            // construction are in the list the grid binds to.
            BindData();
        }

        /// <summary>
        /// 控件初始化
        /// </summary>
        private void Init()
        {
            ClientHelper.InitGridView(dgvConditions, false, false);
            dgvConditions.SelectionChanged += DgvConditions_SelectionChanged;
            dgvConditions.CellDoubleClick += DgvConditions_CellDoubleClick;
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            dgvConditions.DataSource = ControlModel.ScreenTacticsConditions;
        }

        /// <summary>
        /// 点击确定按钮的响应事件
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            // CurrentCell is null when the grid has no rows, and then OK does nothing and the
            // dialog stays open.
            if (dgvConditions.CurrentCell == null)
            {
                return;
            }
            // Unlike a double-click, OK takes the current cell's row as it is and never prompts
            // for a constant value.
            ScreenTacticsCondiElement screenTacticsCondiElement = dgvConditions.Rows[dgvConditions.CurrentCell.RowIndex].DataBoundItem as ScreenTacticsCondiElement;
            if (screenTacticsCondiElement != null)
            {
                SelectCondition(screenTacticsCondiElement);
            }
        }

        /// <summary>
        /// 表格用户双击事件
        /// </summary>
        private void DgvConditions_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header gives RowIndex -1 and is ignored.
            if (e.RowIndex < 0)
            {
                return;
            }
            ScreenTacticsCondiElement screenTacticsCondiElement = dgvConditions.Rows[e.RowIndex].DataBoundItem as ScreenTacticsCondiElement;
            if (screenTacticsCondiElement != null)
            {
                // Only the constant row asks for a value, and it shows the row's current Num as
                // the default text.
                if (screenTacticsCondiElement.ConditionFunctionType == EConditionFunctionType.Number)
                {
                    CTacticParamPopSettingResult resultTPPSR = ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticParamPopSetting(screenTacticsCondiElement.Code, screenTacticsCondiElement.PlotName, torsafen.NativeTBLDataType.DataType_Numeric, screenTacticsCondiElement.Code, screenTacticsCondiElement.Num + "", new List<string>(), false);
                    if (resultTPPSR.IsOk)
                    {
                        double d;
                        // If parsing fails, d is left at 0, so Num and Desc both become 0. An
                        // entry of "12.5" gives Num 12.5 and Desc "12.5".
                        double.TryParse(resultTPPSR.Value, out d);
                        screenTacticsCondiElement.Num = d;
                        screenTacticsCondiElement.Desc = d + "";
                    }
                }
                // The row is selected even if the user cancels the value prompt, and it then keeps
                // its previous Num.
                SelectCondition(screenTacticsCondiElement);
            }
        }

        /// <summary>
        /// 选定的行变更的处理函数
        /// </summary>
        private void DgvConditions_SelectionChanged(object sender, EventArgs e)
        {
            if (ControlModel == null)
            {
                return;
            }
            if (dgvConditions.SelectedRows.Count > 0)
            {
                // When several rows are selected, each one overwrites the property in turn, so the
                // last row enumerated is the one kept.
                foreach (var item in dgvConditions.SelectedRows)
                {
                    DataGridViewRow dataGridViewRow = item as DataGridViewRow;
                    if (dataGridViewRow != null)
                    {
                        ControlModel.ScreenTacticsCondi = dataGridViewRow.DataBoundItem as ScreenTacticsCondiElement;
                    }
                }
            }
            else
            {
                // Selection changes write the view model directly, so ScreenTacticsCondi can hold
                // a row even when the dialog is later cancelled.
                ControlModel.ScreenTacticsCondi = null;
            }
        }

        /// <summary>
        /// 确认选中该条件
        /// </summary>
        /// <param name="screenTacticsCondi">选中的条件</param>
        private void SelectCondition(ScreenTacticsCondiElement screenTacticsCondi)
        {
            ControlModel.ScreenTacticsCondi = screenTacticsCondi;
            //返回DialogResultOK
            Form form = this.FindForm();
            // FindForm returns null when the control is not hosted in a form, and then only the
            // view model changes.
            if (form != null)
            {
                form.DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid spans all three layout columns in the top row, and OK and Cancel sit in the
        /// bottom row. Each grid column reads Code, PlotName or Desc through its DataPropertyName.
        /// Cancel closes the form through its preset DialogResult and has no click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.dgvConditions = new DataGridView();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.dgvConditions).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.dgvConditions, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btOK, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 2, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(500, 400);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgvConditions
            // 
            this.dgvConditions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConditions.Columns.AddRange(new DataGridViewColumn[] { this.Column1, this.Column2, this.Column3 });
            this.tableLayoutPanel1.SetColumnSpan(this.dgvConditions, 3);
            this.dgvConditions.Dock = DockStyle.Fill;
            this.dgvConditions.Location = new Point(10, 10);
            this.dgvConditions.Margin = new Padding(10);
            this.dgvConditions.Name = "dgvConditions";
            this.dgvConditions.RowTemplate.Height = 23;
            this.dgvConditions.Size = new Size(480, 344);
            this.dgvConditions.TabIndex = 0;
            // 
            // btOK
            // 
            this.btOK.Location = new Point(331, 367);
            this.btOK.Margin = new Padding(3, 3, 8, 3);
            this.btOK.Name = "btOK";
            this.btOK.Size = new Size(77, 25);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "确定(&O)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(416, 367);
            this.btCancel.Margin = new Padding(0, 3, 7, 8);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(77, 25);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "取消(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Code";
            this.Column1.HeaderText = "公式";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "PlotName";
            this.Column2.HeaderText = "指标";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "Desc";
            this.Column3.HeaderText = "描述";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 240;
            // 
            // ScreenGoodsCustomConditionUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ScreenGoodsCustomConditionUC";
            this.Size = new Size(500, 400);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.dgvConditions).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// 选股设置界面的ViewModel
    /// </summary>
    public class ScreenGoodsCustomConditionViewModel : TBViewModel
    {

        /// <summary>
        /// 用于界面展示的条件集合
        /// </summary>
        private ObservableCollection<ScreenTacticsCondiElement> screenTacticsConditions;

        /// <summary>
        /// 用于界面展示的条件集合
        /// </summary>
        public ObservableCollection<ScreenTacticsCondiElement> ScreenTacticsConditions
        {
            // The collection is created once and the same instance is returned every time, so the
            // grid binding and InitData's Clear and Add calls work on one list.
            get { return screenTacticsConditions ?? (screenTacticsConditions = new ObservableCollection<ScreenTacticsCondiElement>()); }
        }

        /// <summary>
        /// 绑定的选股组
        /// </summary>
        public ScreenTacticsGroup ScreenTacticsGroup { get; private set; }

        /// <summary>
        /// 选中的条件
        /// </summary>
        public ScreenTacticsCondiElement ScreenTacticsCondi { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ScreenGoodsCustomConditionViewModel() { }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="screenTacticsGroup">选股策略组</param>
        public void Init(ScreenTacticsGroup screenTacticsGroup)
        {
            ScreenTacticsGroup = screenTacticsGroup;
            // Init can be called again with another group, because InitData clears the list before
            // rebuilding it.
            InitData();
        }

        private void InitData()
        {
            // The order of these names sets the order of the system-function rows.
            List<string> sysFuncNames = new List<string>();
            sysFuncNames.Add("Open");
            sysFuncNames.Add("High");
            sysFuncNames.Add("Low");
            sysFuncNames.Add("Close");
            sysFuncNames.Add("Vol");
            sysFuncNames.Add("OpenInt");

            // Clearing first keeps repeated Init calls from duplicating rows.
            ScreenTacticsConditions.Clear();
            // The constant row always comes first, and it is the only Number-type row, which the
            // double-click handler prompts for.
            ScreenTacticsConditions.Add(new ScreenTacticsCondiElement()
            {
                ConditionFunctionType = EConditionFunctionType.Number,
                Code = "常量",
                PlotName = "数值"
            });
            // Only functions that return a number and take no reference or series parameters are
            // kept. A listed name with no match is skipped without notice.
            var sysFuncs = TacticService.Instance.GetAllSystemFunc().Where((c) => { return CFuncModel.IsReturnTypeNumric(c.eReturnType) && !CFuncModel.IsHaveRefOrSerParam(c.arrayParams); });
            foreach (var funcName in sysFuncNames)
            {
                var nativeDeclare = sysFuncs.FirstOrDefault((it) => { return it.strName == funcName; });
                if (nativeDeclare != null)
                {
                    ScreenTacticsConditions.Add(new ScreenTacticsCondiElement()
                    {
                        ConditionFunctionType = EConditionFunctionType.SysFunction,
                        PlotName = nativeDeclare.strName,
                        Desc = nativeDeclare.strCommentary
                    });
                }
            }
            // With no group, the list holds only the constant and system-function rows.
            if (ScreenTacticsGroup == null)
                return;
            foreach (ScreenTacticsModel item in ScreenTacticsGroup.Tactics)
            {
                if (item.TacticSetting.Master.NativeStrategy == null)
                {
                    // The tactic's native strategy is loaded by its key only when it is missing.
                    // If it is still null afterwards, that tactic adds no rows.
                    item.TacticSetting.Master.ResetNative(TacticService.Instance.GetTactic(item.TacticSetting.Master.NativeStrategyKey));
                }
                if (item.TacticSetting.Master.NativeStrategy != null)
                {
                    foreach (var nativePlot in item.TacticSetting.Master.NativeStrategy.GetPlotInfo())
                    {
                        // Plot rows take their Code from the tactic and have no Desc, so the
                        // description column stays empty for them.
                        ScreenTacticsConditions.Add(new ScreenTacticsCondiElement()
                        {
                            ConditionFunctionType = EConditionFunctionType.Function,
                            Code = item.Code,
                            PlotName = nativePlot.strName,
                        });
                    }
                }
            }
        }
    }
}
