namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    partial class ColorFontSettingsUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelQuoteColor = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.panelR = new System.Windows.Forms.Panel();
            this.listBoxColorItems = new System.Windows.Forms.ListBox();
            this.colorPickEditQuote = new DevExpress.XtraEditors.ColorPickEdit();
            this.tableLayoutPanelQuoteColor.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.panelR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colorPickEditQuote.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelQuoteColor
            // 
            this.tableLayoutPanelQuoteColor.ColumnCount = 1;
            this.tableLayoutPanelQuoteColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelQuoteColor.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanelQuoteColor.Controls.Add(this.xtraTabControl, 0, 1);
            this.tableLayoutPanelQuoteColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelQuoteColor.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelQuoteColor.Name = "tableLayoutPanelQuoteColor";
            this.tableLayoutPanelQuoteColor.RowCount = 3;
            this.tableLayoutPanelQuoteColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelQuoteColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelQuoteColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelQuoteColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelQuoteColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelQuoteColor.Size = new System.Drawing.Size(450, 450);
            this.tableLayoutPanelQuoteColor.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnDefault);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 368);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(394, 29);
            this.panel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(352, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(0, 1);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(85, 25);
            this.btnDefault.TabIndex = 3;
            this.btnDefault.Text = "恢复默认(&D)";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.BtnDefault_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(186, 1);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(77, 25);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "应用(&A)";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.BtnApply_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(269, 1);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 25);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.xtraTabControl.Location = new System.Drawing.Point(3, 13);
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl.Size = new System.Drawing.Size(394, 349);
            this.xtraTabControl.TabIndex = 2;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.panelR);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(388, 320);
            this.xtraTabPage1.Text = "颜色";
            // 
            // panelR
            // 
            this.panelR.Controls.Add(this.listBoxColorItems);
            this.panelR.Controls.Add(this.colorPickEditQuote);
            this.panelR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelR.Location = new System.Drawing.Point(0, 0);
            this.panelR.Name = "panelR";
            this.panelR.Padding = new System.Windows.Forms.Padding(5, 10, 5, 10);
            this.panelR.Size = new System.Drawing.Size(388, 320);
            this.panelR.TabIndex = 1;
            // 
            // listBoxColorItems
            // 
            this.listBoxColorItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxColorItems.DisplayMember = "Item1";
            this.listBoxColorItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxColorItems.FormattingEnabled = true;
            this.listBoxColorItems.ItemHeight = 14;
            this.listBoxColorItems.Location = new System.Drawing.Point(5, 10);
            this.listBoxColorItems.Name = "listBoxColorItems";
            this.listBoxColorItems.Size = new System.Drawing.Size(378, 280);
            this.listBoxColorItems.TabIndex = 1;
            this.listBoxColorItems.ValueMember = "Item2";
            this.listBoxColorItems.SelectedIndexChanged += new System.EventHandler(this.ListBoxColorItems_SelectedIndexChanged);
            // 
            // colorPickEditQuote
            // 
            this.colorPickEditQuote.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.colorPickEditQuote.EditValue = System.Drawing.Color.Empty;
            this.colorPickEditQuote.Location = new System.Drawing.Point(5, 290);
            this.colorPickEditQuote.Name = "colorPickEditQuote";
            this.colorPickEditQuote.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colorPickEditQuote.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorPickEditQuote.Size = new System.Drawing.Size(378, 20);
            this.colorPickEditQuote.TabIndex = 0;
            // 
            // ColorFontSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanelQuoteColor);
            this.Name = "ColorFontSettingsUC";
            this.Size = new System.Drawing.Size(450, 450);
            this.tableLayoutPanelQuoteColor.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.panelR.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.colorPickEditQuote.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelQuoteColor;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private System.Windows.Forms.Panel panelR;
        private System.Windows.Forms.ListBox listBoxColorItems;
        private DevExpress.XtraEditors.ColorPickEdit colorPickEditQuote;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnDefault;
    }
}
