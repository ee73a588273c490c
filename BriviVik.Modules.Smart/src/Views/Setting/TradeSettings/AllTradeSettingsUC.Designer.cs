using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Views.Setting.TradeSettings
{
    partial class AllTradeSettingsUC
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkDisplayThousand = new System.Windows.Forms.CheckBox();
            this.gBoxAccount = new System.Windows.Forms.GroupBox();
            this.chkTradeIsScroll = new System.Windows.Forms.CheckBox();
            this.chkShowOrderPmt = new System.Windows.Forms.CheckBox();
            this.chkOrderFillInfo = new System.Windows.Forms.CheckBox();
            this.chkTradeAutoLogin = new System.Windows.Forms.CheckBox();
            this.gBoxTradeSet = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxDalnoTia = new System.Windows.Forms.GroupBox();
            this.chkZXJJZ = new System.Windows.Forms.CheckBox();
            this.chkXDQR = new System.Windows.Forms.CheckBox();
            this.chkCJTS = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelStockMarket = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.chkStockSet = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.timeStockLogout = new DevExpress.XtraEditors.TimeEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.timeStockLogin = new DevExpress.XtraEditors.TimeEdit();
            this.label14 = new System.Windows.Forms.Label();
            this.panelFutureMarket = new System.Windows.Forms.Panel();
            this.tpFutureMarket = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chkTradeSet1 = new System.Windows.Forms.CheckBox();
            this.chkTradeSet2 = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.timeEditEndLogout1 = new DevExpress.XtraEditors.TimeEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.timeEditLogin1 = new DevExpress.XtraEditors.TimeEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.timeEditEndLogout2 = new DevExpress.XtraEditors.TimeEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.timeEditLogin2 = new DevExpress.XtraEditors.TimeEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.btnAccountSet = new System.Windows.Forms.Button();
            this.combMarkerType = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.gBoxAccount.SuspendLayout();
            this.gBoxTradeSet.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxDalnoTia.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelStockMarket.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeStockLogout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeStockLogin.Properties)).BeginInit();
            this.panelFutureMarket.SuspendLayout();
            this.tpFutureMarket.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditEndLogout1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditLogin1.Properties)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditEndLogout2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditLogin2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(400, 51);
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
            this.panel1.Location = new System.Drawing.Point(3, 405);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(565, 79);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(485, 51);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkDisplayThousand
            // 
            this.chkDisplayThousand.AutoSize = true;
            this.chkDisplayThousand.Location = new System.Drawing.Point(17, 21);
            this.chkDisplayThousand.Name = "chkDisplayThousand";
            this.chkDisplayThousand.Size = new System.Drawing.Size(214, 22);
            this.chkDisplayThousand.TabIndex = 2;
            this.chkDisplayThousand.Text = "资金账户千分位分隔符";
            this.chkDisplayThousand.UseVisualStyleBackColor = true;
            // 
            // gBoxAccount
            // 
            this.gBoxAccount.Controls.Add(this.chkDisplayThousand);
            this.gBoxAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxAccount.Location = new System.Drawing.Point(3, 165);
            this.gBoxAccount.Name = "gBoxAccount";
            this.gBoxAccount.Size = new System.Drawing.Size(565, 48);
            this.gBoxAccount.TabIndex = 2;
            this.gBoxAccount.TabStop = false;
            this.gBoxAccount.Text = "资金账户面板设置";
            // 
            // chkTradeIsScroll
            // 
            this.chkTradeIsScroll.AutoSize = true;
            this.chkTradeIsScroll.Location = new System.Drawing.Point(357, 44);
            this.chkTradeIsScroll.Name = "chkTradeIsScroll";
            this.chkTradeIsScroll.Size = new System.Drawing.Size(160, 22);
            this.chkTradeIsScroll.TabIndex = 3;
            this.chkTradeIsScroll.Text = "盘口最新价居中";
            this.chkTradeIsScroll.UseVisualStyleBackColor = true;
            // 
            // chkShowOrderPmt
            // 
            this.chkShowOrderPmt.AutoSize = true;
            this.chkShowOrderPmt.Location = new System.Drawing.Point(357, 21);
            this.chkShowOrderPmt.Name = "chkShowOrderPmt";
            this.chkShowOrderPmt.Size = new System.Drawing.Size(160, 22);
            this.chkShowOrderPmt.TabIndex = 2;
            this.chkShowOrderPmt.Text = "手动下单需确认";
            this.chkShowOrderPmt.UseVisualStyleBackColor = true;
            // 
            // chkOrderFillInfo
            // 
            this.chkOrderFillInfo.AutoSize = true;
            this.chkOrderFillInfo.Location = new System.Drawing.Point(17, 44);
            this.chkOrderFillInfo.Name = "chkOrderFillInfo";
            this.chkOrderFillInfo.Size = new System.Drawing.Size(142, 22);
            this.chkOrderFillInfo.TabIndex = 1;
            this.chkOrderFillInfo.Text = "报单成交提示";
            this.chkOrderFillInfo.UseVisualStyleBackColor = true;
            // 
            // chkTradeAutoLogin
            // 
            this.chkTradeAutoLogin.AutoSize = true;
            this.chkTradeAutoLogin.Location = new System.Drawing.Point(17, 21);
            this.chkTradeAutoLogin.Name = "chkTradeAutoLogin";
            this.chkTradeAutoLogin.Size = new System.Drawing.Size(178, 22);
            this.chkTradeAutoLogin.TabIndex = 0;
            this.chkTradeAutoLogin.Text = "自动登录交易账号";
            this.chkTradeAutoLogin.UseVisualStyleBackColor = true;
            // 
            // gBoxTradeSet
            // 
            this.gBoxTradeSet.Controls.Add(this.chkTradeIsScroll);
            this.gBoxTradeSet.Controls.Add(this.chkShowOrderPmt);
            this.gBoxTradeSet.Controls.Add(this.chkOrderFillInfo);
            this.gBoxTradeSet.Controls.Add(this.chkTradeAutoLogin);
            this.gBoxTradeSet.Location = new System.Drawing.Point(3, 3);
            this.gBoxTradeSet.Name = "gBoxTradeSet";
            this.gBoxTradeSet.Size = new System.Drawing.Size(565, 70);
            this.gBoxTradeSet.TabIndex = 0;
            this.gBoxTradeSet.TabStop = false;
            this.gBoxTradeSet.Text = "交易设置";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gBoxTradeSet, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxDalnoTia, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.gBoxAccount, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 17);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(571, 487);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // groupBoxDalnoTia
            // 
            this.groupBoxDalnoTia.Controls.Add(this.chkZXJJZ);
            this.groupBoxDalnoTia.Controls.Add(this.chkXDQR);
            this.groupBoxDalnoTia.Controls.Add(this.chkCJTS);
            this.groupBoxDalnoTia.Location = new System.Drawing.Point(3, 79);
            this.groupBoxDalnoTia.Name = "groupBoxDalnoTia";
            this.groupBoxDalnoTia.Size = new System.Drawing.Size(565, 70);
            this.groupBoxDalnoTia.TabIndex = 4;
            this.groupBoxDalnoTia.TabStop = false;
            this.groupBoxDalnoTia.Text = "交易设置";
            // 
            // chkZXJJZ
            // 
            this.chkZXJJZ.AutoSize = true;
            this.chkZXJJZ.Location = new System.Drawing.Point(386, 20);
            this.chkZXJJZ.Name = "chkZXJJZ";
            this.chkZXJJZ.Size = new System.Drawing.Size(160, 22);
            this.chkZXJJZ.TabIndex = 3;
            this.chkZXJJZ.Text = "盘口最新价居中";
            this.chkZXJJZ.UseVisualStyleBackColor = true;
            // 
            // chkXDQR
            // 
            this.chkXDQR.AutoSize = true;
            this.chkXDQR.Location = new System.Drawing.Point(14, 44);
            this.chkXDQR.Name = "chkXDQR";
            this.chkXDQR.Size = new System.Drawing.Size(160, 22);
            this.chkXDQR.TabIndex = 2;
            this.chkXDQR.Text = "手动下单需确认";
            this.chkXDQR.UseVisualStyleBackColor = true;
            // 
            // chkCJTS
            // 
            this.chkCJTS.AutoSize = true;
            this.chkCJTS.Location = new System.Drawing.Point(14, 20);
            this.chkCJTS.Name = "chkCJTS";
            this.chkCJTS.Size = new System.Drawing.Size(142, 22);
            this.chkCJTS.TabIndex = 1;
            this.chkCJTS.Text = "报单成交提示";
            this.chkCJTS.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panelStockMarket);
            this.groupBox1.Controls.Add(this.panelFutureMarket);
            this.groupBox1.Controls.Add(this.btnAccountSet);
            this.groupBox1.Controls.Add(this.combMarkerType);
            this.groupBox1.Location = new System.Drawing.Point(3, 229);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(565, 160);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "定时任务";
            // 
            // panelStockMarket
            // 
            this.panelStockMarket.Controls.Add(this.tableLayoutPanel2);
            this.panelStockMarket.Location = new System.Drawing.Point(17, 54);
            this.panelStockMarket.Name = "panelStockMarket";
            this.panelStockMarket.Size = new System.Drawing.Size(533, 60);
            this.panelStockMarket.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 6F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tableLayoutPanel2.Controls.Add(this.label9, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label10, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.chkStockSet, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label11, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel6, 2, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(533, 60);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(36, 1);
            this.label9.Name = "label9";
            this.label9.Padding = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.label9.Size = new System.Drawing.Size(36, 28);
            this.label9.TabIndex = 0;
            this.label9.Text = "序号";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(84, 1);
            this.label10.Name = "label10";
            this.label10.Padding = new System.Windows.Forms.Padding(7);
            this.label10.Size = new System.Drawing.Size(94, 28);
            this.label10.TabIndex = 1;
            this.label10.Text = "定时任务";
            // 
            // chkStockSet
            // 
            this.chkStockSet.AutoSize = true;
            this.chkStockSet.Location = new System.Drawing.Point(4, 33);
            this.chkStockSet.Name = "chkStockSet";
            this.chkStockSet.Padding = new System.Windows.Forms.Padding(4);
            this.chkStockSet.Size = new System.Drawing.Size(25, 28);
            this.chkStockSet.TabIndex = 2;
            this.chkStockSet.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(36, 30);
            this.label11.Name = "label11";
            this.label11.Padding = new System.Windows.Forms.Padding(5);
            this.label11.Size = new System.Drawing.Size(27, 28);
            this.label11.TabIndex = 4;
            this.label11.Text = "1";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.timeStockLogout);
            this.panel6.Controls.Add(this.label13);
            this.panel6.Controls.Add(this.timeStockLogin);
            this.panel6.Controls.Add(this.label14);
            this.panel6.Location = new System.Drawing.Point(84, 33);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(445, 25);
            this.panel6.TabIndex = 6;
            // 
            // timeStockLogout
            // 
            this.timeStockLogout.EditValue = new System.DateTime(2020, 2, 28, 0, 0, 0, 0);
            this.timeStockLogout.Location = new System.Drawing.Point(300, 1);
            this.timeStockLogout.Name = "timeStockLogout";
            this.timeStockLogout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeStockLogout.Properties.Mask.EditMask = "HH:mm:ss";
            this.timeStockLogout.Size = new System.Drawing.Size(100, 28);
            this.timeStockLogout.TabIndex = 3;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(210, 2);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(134, 18);
            this.label13.TabIndex = 2;
            this.label13.Text = "结束登出时间：";
            // 
            // timeStockLogin
            // 
            this.timeStockLogin.EditValue = new System.DateTime(2020, 2, 28, 0, 0, 0, 0);
            this.timeStockLogin.Location = new System.Drawing.Point(93, 1);
            this.timeStockLogin.Name = "timeStockLogin";
            this.timeStockLogin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeStockLogin.Properties.Mask.EditMask = "HH:mm:ss";
            this.timeStockLogin.Size = new System.Drawing.Size(100, 28);
            this.timeStockLogin.TabIndex = 1;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(4, 2);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(134, 18);
            this.label14.TabIndex = 0;
            this.label14.Text = "开始登录时间：";
            // 
            // panelFutureMarket
            // 
            this.panelFutureMarket.Controls.Add(this.tpFutureMarket);
            this.panelFutureMarket.Location = new System.Drawing.Point(17, 54);
            this.panelFutureMarket.Name = "panelFutureMarket";
            this.panelFutureMarket.Size = new System.Drawing.Size(533, 96);
            this.panelFutureMarket.TabIndex = 2;
            // 
            // tpFutureMarket
            // 
            this.tpFutureMarket.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tpFutureMarket.ColumnCount = 3;
            this.tpFutureMarket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 6F));
            this.tpFutureMarket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9F));
            this.tpFutureMarket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tpFutureMarket.Controls.Add(this.label1, 1, 0);
            this.tpFutureMarket.Controls.Add(this.label2, 2, 0);
            this.tpFutureMarket.Controls.Add(this.chkTradeSet1, 0, 1);
            this.tpFutureMarket.Controls.Add(this.chkTradeSet2, 0, 2);
            this.tpFutureMarket.Controls.Add(this.label3, 1, 1);
            this.tpFutureMarket.Controls.Add(this.label4, 1, 2);
            this.tpFutureMarket.Controls.Add(this.panel3, 2, 1);
            this.tpFutureMarket.Controls.Add(this.panel4, 2, 2);
            this.tpFutureMarket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpFutureMarket.Location = new System.Drawing.Point(0, 0);
            this.tpFutureMarket.Name = "tpFutureMarket";
            this.tpFutureMarket.RowCount = 3;
            this.tpFutureMarket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tpFutureMarket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tpFutureMarket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tpFutureMarket.Size = new System.Drawing.Size(533, 96);
            this.tpFutureMarket.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 1);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(5, 7, 5, 7);
            this.label1.Size = new System.Drawing.Size(36, 28);
            this.label1.TabIndex = 0;
            this.label1.Text = "序号";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(84, 1);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(7);
            this.label2.Size = new System.Drawing.Size(94, 28);
            this.label2.TabIndex = 1;
            this.label2.Text = "定时任务";
            // 
            // chkTradeSet1
            // 
            this.chkTradeSet1.AutoSize = true;
            this.chkTradeSet1.Location = new System.Drawing.Point(4, 33);
            this.chkTradeSet1.Name = "chkTradeSet1";
            this.chkTradeSet1.Padding = new System.Windows.Forms.Padding(4);
            this.chkTradeSet1.Size = new System.Drawing.Size(25, 26);
            this.chkTradeSet1.TabIndex = 2;
            this.chkTradeSet1.UseVisualStyleBackColor = true;
            // 
            // chkTradeSet2
            // 
            this.chkTradeSet2.AutoSize = true;
            this.chkTradeSet2.Location = new System.Drawing.Point(4, 66);
            this.chkTradeSet2.Name = "chkTradeSet2";
            this.chkTradeSet2.Padding = new System.Windows.Forms.Padding(4);
            this.chkTradeSet2.Size = new System.Drawing.Size(25, 26);
            this.chkTradeSet2.TabIndex = 3;
            this.chkTradeSet2.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 30);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(5);
            this.label3.Size = new System.Drawing.Size(27, 28);
            this.label3.TabIndex = 4;
            this.label3.Text = "1";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(36, 63);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(5);
            this.label4.Size = new System.Drawing.Size(27, 28);
            this.label4.TabIndex = 5;
            this.label4.Text = "2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.timeEditEndLogout1);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.timeEditLogin1);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Location = new System.Drawing.Point(84, 33);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(445, 25);
            this.panel3.TabIndex = 6;
            // 
            // timeEditEndLogout1
            // 
            this.timeEditEndLogout1.EditValue = new System.DateTime(2020, 2, 28, 0, 0, 0, 0);
            this.timeEditEndLogout1.Location = new System.Drawing.Point(300, 1);
            this.timeEditEndLogout1.Name = "timeEditEndLogout1";
            this.timeEditEndLogout1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeEditEndLogout1.Properties.Mask.EditMask = "HH:mm:ss";
            this.timeEditEndLogout1.Size = new System.Drawing.Size(100, 28);
            this.timeEditEndLogout1.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(210, 2);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(134, 18);
            this.label6.TabIndex = 2;
            this.label6.Text = "结束登出时间：";
            // 
            // timeEditLogin1
            // 
            this.timeEditLogin1.EditValue = new System.DateTime(2020, 2, 28, 0, 0, 0, 0);
            this.timeEditLogin1.Location = new System.Drawing.Point(93, 1);
            this.timeEditLogin1.Name = "timeEditLogin1";
            this.timeEditLogin1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeEditLogin1.Properties.Mask.EditMask = "HH:mm:ss";
            this.timeEditLogin1.Size = new System.Drawing.Size(100, 28);
            this.timeEditLogin1.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 2);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(134, 18);
            this.label5.TabIndex = 0;
            this.label5.Text = "开始登录时间：";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Location = new System.Drawing.Point(84, 66);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(445, 25);
            this.panel4.TabIndex = 7;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.timeEditEndLogout2);
            this.panel5.Controls.Add(this.label7);
            this.panel5.Controls.Add(this.timeEditLogin2);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(445, 25);
            this.panel5.TabIndex = 7;
            // 
            // timeEditEndLogout2
            // 
            this.timeEditEndLogout2.EditValue = new System.DateTime(2020, 2, 28, 0, 0, 0, 0);
            this.timeEditEndLogout2.Location = new System.Drawing.Point(300, 1);
            this.timeEditEndLogout2.Name = "timeEditEndLogout2";
            this.timeEditEndLogout2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeEditEndLogout2.Properties.Mask.EditMask = "HH:mm:ss";
            this.timeEditEndLogout2.Size = new System.Drawing.Size(100, 28);
            this.timeEditEndLogout2.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(210, 2);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(134, 18);
            this.label7.TabIndex = 2;
            this.label7.Text = "结束登出时间：";
            // 
            // timeEditLogin2
            // 
            this.timeEditLogin2.EditValue = new System.DateTime(2020, 2, 28, 0, 0, 0, 0);
            this.timeEditLogin2.Location = new System.Drawing.Point(93, 1);
            this.timeEditLogin2.Name = "timeEditLogin2";
            this.timeEditLogin2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeEditLogin2.Properties.Mask.EditMask = "HH:mm:ss";
            this.timeEditLogin2.Size = new System.Drawing.Size(100, 28);
            this.timeEditLogin2.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 2);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(134, 18);
            this.label8.TabIndex = 0;
            this.label8.Text = "开始登录时间：";
            // 
            // btnAccountSet
            // 
            this.btnAccountSet.Location = new System.Drawing.Point(473, 18);
            this.btnAccountSet.Name = "btnAccountSet";
            this.btnAccountSet.Size = new System.Drawing.Size(77, 25);
            this.btnAccountSet.TabIndex = 1;
            this.btnAccountSet.Text = "账户设置";
            this.btnAccountSet.UseVisualStyleBackColor = true;
            // 
            // combMarkerType
            // 
            this.combMarkerType.DisplayMember = "Description";
            this.combMarkerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combMarkerType.FormattingEnabled = true;
            this.combMarkerType.Location = new System.Drawing.Point(17, 20);
            this.combMarkerType.Name = "combMarkerType";
            this.combMarkerType.Size = new System.Drawing.Size(121, 26);
            this.combMarkerType.TabIndex = 0;
            this.combMarkerType.ValueMember = "Value";
            // 
            // AllTradeSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AllTradeSettingsUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.panel1.ResumeLayout(false);
            this.gBoxAccount.ResumeLayout(false);
            this.gBoxAccount.PerformLayout();
            this.gBoxTradeSet.ResumeLayout(false);
            this.gBoxTradeSet.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxDalnoTia.ResumeLayout(false);
            this.groupBoxDalnoTia.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panelStockMarket.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeStockLogout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeStockLogin.Properties)).EndInit();
            this.panelFutureMarket.ResumeLayout(false);
            this.tpFutureMarket.ResumeLayout(false);
            this.tpFutureMarket.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditEndLogout1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditLogin1.Properties)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditEndLogout2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditLogin2.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkDisplayThousand;
        private GroupBox gBoxAccount;
        private System.Windows.Forms.CheckBox chkTradeIsScroll;
        private System.Windows.Forms.CheckBox chkShowOrderPmt;
        private System.Windows.Forms.CheckBox chkOrderFillInfo;
        private System.Windows.Forms.CheckBox chkTradeAutoLogin;
        private GroupBox gBoxTradeSet;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxDalnoTia;
        private System.Windows.Forms.CheckBox chkZXJJZ;
        private System.Windows.Forms.CheckBox chkXDQR;
        private System.Windows.Forms.CheckBox chkCJTS;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelStockMarket;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox chkStockSet;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel panel6;
        private DevExpress.XtraEditors.TimeEdit timeStockLogout;
        private System.Windows.Forms.Label label13;
        private DevExpress.XtraEditors.TimeEdit timeStockLogin;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panelFutureMarket;
        private System.Windows.Forms.TableLayoutPanel tpFutureMarket;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkTradeSet1;
        private System.Windows.Forms.CheckBox chkTradeSet2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.TimeEdit timeEditEndLogout1;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraEditors.TimeEdit timeEditLogin1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private DevExpress.XtraEditors.TimeEdit timeEditEndLogout2;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraEditors.TimeEdit timeEditLogin2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnAccountSet;
        private System.Windows.Forms.ComboBox combMarkerType;
    }
}
