namespace DalnoTia.Modules.Trader.View.Handicap
{
    partial class HandicapOrderUC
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.handicapUC = new HandicapUC();
            this.SuspendLayout();
            // 
            // handicapUC
            // 
            this.handicapUC.Location = new System.Drawing.Point(5, 5);
            this.handicapUC.Name = "handicapUC";
            this.handicapUC.Size = new System.Drawing.Size(340, 525);
            this.handicapUC.TabIndex = 1;
            // 
            // HandicapOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.handicapUC);
            this.Name = "HandicapOrderUC";
            this.Size = new System.Drawing.Size(500, 800);
            this.ResumeLayout(false);

        }

        #endregion

        private HandicapUC handicapUC;
    }
}
