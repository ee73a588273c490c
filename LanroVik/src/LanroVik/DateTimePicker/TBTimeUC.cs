/*
 * Lets the user pick a time of day in three columns (hours, minutes and seconds), each showing the
 * previous value above, the current value in the middle and the next value below. Date holds the
 * full DateTime. Setting it copies its hour, minute and second into the three int properties,
 * which in turn rebuild date on the same calendar day when they change. Top buttons step a column
 * back and bottom buttons step it forward, both wrapping around, and a mouse wheel over a column
 * clicks that column's button. Each button handler ends in RefreshTimeDisplay, which rewrites all
 * nine labels from Hour, Minute and Second.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanroVik.DateTimePicker
{
    /// <summary>
    /// Class TBTimeUC.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    public class TBTimeUC : UserControl
    {
        /// <summary>
        /// Set once by the constructor and only handed out through Owner.
        /// </summary>
        private TBDateTimeDropDownItem owner;
        /// <summary>
        ///     获取拥有者.
        /// </summary>
        /// <value>拥有者.</value>
        public TBDateTimeDropDownItem Owner
        {
            get { return this.owner; }
        }
        /// <summary>
        /// Starts at the current time, but the hour, minute and second fields stay 0 until the Date
        /// setter runs.
        /// </summary>
        private DateTime date = DateTime.Now;
        public DateTime Date
        {
            get { return this.date; }
            // When Hour, Minute and Second run here, date already matches the new value, so none
            // of them rebuilds it; only the labels are refreshed.
            set
            {
                this.date = value;
                this.Hour = this.date.Hour;
                this.Minute = this.date.Minute;
                this.Second = this.date.Second;
                this.RefreshTimeDisplay();
            }
        }

        int hour;
        public int Hour
        {
            get { return this.hour; }
            // Rebuilds date from its own year, month and day plus all three int fields, so minutes
            // and seconds come from the fields, not from date. The value must lie in 0 to 23,
            // since the DateTime constructor rejects anything else.
            set
            {
                this.hour = value;
                if (this.date.Hour != this.hour)
                {
                    this.date = new DateTime(this.date.Year, this.date.Month, this.date.Day, hour, minute, second);
                }
            }
        }
        int minute;
        public int Minute
        {
            get { return this.minute; }
            set
            {
                // Same rebuild as Hour; the value must lie in 0 to 59.
                this.minute = value;
                if (this.date.Minute != this.minute)
                {
                    this.date = new DateTime(this.date.Year, this.date.Month, this.date.Day, hour, minute, second);
                }
            }
        }
        int second;
        public int Second
        {
            get { return this.second; }
            set
            {
                // Same rebuild as Hour; the value must lie in 0 to 59.
                this.second = value;
                if (this.date.Second != this.second)
                {
                    this.date = new DateTime(this.date.Year, this.date.Month, this.date.Day, hour, minute, second);
                }
            }
        }

        Color weekLineColor = Color.DarkGray;
        public Color WeekLineColor
        {
            get { return this.weekLineColor; }
            // Setting any of these colours only stores the value; it does not repaint the control.
            set
            {
                this.weekLineColor = value;
            }
        }
        Color currTimeForeColor = Color.FromArgb(80, 160, 255);
        public Color CurrTimeForeColor
        {
            get { return this.currTimeForeColor; }
            set
            {
                this.currTimeForeColor = value;
            }
        }
        Color currTimeBackColor = Color.FromArgb(80, 160, 255);
        public Color CurrTimeBackColor
        {
            get { return this.currTimeBackColor; }
            set
            {
                this.currTimeBackColor = value;
            }
        }
        Color noCurrTimeForeColor = Color.DarkGray;
        public Color NoCurrTimeForeColor
        {
            get { return this.noCurrTimeForeColor; }
            set
            {
                this.noCurrTimeForeColor = value;
            }
        }

        /// <summary>
        ///     初始化 <see cref="TBTimeUC"/> 类的新实例.
        /// </summary>
        /// <param name="owner">拥有者.</param>
        public TBTimeUC(TBDateTimeDropDownItem owner)
        {
            // InitializeComponent must run first, because InitUI sets properties on the buttons it
            // creates. Nothing here calls RefreshTimeDisplay, so the labels keep their designer
            // texts until Date is set or a button is clicked.
            this.InitializeComponent();
            this.owner = owner;
            this.InitUI();
        }

        /// <summary>
        ///     初始化UI.
        /// </summary>
        private void InitUI()
        {
            this.MouseWheel += new MouseEventHandler(TBTimeUC_MouseWheel);
            // InitializeComponent gives all six buttons the same text, so ButtonType is the only
            // setting that differs between top and bottom buttons.
            this.btnHTop.ButtonType = DateButtonType.Up;
            this.btnMTop.ButtonType = DateButtonType.Up;
            this.btnSTop.ButtonType = DateButtonType.Up;
            this.btnHDown.ButtonType = DateButtonType.Down;
            this.btnMDown.ButtonType = DateButtonType.Down;
            this.btnSDown.ButtonType = DateButtonType.Down;
        }

        private void TBTimeUC_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each rectangle runs from the top of a column's up label to the bottom of its down
            // label, covering its three labels but not its buttons. e.X and e.Y are in this
            // control's coordinates.
            Rectangle rectH = new Rectangle() { X = this.lblHUp.Left, Y = this.lblHUp.Top, Width = this.lblHUp.Width, Height = this.lblHDown.Bottom - this.lblHUp.Top };
            Rectangle rectM = new Rectangle() { X = this.lblMUp.Left, Y = this.lblMUp.Top, Width = this.lblMUp.Width, Height = this.lblMDown.Bottom - this.lblMUp.Top };
            Rectangle rectS = new Rectangle() { X = this.lblSUp.Left, Y = this.lblSUp.Top, Width = this.lblSUp.Width, Height = this.lblSDown.Bottom - this.lblSUp.Top };
            // Negative Delta steps forward through the bottom button, positive Delta steps back
            // through the top button, and zero does nothing. Going through PerformClick reuses the
            // handlers' wrapping and refresh.
            if (e.Delta < 0)
            {
                if (rectH.Contains(e.X, e.Y))
                {
                    this.btnHDown.PerformClick();
                }
                else if (rectM.Contains(e.X, e.Y))
                {
                    this.btnMDown.PerformClick();
                }
                else if (rectS.Contains(e.X, e.Y))
                {
                    this.btnSDown.PerformClick();
                }
            }
            else if (e.Delta > 0)
            {
                if (rectH.Contains(e.X, e.Y))
                {
                    this.btnHTop.PerformClick();
                }
                else if (rectM.Contains(e.X, e.Y))
                {
                    this.btnMTop.PerformClick();
                }
                else if (rectS.Contains(e.X, e.Y))
                {
                    this.btnSTop.PerformClick();
                }
            }
        }

        public void RefreshTimeDisplay()
        {
            this.RefreshCurrentTimeDisplay();
            this.RefreshNoCurrentTimeDisplay();
        }

        private void RefreshCurrentTimeDisplay()
        {
            // ToString adds no leading zero, so 5 shows as "5".
            this.lblHCurrent.Text = this.Hour.ToString();
            this.lblMCurrent.Text = this.Minute.ToString();
            this.lblSCurrent.Text = this.Second.ToString();
        }

        private void RefreshNoCurrentTimeDisplay()
        {
            // Neighbours wrap like the buttons: Hour 0 shows 23 above and 1 below, and Minute 59
            // shows 58 above and 0 below. Adding 24 or 60 first keeps the left operand
            // non-negative, since C# % keeps the sign of the dividend.
            this.lblHUp.Text = ((this.Hour - 1 + 24) % 24).ToString();
            this.lblHDown.Text = ((this.Hour + 1) % 24).ToString();
            this.lblMUp.Text = ((this.Minute - 1 + 60) % 60).ToString();
            this.lblMDown.Text = ((this.Minute + 1) % 60).ToString();
            this.lblSUp.Text = ((this.Second - 1 + 60) % 60).ToString();
            this.lblSDown.Text = ((this.Second + 1 + 60) % 60).ToString();
        }

        private void btnHTop_Click(object sender, EventArgs e)
        {
            // Top steps back, so Hour 0 becomes (0 - 1 + 24) % 24 = 23 on the same day. The setter
            // has already updated date; the refresh redraws the labels.
            this.Hour = (this.Hour - 1 + 24) % 24;
            this.RefreshTimeDisplay();
        }

        private void btnHDown_Click(object sender, EventArgs e)
        {
            // Bottom steps forward: 23 becomes 0 without moving to the next day.
            this.Hour = (this.Hour + 1) % 24;
            this.RefreshTimeDisplay();
        }

        private void btnMTop_Click(object sender, EventArgs e)
        {
            // Minute 0 becomes 59; stepping minutes never carries into the hour.
            this.Minute = (this.Minute - 1 + 60) % 60;
            this.RefreshTimeDisplay();
        }

        private void btnMDown_Click(object sender, EventArgs e)
        {
            this.Minute = (this.Minute + 1) % 60;
            this.RefreshTimeDisplay();
        }

        private void btnSTop_Click(object sender, EventArgs e)
        {
            this.Second = (this.Second - 1 + 60) % 60;
            this.RefreshTimeDisplay();
        }

        private void btnSDown_Click(object sender, EventArgs e)
        {
            // Second 59 becomes 0; stepping seconds never carries into the minute.
            this.Second = (this.Second + 1) % 60;
            this.RefreshTimeDisplay();
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose. The base call then
            // disposes the child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Places the label columns at x 26, 71 and 113, with up, current and down rows at y 45, 84
        /// and 123, and puts the buttons above and below at y 3 and 164. It also wires each
        /// button's Click to its handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblHUp = new System.Windows.Forms.Label();
            this.lblHCurrent = new System.Windows.Forms.Label();
            this.lblHDown = new System.Windows.Forms.Label();
            this.btnHDown = new TBDateButton();
            this.btnHTop = new TBDateButton();
            this.btnMTop = new TBDateButton();
            this.btnMDown = new TBDateButton();
            this.lblMDown = new System.Windows.Forms.Label();
            this.lblMCurrent = new System.Windows.Forms.Label();
            this.lblMUp = new System.Windows.Forms.Label();
            this.btnSTop = new TBDateButton();
            this.btnSDown = new TBDateButton();
            this.lblSDown = new System.Windows.Forms.Label();
            this.lblSCurrent = new System.Windows.Forms.Label();
            this.lblSUp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblHUp
            // 
            this.lblHUp.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHUp.ForeColor = System.Drawing.Color.DarkGray;
            this.lblHUp.Location = new System.Drawing.Point(26, 45);
            this.lblHUp.Name = "lblHUp";
            this.lblHUp.Size = new System.Drawing.Size(30, 20);
            this.lblHUp.TabIndex = 2;
            this.lblHUp.Text = "12";
            this.lblHUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblHCurrent
            // 
            this.lblHCurrent.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHCurrent.Location = new System.Drawing.Point(26, 84);
            this.lblHCurrent.Name = "lblHCurrent";
            this.lblHCurrent.Size = new System.Drawing.Size(30, 20);
            this.lblHCurrent.TabIndex = 3;
            this.lblHCurrent.Text = "01";
            this.lblHCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblHDown
            // 
            this.lblHDown.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHDown.ForeColor = System.Drawing.Color.DarkGray;
            this.lblHDown.Location = new System.Drawing.Point(26, 123);
            this.lblHDown.Name = "lblHDown";
            this.lblHDown.Size = new System.Drawing.Size(30, 20);
            this.lblHDown.TabIndex = 4;
            this.lblHDown.Text = "02";
            this.lblHDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnHDown
            // 
            this.btnHDown.FlatAppearance.BorderSize = 0;
            this.btnHDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHDown.Location = new System.Drawing.Point(19, 164);
            this.btnHDown.Name = "btnHDown";
            this.btnHDown.Size = new System.Drawing.Size(41, 23);
            this.btnHDown.TabIndex = 5;
            this.btnHDown.Text = "V";
            this.btnHDown.UseVisualStyleBackColor = false;
            this.btnHDown.Click += new System.EventHandler(this.btnHDown_Click);
            // 
            // btnHTop
            // 
            this.btnHTop.FlatAppearance.BorderSize = 0;
            this.btnHTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHTop.Location = new System.Drawing.Point(19, 3);
            this.btnHTop.Name = "btnHTop";
            this.btnHTop.Size = new System.Drawing.Size(41, 23);
            this.btnHTop.TabIndex = 6;
            this.btnHTop.Text = "V";
            this.btnHTop.UseVisualStyleBackColor = false;
            this.btnHTop.Click += new System.EventHandler(this.btnHTop_Click);
            // 
            // btnMTop
            // 
            this.btnMTop.FlatAppearance.BorderSize = 0;
            this.btnMTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMTop.Location = new System.Drawing.Point(64, 3);
            this.btnMTop.Name = "btnMTop";
            this.btnMTop.Size = new System.Drawing.Size(41, 23);
            this.btnMTop.TabIndex = 11;
            this.btnMTop.Text = "V";
            this.btnMTop.UseVisualStyleBackColor = false;
            this.btnMTop.Click += new System.EventHandler(this.btnMTop_Click);
            // 
            // btnMDown
            // 
            this.btnMDown.FlatAppearance.BorderSize = 0;
            this.btnMDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMDown.Location = new System.Drawing.Point(64, 164);
            this.btnMDown.Name = "btnMDown";
            this.btnMDown.Size = new System.Drawing.Size(41, 23);
            this.btnMDown.TabIndex = 10;
            this.btnMDown.Text = "V";
            this.btnMDown.UseVisualStyleBackColor = false;
            this.btnMDown.Click += new System.EventHandler(this.btnMDown_Click);
            // 
            // lblMDown
            // 
            this.lblMDown.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMDown.ForeColor = System.Drawing.Color.DarkGray;
            this.lblMDown.Location = new System.Drawing.Point(71, 123);
            this.lblMDown.Name = "lblMDown";
            this.lblMDown.Size = new System.Drawing.Size(30, 20);
            this.lblMDown.TabIndex = 9;
            this.lblMDown.Text = "02";
            this.lblMDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMCurrent
            // 
            this.lblMCurrent.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMCurrent.Location = new System.Drawing.Point(71, 84);
            this.lblMCurrent.Name = "lblMCurrent";
            this.lblMCurrent.Size = new System.Drawing.Size(30, 20);
            this.lblMCurrent.TabIndex = 8;
            this.lblMCurrent.Text = "01";
            this.lblMCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMUp
            // 
            this.lblMUp.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMUp.ForeColor = System.Drawing.Color.DarkGray;
            this.lblMUp.Location = new System.Drawing.Point(71, 45);
            this.lblMUp.Name = "lblMUp";
            this.lblMUp.Size = new System.Drawing.Size(30, 20);
            this.lblMUp.TabIndex = 7;
            this.lblMUp.Text = "12";
            this.lblMUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSTop
            // 
            this.btnSTop.FlatAppearance.BorderSize = 0;
            this.btnSTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSTop.Location = new System.Drawing.Point(106, 3);
            this.btnSTop.Name = "btnSTop";
            this.btnSTop.Size = new System.Drawing.Size(41, 23);
            this.btnSTop.TabIndex = 16;
            this.btnSTop.Text = "V";
            this.btnSTop.UseVisualStyleBackColor = false;
            this.btnSTop.Click += new System.EventHandler(this.btnSTop_Click);
            // 
            // btnSDown
            // 
            this.btnSDown.FlatAppearance.BorderSize = 0;
            this.btnSDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSDown.Location = new System.Drawing.Point(106, 164);
            this.btnSDown.Name = "btnSDown";
            this.btnSDown.Size = new System.Drawing.Size(41, 23);
            this.btnSDown.TabIndex = 15;
            this.btnSDown.Text = "V";
            this.btnSDown.UseVisualStyleBackColor = false;
            this.btnSDown.Click += new System.EventHandler(this.btnSDown_Click);
            // 
            // lblSDown
            // 
            this.lblSDown.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSDown.ForeColor = System.Drawing.Color.DarkGray;
            this.lblSDown.Location = new System.Drawing.Point(113, 123);
            this.lblSDown.Name = "lblSDown";
            this.lblSDown.Size = new System.Drawing.Size(30, 20);
            this.lblSDown.TabIndex = 14;
            this.lblSDown.Text = "02";
            this.lblSDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSCurrent
            // 
            this.lblSCurrent.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSCurrent.Location = new System.Drawing.Point(113, 84);
            this.lblSCurrent.Name = "lblSCurrent";
            this.lblSCurrent.Size = new System.Drawing.Size(30, 20);
            this.lblSCurrent.TabIndex = 13;
            this.lblSCurrent.Text = "01";
            this.lblSCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSUp
            // 
            this.lblSUp.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSUp.ForeColor = System.Drawing.Color.DarkGray;
            this.lblSUp.Location = new System.Drawing.Point(113, 45);
            this.lblSUp.Name = "lblSUp";
            this.lblSUp.Size = new System.Drawing.Size(30, 20);
            this.lblSUp.TabIndex = 12;
            this.lblSUp.Text = "12";
            this.lblSUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBTimeUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.Controls.Add(this.btnSTop);
            this.Controls.Add(this.btnSDown);
            this.Controls.Add(this.lblSDown);
            this.Controls.Add(this.lblSCurrent);
            this.Controls.Add(this.lblSUp);
            this.Controls.Add(this.btnMTop);
            this.Controls.Add(this.btnMDown);
            this.Controls.Add(this.lblMDown);
            this.Controls.Add(this.lblMCurrent);
            this.Controls.Add(this.lblMUp);
            this.Controls.Add(this.btnHTop);
            this.Controls.Add(this.btnHDown);
            this.Controls.Add(this.lblHDown);
            this.Controls.Add(this.lblHCurrent);
            this.Controls.Add(this.lblHUp);
            this.Name = "TBTimeUC";
            this.Size = new System.Drawing.Size(168, 200);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer container that Dispose releases when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblHUp;
        private System.Windows.Forms.Label lblHCurrent;
        private System.Windows.Forms.Label lblHDown;
        private TBDateButton btnHDown;
        private TBDateButton btnHTop;
        private TBDateButton btnMTop;
        private TBDateButton btnMDown;
        private System.Windows.Forms.Label lblMDown;
        private System.Windows.Forms.Label lblMCurrent;
        private System.Windows.Forms.Label lblMUp;
        private TBDateButton btnSTop;
        private TBDateButton btnSDown;
        private System.Windows.Forms.Label lblSDown;
        private System.Windows.Forms.Label lblSCurrent;
        private System.Windows.Forms.Label lblSUp;
    }
}
