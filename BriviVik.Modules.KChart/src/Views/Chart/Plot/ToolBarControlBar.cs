/*
 * A top-docked, auto-sizing flow panel with a dark background and no margin that serves as a
 * toolbar strip. It turns on double buffering and adds an extended window style bit when its
 * window is created.
 */
using System.Windows.Forms;

using LanroVik;

namespace BriviVik.Modules.KChart.Views.Chart.Plot
{
    public class ToolBarControlBar : FlowLayoutPanel
    {
        /// <summary>
        /// 绘图工具栏中使用FlowLayoutPanel可以解决闪屏问题
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The bit is ORed in so that every extended style the base already set is kept.
                cp.ExStyle = cp.ExStyle | 0x02000000;
                return cp;
            }
        }

        public ToolBarControlBar()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            this.DoubleBuffered = true;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.Margin = new Padding(0);
            this.Dock = DockStyle.Top;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        System.ComponentModel.IContainer components = null;
        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
