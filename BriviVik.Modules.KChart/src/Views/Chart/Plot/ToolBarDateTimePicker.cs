/*
 * A date-time picker whose BackColor property only stores and returns its own field. The base
 * picker's background is never set through that property, and all painting is left to the base.
 */
using System.Drawing;
using System.Windows.Forms;
using LanroVik;

namespace BriviVik.Modules.KChart.Views.Chart.Plot
{
    /// <summary>
    /// 绘图工具栏,时间控件
    /// </summary>
    public class ToolBarDateTimePicker : DateTimePicker
    {
        /// <summary>
        /// Holds Color.Empty, the struct's default value, until BackColor is assigned.
        /// </summary>
        private Color backColor;

        /// <summary>
        /// 背景色
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        public ToolBarDateTimePicker()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
