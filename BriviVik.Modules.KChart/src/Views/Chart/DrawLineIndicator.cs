/*
 * A user control, shown inside a host form, that edits a COrderLineSetting owned by the caller.
 * The constructor copies the setting's strategy name, description and line name into text boxes.
 * On OK, those texts and the extension choice are written back into the setting. The tactic
 * service then either overwrites an existing formula of that strategy name, after the user
 * confirms, or creates a new one. The resulting entity and whether an overwrite happened are left
 * in the public FuncModel and IsReplace fields, and only a clean service result closes the form
 * with OK.
 */
using System;
using System.Windows.Forms;

using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using Microsoft.Practices.ServiceLocation;
using CyvaNix.Log;
using CyvaNix.Common;


namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// Dialog body that writes the entered names and extension choice into the given line setting
    /// and asks the tactic service to create or overwrite the formula.
    /// </summary>
    public class DrawLineIndicator : BaseUserControl
    {
        /// <summary>
        /// Holds the entity from the last create or overwrite call that ran; stays null until then.
        /// </summary>
        public CFuncModel FuncModel;
        /// <summary>
        /// True only when the latest OK click confirmed an overwrite of an existing formula.
        /// </summary>
        public bool IsReplace;
        /// <summary>
        /// The caller's setting, edited in place. It stays null with the parameterless constructor,
        /// so OK then throws inside the try and is only logged and reported.
        /// </summary>
        private COrderLineSetting orderLineSetting;

        private System.ComponentModel.IContainer components = null;
        private Label lbStrategyName;
        private Label lbName;
        private TextBox txtStrategyName;
        private TextBox txtName;
        private Button btnCancel;
        private Button btnOk;
        private Label lbStrategyDemo;
        private TextBox txtStrategyDesc;
        private RadioButton rbAll;
        private RadioButton rbNoAll;
        private RadioButton rbLeft;
        private RadioButton rbRight;
        private GroupBox groupBoxYc;

        public DrawLineIndicator()
        {
            InitializeComponent();
        }

        public DrawLineIndicator(COrderLineSetting orderLineSetting)
        {
            InitializeComponent();

            this.orderLineSetting = orderLineSetting;

            this.InitUIData();

            ControlAppearance.ControlAutoSize(this, false);

            // Buttons are placed after auto-sizing, from fixed positions scaled by the screen
            // factors; at ScaleX 1.5, 107 becomes 160 because the cast truncates 160.5.
            btnOk.Location = new System.Drawing.Point((int)(107 * Win32Helper.ScaleX), (int)(160 * Win32Helper.ScaleY));
            btnCancel.Location = new System.Drawing.Point((int)(192 * Win32Helper.ScaleX), (int)(160 * Win32Helper.ScaleY));

        }

        /// <summary>
        /// Only the three texts are loaded. The extension radio buttons are not set from
        /// LeftExtLine or RightExtLine, so "两边" is checked when the control opens.
        /// </summary>
        private void InitUIData()
        {
            this.txtStrategyName.Text = this.orderLineSetting.StrategyName;
            this.txtStrategyDesc.Text = this.orderLineSetting.StrategyDesc;
            this.txtName.Text = this.orderLineSetting.LineName;
        }

        /// <summary>
        /// Setting the host form's DialogResult closes a modally shown form without running the
        /// service.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Form.DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                CFuncModel Entity = null;
                string errMsg = string.Empty;
                // The setting passed in is updated before the service calls, which read from it,
                // so it keeps the new values even if the user declines or creation fails.
                this.orderLineSetting.StrategyName = this.txtStrategyName.Text;
                this.orderLineSetting.StrategyDesc = this.txtStrategyDesc.Text;
                this.orderLineSetting.LineName = this.txtName.Text;
                this.SetExt();
                ITacticManagerService iTacticManager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                // Reset on every click so an earlier overwrite does not carry over.
                IsReplace = false;
                if (iTacticManager.IsHaveUserStrategy(string.Empty, this.orderLineSetting.StrategyName))
                {
                    string message = string.Format("已存在公式{0},是否进行覆盖？", this.orderLineSetting.StrategyName);
                    // Answering No returns before FuncModel or DialogResult are touched, so the
                    // dialog stays open.
                    if (MessageBox.Show(this.Form, message, "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Entity is passed by ref here, starting as null, while the create path
                        // passes it as out.
                        errMsg = iTacticManager.ChangePrintOrderLine(this.orderLineSetting, ref Entity);
                        IsReplace = true;
                    }

                    else
                        return;
                }
                else
                {
                    errMsg = iTacticManager.CreatePrintOrderLine(this.orderLineSetting, out Entity);
                }
                // Assigned even when an error message came back.
                FuncModel = Entity;
                // An empty message means success; only then does the host form close with OK.
                if (string.IsNullOrEmpty(errMsg))
                {
                    this.Form.DialogResult = DialogResult.OK;
                }
                else
                {
                    // On failure the dialog stays open, so the user can edit the names and press
                    // OK again.
                    ClientMessage.ShowMessage("生成指标公式", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "指标公式生成失败!" + errMsg);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service locator, ends here. It is logged
                // with its message and shown as a generic failure without the detail.
                Logger.Error(string.Format("画线下单:{0}", ex.Message));
                ClientMessage.ShowMessage("生成指标公式", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "指标公式生成失败!");
            }

        }

        /// <summary>
        /// Maps the four radio buttons to two flags. Left gives true and false, right gives false
        /// and true, and "不延长" gives false and false.
        /// </summary>
        private void SetExt()
        {
            // Both sides are the default, so the "两边" choice needs no branch of its own.
            this.orderLineSetting.LeftExtLine = true;
            this.orderLineSetting.RightExtLine = true;
            if (rbLeft.Checked) {
                this.orderLineSetting.LeftExtLine = true;
                this.orderLineSetting.RightExtLine = false;
            } else if (rbRight.Checked) {
                this.orderLineSetting.LeftExtLine = false;
                this.orderLineSetting.RightExtLine = true;
            }
            else if (rbNoAll.Checked) {
               this.orderLineSetting.LeftExtLine = false;
                this.orderLineSetting.RightExtLine = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All four radio buttons sit in groupBoxYc, so checking one clears the others. The button
        /// positions set here are replaced by the constructor's scaled positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbStrategyName = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.txtStrategyName = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lbStrategyDemo = new System.Windows.Forms.Label();
            this.txtStrategyDesc = new System.Windows.Forms.TextBox();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.rbNoAll = new System.Windows.Forms.RadioButton();
            this.rbLeft = new System.Windows.Forms.RadioButton();
            this.rbRight = new System.Windows.Forms.RadioButton();
            this.groupBoxYc = new System.Windows.Forms.GroupBox();
            this.groupBoxYc.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbStrategyName
            // 
            this.lbStrategyName.AutoSize = true;
            this.lbStrategyName.Location = new System.Drawing.Point(12, 13);
            this.lbStrategyName.Name = "lbStrategyName";
            this.lbStrategyName.Size = new System.Drawing.Size(59, 12);
            this.lbStrategyName.TabIndex = 0;
            this.lbStrategyName.Text = "策略简称:";
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new System.Drawing.Point(12, 70);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(59, 12);
            this.lbName.TabIndex = 1;
            this.lbName.Text = "指标名称:";
            // 
            // txtStrategyName
            // 
            this.txtStrategyName.Location = new System.Drawing.Point(73, 9);
            this.txtStrategyName.Name = "txtStrategyName";
            this.txtStrategyName.Size = new System.Drawing.Size(180, 21);
            this.txtStrategyName.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(91, 165);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 25);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(176, 165);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(73, 65);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(180, 21);
            this.txtName.TabIndex = 3;
            // 
            // lbStrategyDemo
            // 
            this.lbStrategyDemo.AutoSize = true;
            this.lbStrategyDemo.Location = new System.Drawing.Point(12, 41);
            this.lbStrategyDemo.Name = "lbStrategyDemo";
            this.lbStrategyDemo.Size = new System.Drawing.Size(59, 12);
            this.lbStrategyDemo.TabIndex = 6;
            this.lbStrategyDemo.Text = "策略描述:";
            // 
            // txtStrategyDesc
            // 
            this.txtStrategyDesc.Location = new System.Drawing.Point(73, 37);
            this.txtStrategyDesc.Name = "txtStrategyDesc";
            this.txtStrategyDesc.Size = new System.Drawing.Size(180, 21);
            this.txtStrategyDesc.TabIndex = 7;
            // 
            // rbAll
            // 
            this.rbAll.AutoSize = true;
            this.rbAll.Checked = true;
            this.rbAll.Location = new System.Drawing.Point(9, 25);
            this.rbAll.Name = "rbAll";
            this.rbAll.Size = new System.Drawing.Size(47, 16);
            this.rbAll.TabIndex = 8;
            this.rbAll.TabStop = true;
            this.rbAll.Text = "两边";
            this.rbAll.UseVisualStyleBackColor = true;
            // 
            // rbNoAll
            // 
            this.rbNoAll.AutoSize = true;
            this.rbNoAll.Location = new System.Drawing.Point(180, 25);
            this.rbNoAll.Name = "rbNoAll";
            this.rbNoAll.Size = new System.Drawing.Size(59, 16);
            this.rbNoAll.TabIndex = 9;
            this.rbNoAll.Text = "不延长";
            this.rbNoAll.UseVisualStyleBackColor = true;
            // 
            // rbLeft
            // 
            this.rbLeft.AutoSize = true;
            this.rbLeft.Location = new System.Drawing.Point(66, 25);
            this.rbLeft.Name = "rbLeft";
            this.rbLeft.Size = new System.Drawing.Size(47, 16);
            this.rbLeft.TabIndex = 10;
            this.rbLeft.Text = "左边";
            this.rbLeft.UseVisualStyleBackColor = true;
            // 
            // rbRight
            // 
            this.rbRight.AutoSize = true;
            this.rbRight.Location = new System.Drawing.Point(123, 25);
            this.rbRight.Name = "rbRight";
            this.rbRight.Size = new System.Drawing.Size(47, 16);
            this.rbRight.TabIndex = 11;
            this.rbRight.Text = "右边";
            this.rbRight.UseVisualStyleBackColor = true;
            // 
            // groupBoxYc
            // 
            this.groupBoxYc.Controls.Add(this.rbRight);
            this.groupBoxYc.Controls.Add(this.rbNoAll);
            this.groupBoxYc.Controls.Add(this.rbLeft);
            this.groupBoxYc.Controls.Add(this.rbAll);
            this.groupBoxYc.Location = new System.Drawing.Point(6, 96);
            this.groupBoxYc.Name = "groupBoxYc";
            this.groupBoxYc.Size = new System.Drawing.Size(247, 53);
            this.groupBoxYc.TabIndex = 13;
            this.groupBoxYc.TabStop = false;
            this.groupBoxYc.Text = "延长设置";
            // 
            // DrawLineIndicator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBoxYc);
            this.Controls.Add(this.lbStrategyDemo);
            this.Controls.Add(this.txtStrategyDesc);
            this.Controls.Add(this.lbStrategyName);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtStrategyName);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Name = "DrawLineIndicator";
            this.Size = new System.Drawing.Size(277, 230);
            this.groupBoxYc.ResumeLayout(false);
            this.groupBoxYc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
