namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternHighFreqConstituteUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel plContent;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel plContainer;
        private System.Windows.Forms.Panel plRight;
        private DevExpress.XtraEditors.SimpleButton btnDock;
        private System.Windows.Forms.Splitter splitterHor;
        private System.Windows.Forms.Panel panelLeftTreeList;
        private System.Windows.Forms.Panel panelLeftGridControl;
        private PatternHighFreqAgencyDetailUC patternHighFreqAgencyDetailUc;
        private PatternHighFreqMainUC patternHighFreqMainUc;
        private PatternHighFreqAgencyLogUC patternHighFreqAgencyLogUc;


        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.plContent = new System.Windows.Forms.Panel();
            this.btnDock = new DevExpress.XtraEditors.SimpleButton();
            this.panelLeftGridControl = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelLeftTreeList = new System.Windows.Forms.Panel();
            this.plContainer = new System.Windows.Forms.Panel();
            this.splitterHor = new System.Windows.Forms.Splitter();
            this.plRight = new System.Windows.Forms.Panel();
            this.patternHighFreqMainUc = new PatternHighFreqMainUC(IsPatternHighFreqMainUCBottom);
            this.patternHighFreqAgencyDetailUc = new PatternHighFreqAgencyDetailUC(IsPatternHighFreqAgencyDetailUCBottom);
            this.patternHighFreqAgencyLogUc = new PatternHighFreqAgencyLogUC();
            this.plContent.SuspendLayout();
            this.plContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.btnDock);
            this.plContent.Controls.Add(this.panelLeftGridControl);
            this.plContent.Controls.Add(this.splitter1);
            this.plContent.Controls.Add(this.panelLeftTreeList);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 0);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1219, 660);
            this.plContent.TabIndex = 4;
            // 
            // btnDock
            // 
            this.btnDock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDock.Location = new System.Drawing.Point(1205, 290);
            this.btnDock.Name = "btnDock";
            this.btnDock.Size = new System.Drawing.Size(14, 23);
            this.btnDock.TabIndex = 0;
            this.btnDock.Text = ">";
            this.btnDock.Click += new System.EventHandler(this.btnDock_Click);
            // 
            // panelLeftGridControl
            // 
            this.panelLeftGridControl.Controls.Add(this.patternHighFreqAgencyDetailUc);
            this.panelLeftGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeftGridControl.Location = new System.Drawing.Point(0, 351);
            this.panelLeftGridControl.Name = "panelLeftGridControl";
            this.panelLeftGridControl.Size = new System.Drawing.Size(1219, 309);
            this.panelLeftGridControl.TabIndex = 1;
            // 
            // patternHighFreqAgencyDetailUc
            // 
            this.patternHighFreqAgencyDetailUc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternHighFreqAgencyDetailUc.Location = new System.Drawing.Point(0, 0);
            this.patternHighFreqAgencyDetailUc.Name = "patternHighFreqAgencyDetailUc";
            this.patternHighFreqAgencyDetailUc.Size = new System.Drawing.Size(793, 309);
            this.patternHighFreqAgencyDetailUc.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 200);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1219, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // panelLeftTreeList
            // 
            this.panelLeftTreeList.Controls.Add(this.patternHighFreqMainUc);
            this.panelLeftTreeList.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLeftTreeList.Location = new System.Drawing.Point(0, 0);
            this.panelLeftTreeList.Name = "panelLeftTreeList";
            this.panelLeftTreeList.Size = new System.Drawing.Size(1219, 200);
            this.panelLeftTreeList.TabIndex = 4;
            // 
            // patternHighFreqMainUc
            // 
            this.patternHighFreqMainUc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternHighFreqMainUc.Location = new System.Drawing.Point(0, 0);
            this.patternHighFreqMainUc.Name = "patternHighFreqMainUc";
            this.patternHighFreqMainUc.Size = new System.Drawing.Size(793, 200);
            this.patternHighFreqMainUc.TabIndex = 0;
            //
            // plContainer
            // 
            this.plContainer.Controls.Add(this.plContent);
            this.plContainer.Controls.Add(this.splitterHor);
            this.plContainer.Controls.Add(this.plRight);
            this.plContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContainer.Location = new System.Drawing.Point(3, 3);
            this.plContainer.Name = "plContainer";
            this.plContainer.Size = new System.Drawing.Size(1219, 660);
            this.plContainer.TabIndex = 9;
            // 
            // splitterHor
            // 
            this.splitterHor.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterHor.Location = new System.Drawing.Point(790, 0);
            this.splitterHor.Name = "splitterHor";
            this.splitterHor.Size = new System.Drawing.Size(3, 660);
            this.splitterHor.TabIndex = 6;
            this.splitterHor.TabStop = false;
            // 
            // plRight
            // 
            this.plRight.Controls.Add(this.patternHighFreqAgencyLogUc);
            this.plRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.plRight.Location = new System.Drawing.Point(793, 0);
            this.plRight.Name = "plRight";
            this.plRight.Size = new System.Drawing.Size(426, 660);
            this.plRight.TabIndex = 5;
            // 
            // patternHighFreqAgencyLogUc
            // 
            this.patternHighFreqAgencyLogUc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternHighFreqAgencyLogUc.Location = new System.Drawing.Point(0, 0);
            this.patternHighFreqAgencyLogUc.Name = "patternHighFreqAgencyLogUc";
            this.patternHighFreqAgencyLogUc.Size = new System.Drawing.Size(423, 660);
            this.patternHighFreqAgencyLogUc.TabIndex = 0;
            //
            // PatternHighFreqConstituteUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContainer);
            this.Name = "PatternHighFreqConstituteUC";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(1225, 666);
            this.plContent.ResumeLayout(false);
            this.plContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
