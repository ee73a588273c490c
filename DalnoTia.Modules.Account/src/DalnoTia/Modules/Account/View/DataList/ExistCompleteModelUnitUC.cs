/*
 * Shows a warning that an account has unfinished mode units inside whatever form hosts it, then
 * closes that form after a countdown or when the button is clicked. The timer is created in the
 * constructor but only started on load, once the hosting form is known. Each one-second tick
 * lowers the counter and rewrites the form's title with the seconds left.
 */
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalnoTia.Modules.Account.View.DataList
{
    public class ExistCompleteModelUnitUC : UserControl
    {
        /// <summary>
        /// Must be set before the control loads, since the message and log line are built from it
        /// then.
        /// </summary>
        public string accountnamestr { get; set; }
        Form findform;
        Timer timer = null;
        /// <summary>
        /// Seconds left; starting at 10, the title shows 9 after the first tick and the form closes
        /// on the tenth tick.
        /// </summary>
        int t = 10;

        private IContainer components = null;
        private Button button1;
        private Panel panel1;
        private RichTextBox richTextBox1;

        public ExistCompleteModelUnitUC()
        {
            InitializeComponent();
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
            // Runs after InitializeComponent because it wires events on controls created there.
            Init();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A hosting form is needed here, as the title updates and both close paths go through
            // it.
            findform = this.FindForm();
            findform.Text = string.Format("提示框将于 {0} 秒后自动关闭", t);
            richTextBox1.Text = "账户 " + accountnamestr + " 有未完成的模式单元。";
            CyvaNix.Log.Logger.Warn(richTextBox1.Text);
            timer.Enabled = true;
        }

        private void Init()
        {
            //接合事件
            button1.Click += Button1_Click;
            richTextBox1.GotFocus += RichTextBox1_GotFocus;
            //初始化计时器1
            timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += Timer_Tick;
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            timer.Enabled = false;
            findform.Close();
        }

        private void RichTextBox1_GotFocus(object sender, EventArgs e)
        {
            button1.Focus();
        }


        private void Timer_Tick(object sender, EventArgs e)
        {            
            findform.Text = string.Format("提示框将于 {0} 秒后自动关闭", t - 1);
            t--;
            if (t == 0)
            {
                timer.Enabled = false;
                findform.Close();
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

        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.panel1 = new Panel();
            this.richTextBox1 = new RichTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(285, 67);
            this.button1.Name = "button1";
            this.button1.Size = new Size(55, 18);
            this.button1.TabIndex = 0;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.richTextBox1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(435, 144);
            this.panel1.TabIndex = 3;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = SystemColors.Control;
            this.richTextBox1.BorderStyle = BorderStyle.None;
            this.richTextBox1.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox1.ForeColor = Color.Red;
            this.richTextBox1.Location = new Point(13, 12);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new Size(341, 55);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            // 
            // ExistCompleteModelUnitUC
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ExistCompleteModelUnitUC";
            this.Size = new Size(435, 144);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
