namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    partial class SoundSettingsUC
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundSettingsUC));
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gBoxSound = new System.Windows.Forms.GroupBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.btnTrySoundPlay = new System.Windows.Forms.Button();
            this.coBoxTxtPath = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.treeListSound = new DevExpress.XtraTreeList.TreeList();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            this.gBoxSound.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListSound)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(400, 1);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 455);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(565, 29);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(485, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gBoxSound
            // 
            this.gBoxSound.Controls.Add(this.btnSelectFile);
            this.gBoxSound.Controls.Add(this.btnTrySoundPlay);
            this.gBoxSound.Controls.Add(this.coBoxTxtPath);
            this.gBoxSound.Controls.Add(this.label1);
            this.gBoxSound.Controls.Add(this.treeListSound);
            this.gBoxSound.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxSound.Location = new System.Drawing.Point(3, 3);
            this.gBoxSound.Name = "gBoxSound";
            this.gBoxSound.Size = new System.Drawing.Size(565, 436);
            this.gBoxSound.TabIndex = 0;
            this.gBoxSound.TabStop = false;
            this.gBoxSound.Text = "声音事件";
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(105, 397);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(77, 25);
            this.btnSelectFile.TabIndex = 6;
            this.btnSelectFile.Text = "浏览(&B)";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            // 
            // btnTrySoundPlay
            // 
            this.btnTrySoundPlay.Location = new System.Drawing.Point(20, 397);
            this.btnTrySoundPlay.Name = "btnTrySoundPlay";
            this.btnTrySoundPlay.Size = new System.Drawing.Size(77, 25);
            this.btnTrySoundPlay.TabIndex = 5;
            this.btnTrySoundPlay.Text = "演示(&P)";
            this.btnTrySoundPlay.UseVisualStyleBackColor = true;
            // 
            // coBoxTxtPath
            // 
            this.coBoxTxtPath.FormattingEnabled = true;
            this.coBoxTxtPath.Location = new System.Drawing.Point(20, 368);
            this.coBoxTxtPath.Name = "coBoxTxtPath";
            this.coBoxTxtPath.ValueMember = "Path";
            this.coBoxTxtPath.Size = new System.Drawing.Size(523, 26);
            this.coBoxTxtPath.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 348);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 18);
            this.label1.TabIndex = 3;
            this.label1.Text = "声音设置：";
            // 
            // treeListSound
            // 
            this.treeListSound.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListSound.Location = new System.Drawing.Point(20, 30);
            this.treeListSound.Name = "treeListSound";
            this.treeListSound.OptionsBehavior.AllowIndeterminateCheckState = true;
            this.treeListSound.OptionsBehavior.Editable = false;
            this.treeListSound.OptionsView.ShowCheckBoxes = true;
            this.treeListSound.OptionsView.ShowColumns = false;
            this.treeListSound.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.treeListSound.OptionsView.ShowHorzLines = false;
            this.treeListSound.OptionsView.ShowIndicator = false;
            this.treeListSound.OptionsView.ShowVertLines = false;
            this.treeListSound.SelectImageList = this.imageList1;
            this.treeListSound.Size = new System.Drawing.Size(523, 303);
            this.treeListSound.TabIndex = 2;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "SoundIcon.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gBoxSound, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 17);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(571, 487);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // SoundSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SoundSettingsUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.panel1.ResumeLayout(false);
            this.gBoxSound.ResumeLayout(false);
            this.gBoxSound.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListSound)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gBoxSound;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraTreeList.TreeList treeListSound;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox coBoxTxtPath;
        private System.Windows.Forms.Button btnTrySoundPlay;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.ImageList imageList1;
    }
}
