namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternHighFreqAlgoAgentConstituteUC    {        
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel plContent;
        private DevExpress.XtraEditors.SimpleButton btnDock;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter1;
        private PatternHighFreqMainUC patternHighFreqMain;
        private PatternHighFreqAgencyDetailUC patternHighFreqAgencyDeUC;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {                
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.plContent = new System.Windows.Forms.Panel();
            this.btnDock = new DevExpress.XtraEditors.SimpleButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.patternHighFreqAgencyDeUC = new PatternHighFreqAgencyDetailUC( IsPatternHighFreqAgencyDetailUCBottom );
            this.patternHighFreqMain = new PatternHighFreqMainUC( IsPatternHighFreqMainUCBottom );
            this.plContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // plContent
            // 
            this.plContent.Controls.Add( this.btnDock );
            this.plContent.Controls.Add( this.panel2 );
            this.plContent.Controls.Add( this.splitter1 );
            this.plContent.Controls.Add( this.panel1 );
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point( 3, 3 );
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size( 1230, 660 );
            this.plContent.TabIndex = 4;
            this.plContent.SizeChanged += new System.EventHandler( this.PlContent_SizeChanged );
            // 
            // patternHighFreqAgencyDeUC
            // 
            this.patternHighFreqAgencyDeUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternHighFreqAgencyDeUC.Location = new System.Drawing.Point( 0, 0 );
            this.patternHighFreqAgencyDeUC.Name = "patternUnitOrderUC";
            this.patternHighFreqAgencyDeUC.Size = new System.Drawing.Size( 613, 602 );
            this.patternHighFreqAgencyDeUC.TabIndex = 4;
            // 
            // btnDock
            // 
            this.btnDock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDock.Location = new System.Drawing.Point( 613, 200 );
            this.btnDock.Name = "btnDock";
            this.btnDock.Size = new System.Drawing.Size( 14, 23 );
            this.btnDock.TabIndex = 0;
            this.btnDock.Text = ">";
            this.btnDock.Click += new System.EventHandler( this.btnDock_Click );
            // 
            // panel2
            // 
            this.panel2.Controls.Add( this.patternHighFreqMain );
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point( 0, 0 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 613, 660 );
            this.panel2.TabIndex = 3;
            this.panel2.SizeChanged += new System.EventHandler( this.Panel2_SizeChanged );
            // 
            // patternHighFreqMain
            // 
            this.patternHighFreqMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.patternHighFreqMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternHighFreqMain.Location = new System.Drawing.Point( 0, 0 );
            this.patternHighFreqMain.Name = "patternHighFreqMain";
            this.patternHighFreqMain.Size = new System.Drawing.Size( 613, 602 );
            this.patternHighFreqMain.TabIndex = 1;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point( 613, 0 );
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size( 4, 660 );
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.patternHighFreqAgencyDeUC );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point( 617, 0 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 613, 660 );
            this.panel1.TabIndex = 2;
            // 
            // PatternHighFreqAlgoAgentConstituteUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add( this.plContent );
            this.Name = "PatternHighFreqAlgoAgentConstituteUC";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size( 1236, 666 );
            this.plContent.ResumeLayout( false );
            this.ResumeLayout( false );
        }
    }
}
