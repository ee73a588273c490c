/*
 * Hosts a strategy profit report page under two rows of report settings and keeps those settings
 * in step with a StrategyDetailViewModel. The constructor adds a status label and docks the report
 * page into the layout's third row. OnLoad then binds the controls one-way from the view model,
 * hooks the value-changed handlers and registers the callbacks the view model uses to deliver
 * reports and close the view. Edits to dates, capital and calculation type are pushed back by hand
 * in event handlers, and the buttons execute the view model's commands. Cleanup runs once,
 * detaching the callbacks and dropping the view model.
 */
#region using

using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using torsafen;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;
using ZenleTec.Services.Authen;
using CyvaNix.Common;
using CyvaNix.Log;
#endregion using

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class StrategyDetailUC : BaseUserControl
    {
        /// <summary>
        /// Guards OnLoad so bindings and handlers are attached only once, even if the control is
        /// loaded again.
        /// </summary>
        private bool bLoaded = false;
        /// <summary>
        /// Set by Cleanup; the value-changed handlers check it so that events arriving after
        /// teardown do nothing.
        /// </summary>
        private bool m_unload = false;
        /// <summary>
        /// This report page is owned by this control: Cleanup clears its data, detaches its
        /// callback and releases it.
        /// </summary>
        private StrategyProfitPageUC strategyProfitPageUC = new StrategyProfitPageUC(true);
        /// <summary>
        /// Added to barStatus in the constructor; BindData binds its Text to the view model's
        /// LoadStatusInfo.
        /// </summary>
        private BindableToolStripStatusLabel tsLoadStatusInfo = new BindableToolStripStatusLabel();
        public StrategyDetailViewModel ViewModel { get; set; }
        public StrategyDetailUC()
        {
            InitializeComponent();

            tsLoadStatusInfo.AutoSize = false;
            tsLoadStatusInfo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsLoadStatusInfo.Size = new System.Drawing.Size(200, 17);
            tsLoadStatusInfo.Text = "加载数据完成";
            this.barStatus.Items.Add(this.tsLoadStatusInfo);
            this.tsLoadStatusInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // Layout is suspended while the report page is docked into the third row of
            // tableLayoutPanel1, the row sized at 100 percent.
            tableLayoutPanel1.SuspendLayout();

            this.strategyProfitPageUC.Dock = DockStyle.Fill;
            this.strategyProfitPageUC.Location = new System.Drawing.Point(0, 0);
            this.strategyProfitPageUC.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Controls.Add(this.strategyProfitPageUC, 0, 2);

            tableLayoutPanel1.ResumeLayout(false);

            // The report page reports load progress through this callback;
            // HandleRefreshLoadStatuInfo accepts calls from any thread.
            this.strategyProfitPageUC.RefreshLoadStatuInfoAction = this.HandleRefreshLoadStatuInfo;
            //权限
            if (!AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_ACCOUNTANALYSIS).Enable)
            {
                // Without the account-analysis privilege the Save button is both hidden and
                // disabled.
                btnSave.Visible = btnSave.Enabled = false;
            }

            // Inside the constructor this call resolves to the local function below, which only
            // wires the PDF export click; the private Init method is called later from OnLoad.
            Init();
            
           ControlAppearance.ControlAutoSize(this, false, true, false, true);

            void Init()
            {
                this.btnExportPdf.Click += new EventHandler(BtnExportPdf_Click);
            }
        }

        private async void BtnExportPdf_Click(object sender, EventArgs e)
        {
            // The second argument is passed as null; awaiting keeps the UI thread free during the
            // export.
            await this.strategyProfitPageUC.ExportPdfAsync(this.ViewModel.FixedTitle, null);
        }

        private void HandleRefreshLoadStatuInfo(String info)
        {
            // Any exception, including one from Invoke on a disposed control, is swallowed by the
            // catch-all below, so progress reporting does not reach the caller as an error.
            try
            {
                // Calls from a worker thread re-enter on the UI thread, so the bound
                // LoadStatusInfo changes on the thread that owns the binding.
                if(this.InvokeRequired)
                {
                    this.Invoke(new Action(() => { this.HandleRefreshLoadStatuInfo(info); }));
                }
                else
                {
                    if(this.ViewModel != null)
                    {
                        this.ViewModel.LoadStatusInfo = info;
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Registered as ViewModel.ReportResultAction; when a report arrives and zip data is
        /// enabled, PatternReportInfo is marked finished with the literal "none" as its data.
        /// </summary>
        private void OnReportResult(CNativePerformReport report)
        {
            //结果  
            this.strategyProfitPageUC.SetData(report, false);
            if (report != null && this.ViewModel.checkReportInfo() && this.ViewModel.PatternReportInfo.EnableZipData)
            {
                this.ViewModel.PatternReportInfo.ReportBase64Data = "none";
                this.ViewModel.PatternReportInfo.IsFinished = true;
            }
        }
       
        protected override void OnLoad(EventArgs e)
        {
            // Without a view model OnLoad returns before base.OnLoad, so neither bindings nor the
            // Load event happen.
            if(this.ViewModel == null)
            {
                return;
            }

            if (bLoaded)
                return;

            Logger.Info("StrategyProfitUC_OnLoad-----Begion");
            base.OnLoad(e);

            // The report callback is set before BindData and Init, so a result arriving during
            // binding already reaches the page.
            this.ViewModel.ReportResultAction = OnReportResult;
            this.BindData();
            Init();

            bLoaded = true;
            Logger.Info("StrategyProfitUC_OnLoad-----End");
        }
        /// <summary>
        /// Teardown order: the page is cleared and its callback removed before ReleaseControl; the
        /// view model's OnDestroy runs before its callbacks are nulled.
        /// </summary>
        public override void Cleanup()
        {
            if(this.m_unload)
            {
                return;
            }

            this.m_unload = true;

            base.Cleanup();

            if(this.strategyProfitPageUC != null)
            {
                strategyProfitPageUC.SetData(null, false);
                strategyProfitPageUC.RefreshLoadStatuInfoAction = null;
                strategyProfitPageUC.ReleaseControl();
            }

            if(this.ViewModel != null)
            {
                this.ViewModel.OnDestroy();
                this.ViewModel.ReportResultAction = null;
                this.ViewModel.CloseViewAction = null;
                this.ViewModel.ReleaseAction = null;
                this.ViewModel = null;
            }
            
        }
        private void BindData()
        {
            // Every binding here uses DataSourceUpdateMode.Never, so values flow only from view
            // model to control; user edits reach the view model through the ValueChanged handlers
            // attached below.
            this.tsLoadStatusInfo.DataBindings.Add("Text", this.ViewModel, "LoadStatusInfo", false, DataSourceUpdateMode.Never);

            edtBeginDate.MinDate = DateTime.MinValue;
            this.edtBeginDate.DataBindings.Add("Value", this.ViewModel, "BeginDate", false, DataSourceUpdateMode.Never);
            this.edtEndDate.DataBindings.Add("Value", this.ViewModel, "EndDate", false, DataSourceUpdateMode.Never);
            this.lblStrInitCapital.DataBindings.Add("Text", this.ViewModel, "StrInitCapital", false, DataSourceUpdateMode.Never);

            //报告设置权重权限
            this.btnSetWeight.DataBindings.Add("Visible", this.ViewModel, "EnableSetWeight", false, DataSourceUpdateMode.Never);
            // The range is opened to the full decimal range before binding Value; otherwise
            // NumericUpDown's default maximum of 100 would reject a bound capital such as 500.
            this.edtInitCapital.Minimum = decimal.MinValue;
            this.edtInitCapital.Maximum = decimal.MaxValue;
            this.edtInitCapital.DataBindings.Add("Value", this.ViewModel, "InitCapitalByW", false, DataSourceUpdateMode.Never);
            this.edtInitCapital.DataBindings.Add("Enabled", this.ViewModel, "EnableChangeCapital", false, DataSourceUpdateMode.Never);
            // Each handler compares the control value with the view model first, so values pushed
            // in by the bindings cause no write-back.
            this.edtInitCapital.ValueChanged += EdtInitCapital_ValueChanged;
            this.edtEndDate.ValueChanged += EdtEndDate_ValueChanged;
            this.edtBeginDate.ValueChanged += EdtBeginDate_ValueChanged;

            // Checking a radio button raises its CheckedChanged, which writes the type back; an
            // unknown type therefore ends up stored as eAriAnn.
            switch (this.ViewModel.CalcSetting.eCalcType)
            {
                case NativeReportCalcType.eAriAnn:
                    this.rdbCalcType_Sum.Checked = true;
                    break;

                case NativeReportCalcType.eGeoAnn:
                    this.rdbCalcType_Geo.Checked = true;
                    break;

                default:
                    this.rdbCalcType_Sum.Checked = true;
                    break;
            }

            // The review button and its note label share one visibility property.
            this.btnTradeReview.DataBindings.Add("Visible", this.ViewModel, "IsShowTradeReviews", false, DataSourceUpdateMode.Never);
            this.label4.DataBindings.Add("Visible", this.ViewModel, "IsShowTradeReviews", false, DataSourceUpdateMode.Never);

        }
        private void EdtBeginDate_ValueChanged(object sender, EventArgs e)
        {
            if(this.m_unload || this.ViewModel == null)
            {
                return;
            }

            DateTime beginDate = this.edtBeginDate.Value;
            // Only a real change is written; the view model then recomputes its calculation time
            // and capital.
            if (beginDate != this.ViewModel.BeginDate)
            {
                this.ViewModel.BeginDate = beginDate;

                this.ViewModel.RefreshCalcSettingTime();
                this.ViewModel.RefreshCapital();
            }
        }
        private void EdtEndDate_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_unload || this.ViewModel == null)
            {
                return;
            }

            DateTime endDate = this.edtEndDate.Value;
            if (endDate != this.ViewModel.EndDate)
            {
                this.ViewModel.EndDate = endDate;

                this.ViewModel.RefreshCalcSettingTime();
                this.ViewModel.RefreshCapital();
            }
        }
        private void EdtInitCapital_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_unload || this.ViewModel == null)
            {
                return;
            }

            double newCapital = Convert.ToDouble(this.edtInitCapital.Value);
            // Differences within 0.000001 are ignored, absorbing rounding from the
            // decimal-to-double conversion.
            if (NormalCommon.IsZero(newCapital - this.ViewModel.InitCapitalByW, 0.000001))
            {
                return;
            }

            // Zero or a negative capital leaves the reports unchanged; only the view model's
            // current capital is reassigned.
            if (newCapital <= 0)
            {
                this.ViewModel.InitCapitalByW = this.ViewModel.InitCapitalByW;
                return;
            }

            // The ratio is taken before InitCapitalByW is overwritten, since it needs the old
            // value: going from 100 to 200 passes (200, 100).
            double divResult = ReportWeightSettingInfo.GetDivResult(newCapital, this.ViewModel.InitCapitalByW);

            this.ViewModel.InitCapitalByW = newCapital;

            this.ViewModel.ChangeReportsCapital(divResult);

        }

        private void Init()
        {
            // In TBSmart mode both settings rows are hidden, leaving the report page and status
            // bar.
            if (AppHelper.IsTBSmart)
            {
                tlpSettingFirst.Visible = false;
                tlpSettingSecond.Visible = false;
            }

            this.ViewModel.CloseViewAction = this.HandleCloseView;
            this.ViewModel.ReleaseAction = this.ReleaseUI;
        }

        private void HandleCloseView()
        {
            AppHelper.CMainForm.RemoveDocumentByControl(this);
        }

        private void ReleaseUI()
        {

        }

        /// <summary>
        /// Each command button casts its view model command to CommandBase&lt;Object&gt; and
        /// executes it with a null parameter.
        /// </summary>
        private void btnTradeReview_Click(object sender, EventArgs e)
        {
            ((DevExpress.Mvvm.CommandBase<Object>)this.ViewModel.TradeReviewCommand).Execute(null);
        }

        private void rdbCalcType_Geo_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the other button also raises CheckedChanged, so only the newly checked
            // button writes the type.
            if(this.rdbCalcType_Geo.Checked == true)
            {
                this.ViewModel.CalcSetting.eCalcType = NativeReportCalcType.eGeoAnn;
            }
        }

        private void rdbCalcType_Sum_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdbCalcType_Sum.Checked == true)
            {
                this.ViewModel.CalcSetting.eCalcType = NativeReportCalcType.eAriAnn;
            }
        }

        private void btnSetWeight_Click(object sender, EventArgs e)
        {
            ((DevExpress.Mvvm.CommandBase<Object>)this.ViewModel.SetWeightCommand).Execute(null);
        }

        private void btnCreateReport_Click(object sender, EventArgs e)
        {
            // When CanCreate passes, the page is cleared with IsTotalCapital before the create
            // command executes.
            if(this.ViewModel.CanCreate())
            {
                this.strategyProfitPageUC.SetData(null, this.ViewModel.IsTotalCapital);
                ((DevExpress.Mvvm.CommandBase<Object>)this.ViewModel.CreateReportCommand).Execute(null);
            }
        }

        private void btnSaveAsDefault_Click(object sender, EventArgs e)
        {
            ((DevExpress.Mvvm.CommandBase<Object>)this.ViewModel.SaveAsDefaultCommand).Execute(null);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ((DevExpress.Mvvm.CommandBase<Object>)this.ViewModel.SaveCommand).Execute(null);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // With no view model, as after Cleanup, the document is removed from the main form
            // directly.
            if(this.ViewModel != null)
            {
                ((DevExpress.Mvvm.CommandBase<Object>)this.ViewModel.CloseCommand).Execute(null);
            }
            else
            {
                AppHelper.CMainForm.RemoveDocumentByControl(this);
            }
        }

    }
}
