namespace BriviVik.Modules.Smart.Views.Chart
{
    partial class DealReport
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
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
            this.components = new System.ComponentModel.Container();
            this.btnPageUp = new System.Windows.Forms.Button();
            this.panelHeader = new LanroVik.PanelEx();
            this.btnEnd = new System.Windows.Forms.Button();
            this.btnHome = new System.Windows.Forms.Button();
            this.btnPageDown = new System.Windows.Forms.Button();
            this.lbCodeName = new System.Windows.Forms.Label();
            this.panelItems = new LanroVik.PanelEx();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPageUp
            // 
            this.btnPageUp.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPageUp.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnPageUp.FlatAppearance.BorderSize = 0;
            this.btnPageUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPageUp.ForeColor = System.Drawing.Color.Aqua;
            this.btnPageUp.Location = new System.Drawing.Point(5, 0);
            this.btnPageUp.Name = "btnPageUp";
            this.btnPageUp.Size = new System.Drawing.Size(108, 30);
            this.btnPageUp.TabIndex = 0;
            this.btnPageUp.Text = "PageUp 上翻";
            this.btnPageUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPageUp.UseVisualStyleBackColor = true;
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.btnEnd);
            this.panelHeader.Controls.Add(this.btnHome);
            this.panelHeader.Controls.Add(this.btnPageDown);
            this.panelHeader.Controls.Add(this.btnPageUp);
            this.panelHeader.Controls.Add(this.lbCodeName);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(770, 30);
            this.panelHeader.TabIndex = 1;
            // 
            // btnEnd
            // 
            this.btnEnd.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnEnd.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnEnd.FlatAppearance.BorderSize = 0;
            this.btnEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEnd.ForeColor = System.Drawing.Color.Aqua;
            this.btnEnd.Location = new System.Drawing.Point(348, 0);
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.Size = new System.Drawing.Size(96, 30);
            this.btnEnd.TabIndex = 3;
            this.btnEnd.Text = "End 结束页";
            this.btnEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEnd.UseVisualStyleBackColor = true;
            // 
            // btnHome
            // 
            this.btnHome.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnHome.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnHome.FlatAppearance.BorderSize = 0;
            this.btnHome.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHome.ForeColor = System.Drawing.Color.Aqua;
            this.btnHome.Location = new System.Drawing.Point(242, 0);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(106, 30);
            this.btnHome.TabIndex = 2;
            this.btnHome.Text = "Home 开始页";
            this.btnHome.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHome.UseVisualStyleBackColor = true;
            // 
            // btnPageDown
            // 
            this.btnPageDown.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPageDown.FlatAppearance.BorderSize = 0;
            this.btnPageDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPageDown.ForeColor = System.Drawing.Color.Aqua;
            this.btnPageDown.Location = new System.Drawing.Point(113, 0);
            this.btnPageDown.Name = "btnPageDown";
            this.btnPageDown.Size = new System.Drawing.Size(129, 30);
            this.btnPageDown.TabIndex = 1;
            this.btnPageDown.Text = "PageDown 下翻";
            this.btnPageDown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPageDown.UseVisualStyleBackColor = true;
            // 
            // lbCodeName
            // 
            this.lbCodeName.AutoSize = true;
            this.lbCodeName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbCodeName.ForeColor = System.Drawing.Color.Aqua;
            this.lbCodeName.Location = new System.Drawing.Point(0, 0);
            this.lbCodeName.Name = "lbCodeName";
            this.lbCodeName.Padding = new System.Windows.Forms.Padding(0, 7, 5, 0);
            this.lbCodeName.Size = new System.Drawing.Size(5, 23);
            this.lbCodeName.TabIndex = 4;
            // 
            // panelItems
            // 
            this.panelItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelItems.Location = new System.Drawing.Point(0, 30);
            this.panelItems.Name = "panelItems";
            this.panelItems.Size = new System.Drawing.Size(770, 451);
            this.panelItems.TabIndex = 2;
            // 
            // popupMenu
            // 
            this.popupMenu.Manager = this.barManager1;
            this.popupMenu.Name = "popupMenu";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(770, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 481);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(770, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 481);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(770, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 481);
            // 
            // DealReport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelItems);
            this.Controls.Add(this.panelHeader);
            this.Name = "DealReport";
            this.Size = new System.Drawing.Size(770, 481);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnPageUp;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.Button btnHome;
        private System.Windows.Forms.Button btnPageDown;
        private System.Windows.Forms.Label lbCodeName;
        private System.Windows.Forms.Panel panelItems;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
    }
}
