namespace BriviVik.Modules.Smart.Views.Trade
{
	partial class SuperOrderUC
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SuperOrderUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "SuperOrderUC";
			this.Size = new System.Drawing.Size(1000, 500);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
