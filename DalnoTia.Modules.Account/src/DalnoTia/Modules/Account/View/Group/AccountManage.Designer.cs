namespace DalnoTia.Modules.Account.View.Group
{
    partial class AccountManage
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

        private void InitializeComponent()
        {
            this.tabControlDataList = new LanroVik.Common.TabControlEx(false);
            this.SuspendLayout();
            // 
            // tabControlDataList
            // 
            this.tabControlDataList.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControlDataList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlDataList.Location = new System.Drawing.Point(0, 0);
            this.tabControlDataList.Name = "tabControlDataList";
            this.tabControlDataList.SelectedIndex = 0;
            this.tabControlDataList.Size = new System.Drawing.Size(800, 300);
            this.tabControlDataList.ItemSize = new System.Drawing.Size(0, 20);
            this.tabControlDataList.TabIndex = 1;
            this.tabControlDataList.SelectedIndexChanged += new System.EventHandler(this.TabControlDataList_SelectedIndexChanged);
            // 
            // AccountManage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControlDataList);
            this.Name = "AccountManage";
            this.Size = new System.Drawing.Size(800, 300);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControlDataList;
    }
}
