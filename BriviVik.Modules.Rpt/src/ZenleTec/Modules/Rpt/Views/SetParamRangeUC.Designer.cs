namespace ZenleTec.Modules.Rpt.Views
{
    partial class SetParamRangeUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkEnableOrignal = new System.Windows.Forms.CheckBox();
            this.tlpRange = new System.Windows.Forms.TableLayoutPanel();
            this.flpTarget = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbSequenceType = new System.Windows.Forms.ComboBox();
            this.lblSample = new System.Windows.Forms.Label();
            this.flpARITHMETIC = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.edtMin = new DevExpress.XtraEditors.SpinEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.edtMax = new DevExpress.XtraEditors.SpinEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.edtStep = new DevExpress.XtraEditors.SpinEdit();
            this.tlpGEOMETRIC = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.edtGEOMETRICBeginSeq = new DevExpress.XtraEditors.SpinEdit();
            this.edtGEOMETRICEndSeq = new DevExpress.XtraEditors.SpinEdit();
            this.edtGEOMETRICFirst = new DevExpress.XtraEditors.SpinEdit();
            this.edtGEOMETRICRate = new DevExpress.XtraEditors.SpinEdit();
            this.flpFIBONACCI = new System.Windows.Forms.FlowLayoutPanel();
            this.label10 = new System.Windows.Forms.Label();
            this.edtFIBONACCIBeginSeq = new DevExpress.XtraEditors.SpinEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.edtFIBONACCIEndSeq = new DevExpress.XtraEditors.SpinEdit();
            this.label12 = new System.Windows.Forms.Label();
            this.edtFIBONACCIRate = new DevExpress.XtraEditors.SpinEdit();
            this.txtStrArrayNums = new System.Windows.Forms.TextBox();
            this.tlpProgressiveDiff = new System.Windows.Forms.TableLayoutPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label19 = new System.Windows.Forms.Label();
            this.edtProgressiveDiffMax = new DevExpress.XtraEditors.SpinEdit();
            this.label20 = new System.Windows.Forms.Label();
            this.edtProgressiveDiffStep = new DevExpress.XtraEditors.SpinEdit();
            this.edtProgressiveDiffBaseValue = new DevExpress.XtraEditors.SpinEdit();
            this.edtProgressiveDiffRate = new DevExpress.XtraEditors.SpinEdit();
            this.edtProgressiveDiffSample = new DevExpress.XtraEditors.SpinEdit();
            this.edtProgressiveDiffDigit = new DevExpress.XtraEditors.SpinEdit();
            this.edtProgressiveDiffMin = new DevExpress.XtraEditors.SpinEdit();
            this.edtOrignal = new DevExpress.XtraEditors.SpinEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tlpRange.SuspendLayout();
            this.flpTarget.SuspendLayout();
            this.flpARITHMETIC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtStep.Properties)).BeginInit();
            this.tlpGEOMETRIC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICBeginSeq.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICEndSeq.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICFirst.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICRate.Properties)).BeginInit();
            this.flpFIBONACCI.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtFIBONACCIBeginSeq.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtFIBONACCIEndSeq.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtFIBONACCIRate.Properties)).BeginInit();
            this.tlpProgressiveDiff.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffStep.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffBaseValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffSample.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffDigit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtOrignal.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkEnableOrignal, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpRange, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.edtOrignal, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(576, 276);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.btnRestore);
            this.flowLayoutPanel2.Controls.Add(this.btnOK);
            this.flowLayoutPanel2.Controls.Add(this.btnCancel);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(330, 244);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(243, 29);
            this.flowLayoutPanel2.TabIndex = 5;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(3, 3);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(75, 23);
            this.btnRestore.TabIndex = 2;
            this.btnRestore.Text = "恢复默认";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(84, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(165, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkEnableOrignal
            // 
            this.chkEnableOrignal.AutoSize = true;
            this.chkEnableOrignal.Location = new System.Drawing.Point(13, 3);
            this.chkEnableOrignal.Name = "chkEnableOrignal";
            this.chkEnableOrignal.Size = new System.Drawing.Size(150, 16);
            this.chkEnableOrignal.TabIndex = 0;
            this.chkEnableOrignal.Text = "仅修改该参数的初始值:";
            this.chkEnableOrignal.UseVisualStyleBackColor = true;
            // 
            // tlpRange
            // 
            this.tlpRange.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tlpRange, 2);
            this.tlpRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRange.Controls.Add(this.flpTarget, 0, 0);
            this.tlpRange.Controls.Add(this.flpARITHMETIC, 1, 1);
            this.tlpRange.Controls.Add(this.tlpGEOMETRIC, 1, 2);
            this.tlpRange.Controls.Add(this.flpFIBONACCI, 1, 3);
            this.tlpRange.Controls.Add(this.txtStrArrayNums, 1, 4);
            this.tlpRange.Controls.Add(this.tlpProgressiveDiff, 1, 5);
            this.tlpRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpRange.Location = new System.Drawing.Point(10, 26);
            this.tlpRange.Margin = new System.Windows.Forms.Padding(0);
            this.tlpRange.Name = "tlpRange";
            this.tlpRange.RowCount = 7;
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpRange.Size = new System.Drawing.Size(566, 215);
            this.tlpRange.TabIndex = 3;
            // 
            // flpTarget
            // 
            this.flpTarget.AutoSize = true;
            this.tlpRange.SetColumnSpan(this.flpTarget, 2);
            this.flpTarget.Controls.Add(this.label1);
            this.flpTarget.Controls.Add(this.cmbSequenceType);
            this.flpTarget.Controls.Add(this.lblSample);
            this.flpTarget.Location = new System.Drawing.Point(0, 0);
            this.flpTarget.Margin = new System.Windows.Forms.Padding(0);
            this.flpTarget.Name = "flpTarget";
            this.flpTarget.Size = new System.Drawing.Size(333, 26);
            this.flpTarget.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "优化设置:";
            // 
            // cmbSequenceType
            // 
            this.cmbSequenceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSequenceType.FormattingEnabled = true;
            this.cmbSequenceType.Location = new System.Drawing.Point(68, 3);
            this.cmbSequenceType.Name = "cmbSequenceType";
            this.cmbSequenceType.Size = new System.Drawing.Size(161, 20);
            this.cmbSequenceType.TabIndex = 3;
            // 
            // lblSample
            // 
            this.lblSample.AutoSize = true;
            this.lblSample.Location = new System.Drawing.Point(235, 6);
            this.lblSample.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new System.Drawing.Size(95, 12);
            this.lblSample.TabIndex = 2;
            this.lblSample.Text = "示例: 1,2,3,4,5";
            // 
            // flpARITHMETIC
            // 
            this.flpARITHMETIC.Controls.Add(this.label2);
            this.flpARITHMETIC.Controls.Add(this.edtMin);
            this.flpARITHMETIC.Controls.Add(this.label3);
            this.flpARITHMETIC.Controls.Add(this.edtMax);
            this.flpARITHMETIC.Controls.Add(this.label4);
            this.flpARITHMETIC.Controls.Add(this.edtStep);
            this.flpARITHMETIC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpARITHMETIC.Location = new System.Drawing.Point(20, 26);
            this.flpARITHMETIC.Margin = new System.Windows.Forms.Padding(0);
            this.flpARITHMETIC.Name = "flpARITHMETIC";
            this.flpARITHMETIC.Size = new System.Drawing.Size(546, 28);
            this.flpARITHMETIC.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 6);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "最小值:";
            // 
            // edtMin
            // 
            this.edtMin.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtMin.Location = new System.Drawing.Point(56, 3);
            this.edtMin.Name = "edtMin";
            this.edtMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtMin.Size = new System.Drawing.Size(100, 20);
            this.edtMin.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(162, 6);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "最大值:";
            // 
            // edtMax
            // 
            this.edtMax.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtMax.Location = new System.Drawing.Point(215, 3);
            this.edtMax.Name = "edtMax";
            this.edtMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtMax.Size = new System.Drawing.Size(100, 20);
            this.edtMax.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(321, 6);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "步长:";
            // 
            // edtStep
            // 
            this.edtStep.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtStep.Location = new System.Drawing.Point(362, 3);
            this.edtStep.Name = "edtStep";
            this.edtStep.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtStep.Size = new System.Drawing.Size(100, 20);
            this.edtStep.TabIndex = 8;
            // 
            // tlpGEOMETRIC
            // 
            this.tlpGEOMETRIC.ColumnCount = 5;
            this.tlpGEOMETRIC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGEOMETRIC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGEOMETRIC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGEOMETRIC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGEOMETRIC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGEOMETRIC.Controls.Add(this.label5, 0, 0);
            this.tlpGEOMETRIC.Controls.Add(this.label6, 2, 0);
            this.tlpGEOMETRIC.Controls.Add(this.label7, 4, 0);
            this.tlpGEOMETRIC.Controls.Add(this.label8, 0, 1);
            this.tlpGEOMETRIC.Controls.Add(this.label9, 2, 1);
            this.tlpGEOMETRIC.Controls.Add(this.edtGEOMETRICBeginSeq, 1, 0);
            this.tlpGEOMETRIC.Controls.Add(this.edtGEOMETRICEndSeq, 3, 0);
            this.tlpGEOMETRIC.Controls.Add(this.edtGEOMETRICFirst, 1, 1);
            this.tlpGEOMETRIC.Controls.Add(this.edtGEOMETRICRate, 3, 1);
            this.tlpGEOMETRIC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGEOMETRIC.Location = new System.Drawing.Point(20, 52);
            this.tlpGEOMETRIC.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGEOMETRIC.Name = "tlpGEOMETRIC";
            this.tlpGEOMETRIC.RowCount = 2;
            this.tlpGEOMETRIC.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGEOMETRIC.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGEOMETRIC.Size = new System.Drawing.Size(546, 54);
            this.tlpGEOMETRIC.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Right;
            this.label5.Location = new System.Drawing.Point(21, 6);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "第";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(150, 6);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "项到第";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 32);
            this.label8.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 12);
            this.label8.TabIndex = 5;
            this.label8.Text = "首项:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(150, 32);
            this.label9.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 12);
            this.label9.TabIndex = 7;
            this.label9.Text = "比率:";
            // 
            // edtGEOMETRICBeginSeq
            // 
            this.edtGEOMETRICBeginSeq.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtGEOMETRICBeginSeq.Location = new System.Drawing.Point(44, 3);
            this.edtGEOMETRICBeginSeq.Name = "edtGEOMETRICBeginSeq";
            this.edtGEOMETRICBeginSeq.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtGEOMETRICBeginSeq.Size = new System.Drawing.Size(100, 20);
            this.edtGEOMETRICBeginSeq.TabIndex = 9;
            // 
            // edtGEOMETRICEndSeq
            // 
            this.edtGEOMETRICEndSeq.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtGEOMETRICEndSeq.Location = new System.Drawing.Point(197, 3);
            this.edtGEOMETRICEndSeq.Name = "edtGEOMETRICEndSeq";
            this.edtGEOMETRICEndSeq.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtGEOMETRICEndSeq.Size = new System.Drawing.Size(92, 20);
            this.edtGEOMETRICEndSeq.TabIndex = 10;
            // 
            // edtGEOMETRICFirst
            // 
            this.edtGEOMETRICFirst.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtGEOMETRICFirst.Location = new System.Drawing.Point(44, 29);
            this.edtGEOMETRICFirst.Name = "edtGEOMETRICFirst";
            this.edtGEOMETRICFirst.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtGEOMETRICFirst.Size = new System.Drawing.Size(100, 20);
            this.edtGEOMETRICFirst.TabIndex = 11;
            // 
            // edtGEOMETRICRate
            // 
            this.edtGEOMETRICRate.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtGEOMETRICRate.Location = new System.Drawing.Point(197, 29);
            this.edtGEOMETRICRate.Name = "edtGEOMETRICRate";
            this.edtGEOMETRICRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtGEOMETRICRate.Size = new System.Drawing.Size(92, 20);
            this.edtGEOMETRICRate.TabIndex = 12;
            // 
            // flpFIBONACCI
            // 
            this.flpFIBONACCI.Controls.Add(this.label10);
            this.flpFIBONACCI.Controls.Add(this.edtFIBONACCIBeginSeq);
            this.flpFIBONACCI.Controls.Add(this.label11);
            this.flpFIBONACCI.Controls.Add(this.edtFIBONACCIEndSeq);
            this.flpFIBONACCI.Controls.Add(this.label12);
            this.flpFIBONACCI.Controls.Add(this.edtFIBONACCIRate);
            this.flpFIBONACCI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpFIBONACCI.Location = new System.Drawing.Point(20, 104);
            this.flpFIBONACCI.Margin = new System.Windows.Forms.Padding(0);
            this.flpFIBONACCI.Name = "flpFIBONACCI";
            this.flpFIBONACCI.Size = new System.Drawing.Size(546, 28);
            this.flpFIBONACCI.TabIndex = 5;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 6);
            this.label10.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(17, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "第";
            // 
            // edtFIBONACCIBeginSeq
            // 
            this.edtFIBONACCIBeginSeq.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtFIBONACCIBeginSeq.Location = new System.Drawing.Point(26, 3);
            this.edtFIBONACCIBeginSeq.Name = "edtFIBONACCIBeginSeq";
            this.edtFIBONACCIBeginSeq.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtFIBONACCIBeginSeq.Size = new System.Drawing.Size(100, 20);
            this.edtFIBONACCIBeginSeq.TabIndex = 6;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(132, 6);
            this.label11.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 12);
            this.label11.TabIndex = 2;
            this.label11.Text = "项到第";
            // 
            // edtFIBONACCIEndSeq
            // 
            this.edtFIBONACCIEndSeq.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtFIBONACCIEndSeq.Location = new System.Drawing.Point(179, 3);
            this.edtFIBONACCIEndSeq.Name = "edtFIBONACCIEndSeq";
            this.edtFIBONACCIEndSeq.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtFIBONACCIEndSeq.Size = new System.Drawing.Size(100, 20);
            this.edtFIBONACCIEndSeq.TabIndex = 7;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(285, 6);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(101, 12);
            this.label12.TabIndex = 4;
            this.label12.Text = "项     比例因子:";
            // 
            // edtFIBONACCIRate
            // 
            this.edtFIBONACCIRate.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtFIBONACCIRate.Location = new System.Drawing.Point(392, 3);
            this.edtFIBONACCIRate.Name = "edtFIBONACCIRate";
            this.edtFIBONACCIRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtFIBONACCIRate.Size = new System.Drawing.Size(100, 20);
            this.edtFIBONACCIRate.TabIndex = 8;
            // 
            // txtStrArrayNums
            // 
            this.txtStrArrayNums.AcceptsReturn = true;
            this.txtStrArrayNums.Location = new System.Drawing.Point(23, 133);
            this.txtStrArrayNums.Multiline = true;
            this.txtStrArrayNums.Name = "txtStrArrayNums";
            this.txtStrArrayNums.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtStrArrayNums.Size = new System.Drawing.Size(537, 66);
            this.txtStrArrayNums.TabIndex = 6;
            // 
            // tlpProgressiveDiff
            // 
            this.tlpProgressiveDiff.ColumnCount = 5;
            this.tlpProgressiveDiff.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpProgressiveDiff.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpProgressiveDiff.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpProgressiveDiff.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpProgressiveDiff.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpProgressiveDiff.Controls.Add(this.label13, 0, 0);
            this.tlpProgressiveDiff.Controls.Add(this.label14, 2, 0);
            this.tlpProgressiveDiff.Controls.Add(this.label15, 4, 0);
            this.tlpProgressiveDiff.Controls.Add(this.label16, 0, 1);
            this.tlpProgressiveDiff.Controls.Add(this.label17, 2, 1);
            this.tlpProgressiveDiff.Controls.Add(this.label18, 0, 2);
            this.tlpProgressiveDiff.Controls.Add(this.flowLayoutPanel1, 2, 2);
            this.tlpProgressiveDiff.Controls.Add(this.edtProgressiveDiffBaseValue, 1, 0);
            this.tlpProgressiveDiff.Controls.Add(this.edtProgressiveDiffRate, 3, 0);
            this.tlpProgressiveDiff.Controls.Add(this.edtProgressiveDiffSample, 1, 1);
            this.tlpProgressiveDiff.Controls.Add(this.edtProgressiveDiffDigit, 3, 1);
            this.tlpProgressiveDiff.Controls.Add(this.edtProgressiveDiffMin, 1, 2);
            this.tlpProgressiveDiff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpProgressiveDiff.Location = new System.Drawing.Point(20, 202);
            this.tlpProgressiveDiff.Margin = new System.Windows.Forms.Padding(0);
            this.tlpProgressiveDiff.Name = "tlpProgressiveDiff";
            this.tlpProgressiveDiff.RowCount = 3;
            this.tlpProgressiveDiff.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProgressiveDiff.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProgressiveDiff.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpProgressiveDiff.Size = new System.Drawing.Size(546, 82);
            this.tlpProgressiveDiff.TabIndex = 7;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 6);
            this.label13.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "基准值:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(162, 6);
            this.label14.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(83, 12);
            this.label14.TabIndex = 2;
            this.label14.Text = "上下浮动比例:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(357, 6);
            this.label15.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(11, 12);
            this.label15.TabIndex = 4;
            this.label15.Text = "%";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 32);
            this.label16.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(35, 12);
            this.label16.TabIndex = 5;
            this.label16.Text = "份数:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(162, 32);
            this.label17.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(83, 12);
            this.label17.TabIndex = 7;
            this.label17.Text = "小数精度位数:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 58);
            this.label18.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(47, 12);
            this.label18.TabIndex = 9;
            this.label18.Text = "最小值:";
            // 
            // flowLayoutPanel1
            // 
            this.tlpProgressiveDiff.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Controls.Add(this.label19);
            this.flowLayoutPanel1.Controls.Add(this.edtProgressiveDiffMax);
            this.flowLayoutPanel1.Controls.Add(this.label20);
            this.flowLayoutPanel1.Controls.Add(this.edtProgressiveDiffStep);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(159, 52);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(318, 28);
            this.flowLayoutPanel1.TabIndex = 11;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 6);
            this.label19.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(47, 12);
            this.label19.TabIndex = 0;
            this.label19.Text = "最大值:";
            // 
            // edtProgressiveDiffMax
            // 
            this.edtProgressiveDiffMax.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffMax.Location = new System.Drawing.Point(56, 3);
            this.edtProgressiveDiffMax.Name = "edtProgressiveDiffMax";
            this.edtProgressiveDiffMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffMax.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffMax.TabIndex = 4;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(162, 6);
            this.label20.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(47, 12);
            this.label20.TabIndex = 2;
            this.label20.Text = "  步长:";
            // 
            // edtProgressiveDiffStep
            // 
            this.edtProgressiveDiffStep.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffStep.Location = new System.Drawing.Point(215, 3);
            this.edtProgressiveDiffStep.Name = "edtProgressiveDiffStep";
            this.edtProgressiveDiffStep.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffStep.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffStep.TabIndex = 5;
            // 
            // edtProgressiveDiffBaseValue
            // 
            this.edtProgressiveDiffBaseValue.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffBaseValue.Location = new System.Drawing.Point(56, 3);
            this.edtProgressiveDiffBaseValue.Name = "edtProgressiveDiffBaseValue";
            this.edtProgressiveDiffBaseValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffBaseValue.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffBaseValue.TabIndex = 12;
            // 
            // edtProgressiveDiffRate
            // 
            this.edtProgressiveDiffRate.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffRate.Location = new System.Drawing.Point(251, 3);
            this.edtProgressiveDiffRate.Name = "edtProgressiveDiffRate";
            this.edtProgressiveDiffRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffRate.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffRate.TabIndex = 13;
            // 
            // edtProgressiveDiffSample
            // 
            this.edtProgressiveDiffSample.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffSample.Location = new System.Drawing.Point(56, 29);
            this.edtProgressiveDiffSample.Name = "edtProgressiveDiffSample";
            this.edtProgressiveDiffSample.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffSample.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffSample.TabIndex = 14;
            // 
            // edtProgressiveDiffDigit
            // 
            this.edtProgressiveDiffDigit.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffDigit.Location = new System.Drawing.Point(251, 29);
            this.edtProgressiveDiffDigit.Name = "edtProgressiveDiffDigit";
            this.edtProgressiveDiffDigit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffDigit.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffDigit.TabIndex = 15;
            // 
            // edtProgressiveDiffMin
            // 
            this.edtProgressiveDiffMin.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtProgressiveDiffMin.Location = new System.Drawing.Point(56, 55);
            this.edtProgressiveDiffMin.Name = "edtProgressiveDiffMin";
            this.edtProgressiveDiffMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtProgressiveDiffMin.Size = new System.Drawing.Size(100, 20);
            this.edtProgressiveDiffMin.TabIndex = 16;
            // 
            // edtOrignal
            // 
            this.edtOrignal.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.edtOrignal.Location = new System.Drawing.Point(169, 3);
            this.edtOrignal.Name = "edtOrignal";
            this.edtOrignal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtOrignal.Size = new System.Drawing.Size(100, 20);
            this.edtOrignal.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(295, 6);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "项";
            // 
            // SetParamRangeUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SetParamRangeUC";
            this.Size = new System.Drawing.Size(576, 200);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.tlpRange.ResumeLayout(false);
            this.tlpRange.PerformLayout();
            this.flpTarget.ResumeLayout(false);
            this.flpTarget.PerformLayout();
            this.flpARITHMETIC.ResumeLayout(false);
            this.flpARITHMETIC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtStep.Properties)).EndInit();
            this.tlpGEOMETRIC.ResumeLayout(false);
            this.tlpGEOMETRIC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICBeginSeq.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICEndSeq.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICFirst.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtGEOMETRICRate.Properties)).EndInit();
            this.flpFIBONACCI.ResumeLayout(false);
            this.flpFIBONACCI.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtFIBONACCIBeginSeq.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtFIBONACCIEndSeq.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtFIBONACCIRate.Properties)).EndInit();
            this.tlpProgressiveDiff.ResumeLayout(false);
            this.tlpProgressiveDiff.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffStep.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffBaseValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffSample.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffDigit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtProgressiveDiffMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtOrignal.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox chkEnableOrignal;
        private System.Windows.Forms.FlowLayoutPanel flpTarget;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbSequenceType;
        private System.Windows.Forms.Label lblSample;
        private System.Windows.Forms.TableLayoutPanel tlpRange;
        private System.Windows.Forms.FlowLayoutPanel flpARITHMETIC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TableLayoutPanel tlpGEOMETRIC;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.FlowLayoutPanel flpFIBONACCI;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtStrArrayNums;
        private System.Windows.Forms.TableLayoutPanel tlpProgressiveDiff;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRestore;
        private DevExpress.XtraEditors.SpinEdit edtOrignal;
        private DevExpress.XtraEditors.SpinEdit edtMin;
        private DevExpress.XtraEditors.SpinEdit edtMax;
        private DevExpress.XtraEditors.SpinEdit edtStep;
        private DevExpress.XtraEditors.SpinEdit edtGEOMETRICBeginSeq;
        private DevExpress.XtraEditors.SpinEdit edtGEOMETRICEndSeq;
        private DevExpress.XtraEditors.SpinEdit edtGEOMETRICFirst;
        private DevExpress.XtraEditors.SpinEdit edtGEOMETRICRate;
        private DevExpress.XtraEditors.SpinEdit edtFIBONACCIBeginSeq;
        private DevExpress.XtraEditors.SpinEdit edtFIBONACCIEndSeq;
        private DevExpress.XtraEditors.SpinEdit edtFIBONACCIRate;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffMax;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffStep;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffBaseValue;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffRate;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffSample;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffDigit;
        private DevExpress.XtraEditors.SpinEdit edtProgressiveDiffMin;
        private System.Windows.Forms.Label label7;
    }
}
