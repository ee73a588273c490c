using LanroVik.Common;

namespace CalvaVia.View.Common
{
    partial class UserWorkspace
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public bool VerticalScrollVisible => this.flowLayoutPanel.VerticalScroll.Visible;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.Cleanup();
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
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.btnImportWs = new System.Windows.Forms.Button();
            this.btnExportAllWs = new System.Windows.Forms.Button();
            this.btnExportWs = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAddNewGroup = new System.Windows.Forms.Button();
            this.flowLayoutPanelTop = new System.Windows.Forms.FlowLayoutPanel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelFolders = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AllowDrop = true;
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Padding = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.flowLayoutPanel.Size = new System.Drawing.Size(960, 640);
            this.flowLayoutPanel.TabIndex = 0;
            this.flowLayoutPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.flowLayoutPanel_DragDrop);
            this.flowLayoutPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.flowLayoutPanel_DragEnter);
            this.flowLayoutPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.flowLayoutPanel_DragOver);
            this.flowLayoutPanel.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.FlowLayoutPanel_GiveFeedback);
            this.flowLayoutPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FlowLayoutPanel_MouseDown);
            this.flowLayoutPanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.FlowLayoutPanel_MouseWheel);
            this.flowLayoutPanel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FlowLayoutPanel_PreviewKeyDown);
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(169, 10);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(77, 25);
            this.btnAddNew.TabIndex = 9;
            this.btnAddNew.Text = "新建";
            this.btnAddNew.UseVisualStyleBackColor = true;
            this.btnAddNew.Click += new System.EventHandler(this.MenuItemAddNewWs_Click);
            // 
            // btnImportWs
            // 
            this.btnImportWs.Location = new System.Drawing.Point(335, 10);
            this.btnImportWs.Name = "btnImportWs";
            this.btnImportWs.Size = new System.Drawing.Size(77, 25);
            this.btnImportWs.TabIndex = 11;
            this.btnImportWs.Text = "导入";
            this.btnImportWs.UseVisualStyleBackColor = true;
            this.btnImportWs.Click += new System.EventHandler(this.MenuItemImportWs_Click);
            // 
            // btnExportAllWs
            // 
            this.btnExportAllWs.Location = new System.Drawing.Point(501, 10);
            this.btnExportAllWs.Name = "btnExportAllWs";
            this.btnExportAllWs.Size = new System.Drawing.Size(77, 25);
            this.btnExportAllWs.TabIndex = 13;
            this.btnExportAllWs.Text = "导出目录";
            this.btnExportAllWs.UseVisualStyleBackColor = true;
            this.btnExportAllWs.Click += new System.EventHandler(this.ButtonExportAllWs_Click);
            // 
            // btnExportWs
            // 
            this.btnExportWs.Location = new System.Drawing.Point(418, 10);
            this.btnExportWs.Name = "btnExportWs";
            this.btnExportWs.Size = new System.Drawing.Size(77, 25);
            this.btnExportWs.TabIndex = 12;
            this.btnExportWs.Text = "导出选中";
            this.btnExportWs.UseVisualStyleBackColor = true;
            this.btnExportWs.Click += new System.EventHandler(this.MenuItemExportWs_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDel);
            this.panel1.Controls.Add(this.btnOpen);
            this.panel1.Controls.Add(this.btnAddNewGroup);
            this.panel1.Controls.Add(this.btnExportWs);
            this.panel1.Controls.Add(this.btnExportAllWs);
            this.panel1.Controls.Add(this.btnImportWs);
            this.panel1.Controls.Add(this.btnAddNew);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(203, 595);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(757, 45);
            this.panel1.TabIndex = 5;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(86, 10);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(77, 25);
            this.btnDel.TabIndex = 8;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.MenuItemDelWs_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(3, 10);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(77, 25);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "打开";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.MenuItemOpen_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(670, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAddNewGroup
            // 
            this.btnAddNewGroup.Location = new System.Drawing.Point(252, 10);
            this.btnAddNewGroup.Name = "btnAddNewGroup";
            this.btnAddNewGroup.Size = new System.Drawing.Size(77, 25);
            this.btnAddNewGroup.TabIndex = 10;
            this.btnAddNewGroup.Text = "新建目录";
            this.btnAddNewGroup.UseVisualStyleBackColor = true;
            this.btnAddNewGroup.Click += new System.EventHandler(this.MenuItemAddNewGroup_Click);
            // 
            // flowLayoutPanelTop
            // 
            this.flowLayoutPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelTop.Location = new System.Drawing.Point(203, 0);
            this.flowLayoutPanelTop.Name = "flowLayoutPanelTop";
            this.flowLayoutPanelTop.Padding = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.flowLayoutPanelTop.Size = new System.Drawing.Size(757, 30);
            this.flowLayoutPanelTop.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 640);
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // panelFolders
            // 
            this.panelFolders.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelFolders.Location = new System.Drawing.Point(0, 0);
            this.panelFolders.Name = "panelFolders";
            this.panelFolders.Size = new System.Drawing.Size(200, 640);
            this.panelFolders.TabIndex = 0;
            // 
            // UserWorkspace
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowLayoutPanelTop);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelFolders);
            this.Controls.Add(this.flowLayoutPanel);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "UserWorkspace";
            this.Size = new System.Drawing.Size(1080, 600);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.Button btnImportWs;
        private System.Windows.Forms.Button btnExportAllWs;
        private System.Windows.Forms.Button btnExportWs;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnAddNewGroup;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTop;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelFolders;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
