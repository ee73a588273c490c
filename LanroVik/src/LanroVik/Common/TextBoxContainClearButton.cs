/*
 * A user control that stacks two text boxes at the same spot with a clear button added first in
 * the Controls collection. The front box takes input; its KeyPress and TextChanged are forwarded
 * as the control's TextBoxKeyPress and TextBoxTextChanged events. Every text change re-evaluates
 * the clear button's visibility: it is visible while the front text is empty and hidden otherwise.
 * Clicking the button optionally empties the front text, then raises ClearButtonClick. Read-only
 * state and back color are applied to both boxes together so the pair behave and look as one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Common
{
    /// <summary>
    /// 含清除按钮的文本框
    /// </summary>
    public class TextBoxContainClearButton : UserControl
    {
        public class ClearEventArgs : EventArgs 
        {
            public bool Handled;

            public ClearEventArgs()
            {
                Handled = false;
            }
        }

        #region 声明
        public delegate void  ClearButtonClickEventHandler(object sender, EventArgs e);

        public delegate void TextBoxKeyPressEventHandler(object sender, KeyPressEventArgs e);

        public delegate void TextBoxTextChangedEventHandler(object sender, EventArgs e);
        #endregion

        #region 变量声明
        private IContainer components;
        private Button buttonClear;
        private TextBox textBoxBack;
        private TextBox textBoxFront;
        private ToolTip toolTip1;
        /// <summary>
        /// When true, the click handler empties the front box before ClearButtonClick is raised;
        /// defaults to true.
        /// </summary>
        private bool isAutoClear=true;
        /// <summary>
        /// Reaches the two text boxes only when TextBoxReadOnly is assigned; the getter returns
        /// this field, not the boxes' own ReadOnly.
        /// </summary>
        private bool textBoxReadOnly=true;//默认为只读状态，避免输入
        #endregion

        #region 构造
        public TextBoxContainClearButton()
        {
            this.InitializeComponent();
        }
        #endregion

        #region 重写
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
        #endregion

        #region 属性
        [Category("自定义"), Description("按钮图片")]
        public Image ButtonImage
        {
            get { return this.buttonClear.Image; }
            set { this.buttonClear.Image = value; }
        }

        [Category("自定义"), Description("文本框鼠标悬停提示文本")]
        public string TextBoxToolTipText
        {
            // The tooltip is attached to the front box only, since that box is the one under the
            // mouse.
            get { return toolTip1.GetToolTip(textBoxFront); }
            set { toolTip1.SetToolTip(textBoxFront, value); }
        }

        [Category("自定义"), Description("清除按钮鼠标悬停提示文本")]
        public string ClearButtonToolTipText
        {
            get { return toolTip1.GetToolTip(buttonClear); }
            set { toolTip1.SetToolTip(buttonClear, value); }
        }

        [Category("自定义"), Description("文本框内文本")]
        public string TextBoxText
        {
            get { return this.textBoxFront.Text; }
            set 
            {
                // Assigning a changed value also fires the front box's TextChanged, so
                // TextBoxTextChanged is raised and visibility recomputed there as well; e.g. "abc"
                // hides the button, "" shows it.
                this.textBoxFront.Text = value;

                if (this.textBoxFront.Text!="")
                    this.buttonClear.Visible = false;
                else
                    this.buttonClear.Visible = true;
            }
        }
        /// <summary>
        /// 是否执行清除
        /// </summary>
        [Category("自定义"), Description("是否执行清除")]
        public bool IsAutoClear
        {
            get { return isAutoClear; }
            set { isAutoClear = value; }
        }

        [Category("自定义"), Description("文本框只读")]
        public bool TextBoxReadOnly
        {
            get { return textBoxReadOnly; }
            set
            {
                textBoxReadOnly = value;
                // Both boxes are kept in the same state so the hidden back box never differs from
                // the visible one.
                textBoxBack.ReadOnly = textBoxReadOnly;
                textBoxFront.ReadOnly = textBoxReadOnly;
            }
        }

        [Category("自定义"),Description("文本框背景色")]
        public Color TextBoxBackColor
        {
            get { return this.textBoxBack.BackColor; }
            set 
            {
                // Applied to both boxes so the stacked pair shows one uniform background.
                this.textBoxBack.BackColor = value;
                this.textBoxFront.BackColor = value;
            }
        }
        #endregion

        #region 事件
        public event ClearButtonClickEventHandler ClearButtonClick;
        /// <summary>
        /// Raises only when at least one handler is attached; virtual so a subclass can change or
        /// extend raising.
        /// </summary>
        protected virtual void OnClearButtonClick(EventArgs e)
        {
            if (ClearButtonClick!= null)
                this.ClearButtonClick(this, e);
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Clearing happens first and goes through TextChanged, so TextBoxTextChanged fires and
            // the button reappears before ClearButtonClick handlers run; they therefore see an
            // empty TextBoxText when IsAutoClear is true.
            if (isAutoClear)
            {
                textBoxFront.Text = "";             
            }
            OnClearButtonClick(e);
        }
        /// <summary>
        /// Focuses the front box and empties it; the emptying raises TextChanged, making the clear
        /// button visible and raising TextBoxTextChanged if text was present.
        /// </summary>
        public void textBoxContainButton_Enter(Object sender,EventArgs e)
        {
            textBoxFront.Focus();
            textBoxFront.Text = "";
        }

        public event TextBoxKeyPressEventHandler TextBoxKeyPress;
        protected virtual void OnTextBoxKeyPress(KeyPressEventArgs e)
        {
            if (TextBoxKeyPress != null)
                this.TextBoxKeyPress(this, e);
        }
        /// <summary>
        /// Passes the same KeyPressEventArgs on, so a subscriber setting e.Handled suppresses the
        /// character in the front box.
        /// </summary>
        private void textBoxBefore_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnTextBoxKeyPress(e);
        }

        public event TextBoxTextChangedEventHandler TextBoxTextChanged;
        protected virtual void OnTextBoxTextChanged(EventArgs e)
        {
            if (TextBoxTextChanged != null)
                this.TextBoxTextChanged(this, e);
        }
        /// <summary>
        /// Runs on every front-box text change, whether typed, set through TextBoxText or cleared
        /// by the button.
        /// </summary>
        private void textBoxBefore_TextChanged(object sender, EventArgs e)
        {
            if (textBoxFront.Text != "")
                this.buttonClear.Visible = false;
            else
                this.buttonClear.Visible = true;

            OnTextBoxTextChanged(e);
        }
        #endregion

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip, so disposing it releases the tooltip too.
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
            this.components = new System.ComponentModel.Container();
            this.buttonClear = new System.Windows.Forms.Button();
            this.textBoxBack = new System.Windows.Forms.TextBox();
            this.textBoxFront = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // buttonClear
            // 
            this.buttonClear.AutoSize = true;
            this.buttonClear.Location = new System.Drawing.Point(25, 0);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buttonClear.Size = new System.Drawing.Size(75, 23);
            this.buttonClear.TabIndex = 1;
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // textBoxBack
            // 
            this.textBoxBack.Location = new System.Drawing.Point(0, 0);
            this.textBoxBack.Name = "textBoxBack";
            this.textBoxBack.Size = new System.Drawing.Size(100, 21);
            this.textBoxBack.TabIndex = 2;
            // 
            // textBoxFront
            // 
            this.textBoxFront.Location = new System.Drawing.Point(0, 0);
            this.textBoxFront.Name = "textBoxFront";
            this.textBoxFront.Size = new System.Drawing.Size(100, 21);
            this.textBoxFront.TabIndex = 3;
            this.textBoxFront.TextChanged += new System.EventHandler(this.textBoxBefore_TextChanged);
            this.textBoxFront.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxBefore_KeyPress);
            // 
            // TextBoxContainClearButton
            // 
            this.Controls.Add(this.buttonClear);  //先添加清除按钮，避免文本框内文本阻挡鼠标落到按钮
            this.Controls.Add(this.textBoxFront);
            this.Controls.Add(this.textBoxBack);
            this.Name = "TextBoxContainClearButton";          
            this.Size = new System.Drawing.Size(103, 25);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }//TextBoxContainClearButton

}
