namespace DalnoTia.Modules.Account.View.DataList
{
    partial class CodeTypePositionListUc
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                Cleanup();
            }
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.panelLeft = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point( 0, 0 );
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size( 540, 275 );
            this.panelLeft.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            this.splitter1.Location = new System.Drawing.Point( 540, 0 );
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size( 5, 275 );
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point( 540, 0 );
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size( 850, 275 );
            this.panelRight.Padding = new System.Windows.Forms.Padding( 5, 0, 0, 0 );
            this.panelRight.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point( 0, 275 );
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size( 1400, 25 );
            this.panelBottom.TabIndex = 1;
            this.panelBottom.Visible = false;
            // 
            // CodeTypePositionListUc
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add( this.splitter1 );
            this.Controls.Add( this.panelRight );
            this.Controls.Add( this.panelLeft );
            this.Controls.Add( this.panelBottom );
            this.Name = "CodeTypePositionListUc";
            this.Size = new System.Drawing.Size( 1400, 300 );
            this.panelBottom.ResumeLayout( false );
            this.panelBottom.PerformLayout();
            this.ResumeLayout( false );
        }

        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelBottom;
    }
}
