namespace BriviVik.Modules.KChart.Views.Chart
{
    partial class RegionStatisticsForm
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
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblPreClose = new System.Windows.Forms.Label();
            this.lblOpen = new System.Windows.Forms.Label();
            this.lblHigh = new System.Windows.Forms.Label();
            this.lblLow = new System.Windows.Forms.Label();
            this.lblClose = new System.Windows.Forms.Label();
            this.lblVol = new System.Windows.Forms.Label();
            this.lblTurnOver = new System.Windows.Forms.Label();
            this.txtPreClose = new System.Windows.Forms.TextBox();
            this.txtOpen = new System.Windows.Forms.TextBox();
            this.txtHigh = new System.Windows.Forms.TextBox();
            this.txtLow = new System.Windows.Forms.TextBox();
            this.txtClose = new System.Windows.Forms.TextBox();
            this.txtVol = new System.Windows.Forms.TextBox();
            this.txtTurnOver = new System.Windows.Forms.TextBox();
            this.panel1 = new LanroVik.PanelEx();
            this.lblBalancePVal = new System.Windows.Forms.Label();
            this.lblDownVal = new System.Windows.Forms.Label();
            this.lblUPVal = new System.Windows.Forms.Label();
            this.lblBalanceVal = new System.Windows.Forms.Label();
            this.lblVaginalVal = new System.Windows.Forms.Label();
            this.lblMaleVal = new System.Windows.Forms.Label();
            this.lblNaturalVal = new System.Windows.Forms.Label();
            this.lblCycelVal = new System.Windows.Forms.Label();
            this.lblBalanceP = new System.Windows.Forms.Label();
            this.lblDown = new System.Windows.Forms.Label();
            this.lblUP = new System.Windows.Forms.Label();
            this.lblBalance = new System.Windows.Forms.Label();
            this.lblVaginal = new System.Windows.Forms.Label();
            this.lblMale = new System.Windows.Forms.Label();
            this.lblNatural = new System.Windows.Forms.Label();
            this.lblCycle = new System.Windows.Forms.Label();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel2 = new LanroVik.PanelEx();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Location = new System.Drawing.Point(13, 16);
            this.lblStartTime.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(53, 12);
            this.lblStartTime.TabIndex = 0;
            this.lblStartTime.Text = "起始时间";
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Location = new System.Drawing.Point(13, 43);
            this.lblEndTime.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(53, 12);
            this.lblEndTime.TabIndex = 1;
            this.lblEndTime.Text = "终止时间";
            // 
            // lblPreClose
            // 
            this.lblPreClose.AutoSize = true;
            this.lblPreClose.Location = new System.Drawing.Point(13, 70);
            this.lblPreClose.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblPreClose.Name = "lblPreClose";
            this.lblPreClose.Size = new System.Drawing.Size(53, 12);
            this.lblPreClose.TabIndex = 2;
            this.lblPreClose.Text = "前收盘价";
            // 
            // lblOpen
            // 
            this.lblOpen.AutoSize = true;
            this.lblOpen.Location = new System.Drawing.Point(13, 97);
            this.lblOpen.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(41, 12);
            this.lblOpen.TabIndex = 3;
            this.lblOpen.Text = "开盘价";
            // 
            // lblHigh
            // 
            this.lblHigh.AutoSize = true;
            this.lblHigh.Location = new System.Drawing.Point(13, 124);
            this.lblHigh.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(41, 12);
            this.lblHigh.TabIndex = 4;
            this.lblHigh.Text = "最高价";
            // 
            // lblLow
            // 
            this.lblLow.AutoSize = true;
            this.lblLow.Location = new System.Drawing.Point(13, 151);
            this.lblLow.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(41, 12);
            this.lblLow.TabIndex = 5;
            this.lblLow.Text = "最低价";
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Location = new System.Drawing.Point(13, 178);
            this.lblClose.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(41, 12);
            this.lblClose.TabIndex = 6;
            this.lblClose.Text = "收盘价";
            // 
            // lblVol
            // 
            this.lblVol.AutoSize = true;
            this.lblVol.Location = new System.Drawing.Point(13, 205);
            this.lblVol.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblVol.Name = "lblVol";
            this.lblVol.Size = new System.Drawing.Size(41, 12);
            this.lblVol.TabIndex = 7;
            this.lblVol.Text = "成交量";
            // 
            // lblTurnOver
            // 
            this.lblTurnOver.AutoSize = true;
            this.lblTurnOver.Location = new System.Drawing.Point(13, 232);
            this.lblTurnOver.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.lblTurnOver.Name = "lblTurnOver";
            this.lblTurnOver.Size = new System.Drawing.Size(41, 12);
            this.lblTurnOver.TabIndex = 8;
            this.lblTurnOver.Text = "成交额";
            // 
            // txtPreClose
            // 
            this.txtPreClose.Location = new System.Drawing.Point(77, 66);
            this.txtPreClose.Name = "txtPreClose";
            this.txtPreClose.Size = new System.Drawing.Size(150, 21);
            this.txtPreClose.TabIndex = 12;
            this.txtPreClose.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtOpen
            // 
            this.txtOpen.Location = new System.Drawing.Point(77, 93);
            this.txtOpen.Name = "txtOpen";
            this.txtOpen.Size = new System.Drawing.Size(150, 21);
            this.txtOpen.TabIndex = 13;
            this.txtOpen.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtHigh
            // 
            this.txtHigh.Location = new System.Drawing.Point(77, 120);
            this.txtHigh.Name = "txtHigh";
            this.txtHigh.Size = new System.Drawing.Size(150, 21);
            this.txtHigh.TabIndex = 17;
            this.txtHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtLow
            // 
            this.txtLow.Location = new System.Drawing.Point(77, 147);
            this.txtLow.Name = "txtLow";
            this.txtLow.Size = new System.Drawing.Size(150, 21);
            this.txtLow.TabIndex = 14;
            this.txtLow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtClose
            // 
            this.txtClose.Location = new System.Drawing.Point(77, 174);
            this.txtClose.Name = "txtClose";
            this.txtClose.Size = new System.Drawing.Size(150, 21);
            this.txtClose.TabIndex = 15;
            this.txtClose.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVol
            // 
            this.txtVol.Location = new System.Drawing.Point(77, 201);
            this.txtVol.Name = "txtVol";
            this.txtVol.Size = new System.Drawing.Size(150, 21);
            this.txtVol.TabIndex = 16;
            this.txtVol.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTurnOver
            // 
            this.txtTurnOver.Location = new System.Drawing.Point(77, 228);
            this.txtTurnOver.Name = "txtTurnOver";
            this.txtTurnOver.Size = new System.Drawing.Size(150, 21);
            this.txtTurnOver.TabIndex = 18;
            this.txtTurnOver.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblBalancePVal);
            this.panel1.Controls.Add(this.txtTurnOver);
            this.panel1.Controls.Add(this.lblDownVal);
            this.panel1.Controls.Add(this.lblUPVal);
            this.panel1.Controls.Add(this.txtVol);
            this.panel1.Controls.Add(this.lblBalanceVal);
            this.panel1.Controls.Add(this.lblVol);
            this.panel1.Controls.Add(this.lblVaginalVal);
            this.panel1.Controls.Add(this.txtClose);
            this.panel1.Controls.Add(this.lblMaleVal);
            this.panel1.Controls.Add(this.txtLow);
            this.panel1.Controls.Add(this.lblNaturalVal);
            this.panel1.Controls.Add(this.lblStartTime);
            this.panel1.Controls.Add(this.txtHigh);
            this.panel1.Controls.Add(this.lblCycelVal);
            this.panel1.Controls.Add(this.lblHigh);
            this.panel1.Controls.Add(this.lblBalanceP);
            this.panel1.Controls.Add(this.txtOpen);
            this.panel1.Controls.Add(this.lblDown);
            this.panel1.Controls.Add(this.lblLow);
            this.panel1.Controls.Add(this.lblUP);
            this.panel1.Controls.Add(this.txtPreClose);
            this.panel1.Controls.Add(this.lblBalance);
            this.panel1.Controls.Add(this.lblOpen);
            this.panel1.Controls.Add(this.lblVaginal);
            this.panel1.Controls.Add(this.dateTimePickerEnd);
            this.panel1.Controls.Add(this.lblMale);
            this.panel1.Controls.Add(this.lblClose);
            this.panel1.Controls.Add(this.lblNatural);
            this.panel1.Controls.Add(this.dateTimePickerStart);
            this.panel1.Controls.Add(this.lblCycle);
            this.panel1.Controls.Add(this.lblTurnOver);
            this.panel1.Controls.Add(this.lblEndTime);
            this.panel1.Controls.Add(this.lblPreClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(384, 251);
            this.panel1.TabIndex = 20;
            // 
            // lblBalancePVal
            // 
            this.lblBalancePVal.AutoSize = true;
            this.lblBalancePVal.Location = new System.Drawing.Point(300, 190);
            this.lblBalancePVal.Name = "lblBalancePVal";
            this.lblBalancePVal.Size = new System.Drawing.Size(17, 12);
            this.lblBalancePVal.TabIndex = 30;
            this.lblBalancePVal.Text = "个";
            // 
            // lblDownVal
            // 
            this.lblDownVal.AutoSize = true;
            this.lblDownVal.Location = new System.Drawing.Point(300, 167);
            this.lblDownVal.Name = "lblDownVal";
            this.lblDownVal.Size = new System.Drawing.Size(17, 12);
            this.lblDownVal.TabIndex = 29;
            this.lblDownVal.Text = "个";
            // 
            // lblUPVal
            // 
            this.lblUPVal.AutoSize = true;
            this.lblUPVal.Location = new System.Drawing.Point(300, 144);
            this.lblUPVal.Name = "lblUPVal";
            this.lblUPVal.Size = new System.Drawing.Size(17, 12);
            this.lblUPVal.TabIndex = 28;
            this.lblUPVal.Text = "个";
            // 
            // lblBalanceVal
            // 
            this.lblBalanceVal.AutoSize = true;
            this.lblBalanceVal.Location = new System.Drawing.Point(300, 114);
            this.lblBalanceVal.Name = "lblBalanceVal";
            this.lblBalanceVal.Size = new System.Drawing.Size(17, 12);
            this.lblBalanceVal.TabIndex = 27;
            this.lblBalanceVal.Text = "个";
            // 
            // lblVaginalVal
            // 
            this.lblVaginalVal.AutoSize = true;
            this.lblVaginalVal.Location = new System.Drawing.Point(300, 91);
            this.lblVaginalVal.Name = "lblVaginalVal";
            this.lblVaginalVal.Size = new System.Drawing.Size(17, 12);
            this.lblVaginalVal.TabIndex = 26;
            this.lblVaginalVal.Text = "个";
            // 
            // lblMaleVal
            // 
            this.lblMaleVal.AutoSize = true;
            this.lblMaleVal.Location = new System.Drawing.Point(300, 68);
            this.lblMaleVal.Name = "lblMaleVal";
            this.lblMaleVal.Size = new System.Drawing.Size(17, 12);
            this.lblMaleVal.TabIndex = 25;
            this.lblMaleVal.Text = "个";
            // 
            // lblNaturalVal
            // 
            this.lblNaturalVal.AutoSize = true;
            this.lblNaturalVal.Location = new System.Drawing.Point(309, 39);
            this.lblNaturalVal.Name = "lblNaturalVal";
            this.lblNaturalVal.Size = new System.Drawing.Size(17, 12);
            this.lblNaturalVal.TabIndex = 24;
            this.lblNaturalVal.Text = "天";
            // 
            // lblCycelVal
            // 
            this.lblCycelVal.AutoSize = true;
            this.lblCycelVal.Location = new System.Drawing.Point(309, 17);
            this.lblCycelVal.Name = "lblCycelVal";
            this.lblCycelVal.Size = new System.Drawing.Size(17, 12);
            this.lblCycelVal.TabIndex = 23;
            this.lblCycelVal.Text = "个";
            // 
            // lblBalanceP
            // 
            this.lblBalanceP.AutoSize = true;
            this.lblBalanceP.Location = new System.Drawing.Point(260, 190);
            this.lblBalanceP.Name = "lblBalanceP";
            this.lblBalanceP.Size = new System.Drawing.Size(29, 12);
            this.lblBalanceP.TabIndex = 8;
            this.lblBalanceP.Text = "平盘";
            // 
            // lblDown
            // 
            this.lblDown.AutoSize = true;
            this.lblDown.Location = new System.Drawing.Point(260, 167);
            this.lblDown.Name = "lblDown";
            this.lblDown.Size = new System.Drawing.Size(29, 12);
            this.lblDown.TabIndex = 7;
            this.lblDown.Text = "下跌";
            // 
            // lblUP
            // 
            this.lblUP.AutoSize = true;
            this.lblUP.Location = new System.Drawing.Point(260, 144);
            this.lblUP.Name = "lblUP";
            this.lblUP.Size = new System.Drawing.Size(29, 12);
            this.lblUP.TabIndex = 6;
            this.lblUP.Text = "上涨";
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Location = new System.Drawing.Point(260, 114);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(29, 12);
            this.lblBalance.TabIndex = 5;
            this.lblBalance.Text = "平线";
            // 
            // lblVaginal
            // 
            this.lblVaginal.AutoSize = true;
            this.lblVaginal.Location = new System.Drawing.Point(260, 91);
            this.lblVaginal.Name = "lblVaginal";
            this.lblVaginal.Size = new System.Drawing.Size(29, 12);
            this.lblVaginal.TabIndex = 4;
            this.lblVaginal.Text = "阴线";
            // 
            // lblMale
            // 
            this.lblMale.AutoSize = true;
            this.lblMale.Location = new System.Drawing.Point(260, 68);
            this.lblMale.Name = "lblMale";
            this.lblMale.Size = new System.Drawing.Size(29, 12);
            this.lblMale.TabIndex = 3;
            this.lblMale.Text = "阳线";
            // 
            // lblNatural
            // 
            this.lblNatural.AutoSize = true;
            this.lblNatural.Location = new System.Drawing.Point(260, 39);
            this.lblNatural.Name = "lblNatural";
            this.lblNatural.Size = new System.Drawing.Size(41, 12);
            this.lblNatural.TabIndex = 2;
            this.lblNatural.Text = "自然日";
            // 
            // lblCycle
            // 
            this.lblCycle.AutoSize = true;
            this.lblCycle.Location = new System.Drawing.Point(260, 16);
            this.lblCycle.Name = "lblCycle";
            this.lblCycle.Size = new System.Drawing.Size(41, 12);
            this.lblCycle.TabIndex = 1;
            this.lblCycle.Text = "周期数";
            // 
            // dateTimePickerStart
            // 
            this.dateTimePickerStart.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerStart.Location = new System.Drawing.Point(77, 12);
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.Size = new System.Drawing.Size(150, 21);
            this.dateTimePickerStart.TabIndex = 21;
            // 
            // dateTimePickerEnd
            // 
            this.dateTimePickerEnd.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePickerEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerEnd.Location = new System.Drawing.Point(77, 39);
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.Size = new System.Drawing.Size(150, 21);
            this.dateTimePickerEnd.TabIndex = 22;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(323, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(52, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnClose);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 251);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(384, 30);
            this.panel2.TabIndex = 31;
            // 
            // RegionStatisticsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Size = new System.Drawing.Size(400, 320);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegionStatisticsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "区域统计";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Label lblPreClose;
        private System.Windows.Forms.Label lblOpen;
        private System.Windows.Forms.Label lblHigh;
        private System.Windows.Forms.Label lblLow;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label lblVol;
        private System.Windows.Forms.Label lblTurnOver;
        private System.Windows.Forms.TextBox txtPreClose;
        private System.Windows.Forms.TextBox txtOpen;
        private System.Windows.Forms.TextBox txtHigh;
        private System.Windows.Forms.TextBox txtLow;
        private System.Windows.Forms.TextBox txtClose;
        private System.Windows.Forms.TextBox txtVol;
        private System.Windows.Forms.TextBox txtTurnOver;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblBalancePVal;
        private System.Windows.Forms.Label lblDownVal;
        private System.Windows.Forms.Label lblUPVal;
        private System.Windows.Forms.Label lblBalanceVal;
        private System.Windows.Forms.Label lblVaginalVal;
        private System.Windows.Forms.Label lblMaleVal;
        private System.Windows.Forms.Label lblNaturalVal;
        private System.Windows.Forms.Label lblCycelVal;
        private System.Windows.Forms.Label lblBalanceP;
        private System.Windows.Forms.Label lblDown;
        private System.Windows.Forms.Label lblUP;
        private System.Windows.Forms.Label lblBalance;
        private System.Windows.Forms.Label lblVaginal;
        private System.Windows.Forms.Label lblMale;
        private System.Windows.Forms.Label lblNatural;
        private System.Windows.Forms.Label lblCycle;
        private System.Windows.Forms.DateTimePicker dateTimePickerStart;
        private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
        private System.Windows.Forms.Panel panel2;
    }
}
