using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    public class PatternUnitConstituteUC : BaseUserControl
    {
        #region  内部变量定义
        private bool m_unload = false;
        private bool IsPatternUnitMainUCBottom;
        private bool IsPatternUnitOrderUCBottom;
        #endregion

        public BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels.PatternUnitConstituteViewModel ViewModelMain
        {
            get;
            set;
        }

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel plContent;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel panelTacticsSign;
        private System.Windows.Forms.Panel panelOrder;
        private System.Windows.Forms.Panel panelMain;
        private PatternUnitMain patternUnitMainUC;
        private PatternUnitOrderUC patternUnitOrderUC;
        private PatternUnitTacticsSignUC patternUnitTacticsSignUC;


        /// <summary>  
        /// 默认构造函数
        /// </summary>
        public PatternUnitConstituteUC()
        {
            InitializeComponent();

            this.ModuleItemInfo = BriviVik.Common.ModuleItemConstant.PatternUnitConstituteUC.Clone() as BriviVik.Modules.Model.ModuleItem;

            ViewModelMain = ServiceLocator.Current.GetInstance<BriviVik.Modules.TradeUnit.ViewModels.PatternUnitModels.PatternUnitConstituteViewModel>();
            this.ViewModelMain.Init(this.patternUnitMainUC.ViewModel, this.patternUnitOrderUC.ViewModel, this.patternUnitTacticsSignUC.ViewModel);

            //设置资源等相关
            this.splitter2.Width = 2;
            this.splitter2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);

            System.Windows.Forms.ControlAppearance.ControlAutoSize(this);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        public override void Cleanup()
        {
            if (m_unload)
                return;
            m_unload = true;
            base.Cleanup();

            CyvaNix.Log.Logger.Info("PatternUnitConstituteUC.Cleanup Start...");
            lock (ViewModelMain)
            {
                ViewModelMain = null;
            }
            CyvaNix.Log.Logger.Info("PatternUnitConstituteUC.Cleanup End");
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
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
            this.plContent = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panelTacticsSign = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelOrder = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.patternUnitOrderUC = new PatternUnitOrderUC(this.IsPatternUnitOrderUCBottom);
            this.patternUnitTacticsSignUC = new PatternUnitTacticsSignUC();
            this.patternUnitMainUC = new PatternUnitMain(this.IsPatternUnitMainUCBottom);

            this.plContent.SuspendLayout();
            this.SuspendLayout();

            this.plContent.Controls.Add(this.panelOrder);
            this.plContent.Controls.Add(this.splitter2);
            this.plContent.Controls.Add(this.panelTacticsSign);
            this.plContent.Controls.Add(this.splitter1);
            this.plContent.Controls.Add(this.panelMain);
            // 
            // plContent
            // 
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(3, 3);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1619, 660);
            this.plContent.TabIndex = 4;
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(619, 377);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 283);
            this.splitter2.TabIndex = 7;
            this.splitter2.TabStop = false;
            // 
            // panelTacticsSign
            // 
            this.panelTacticsSign.Controls.Add(this.patternUnitTacticsSignUC);
            this.panelTacticsSign.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTacticsSign.Location = new System.Drawing.Point(0, 377);
            this.panelTacticsSign.Name = "panelTacticsSign";
            this.panelTacticsSign.Size = new System.Drawing.Size(619, 283);
            this.panelTacticsSign.TabIndex = 8;
            // 
            // patternUnitTacticsSignUC
            // 
            this.patternUnitTacticsSignUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternUnitTacticsSignUC.Location = new System.Drawing.Point(0, 0);
            this.patternUnitTacticsSignUC.Name = "patternUnitTacticsSignUC";
            this.patternUnitTacticsSignUC.Size = new System.Drawing.Size(619, 283);
            this.patternUnitTacticsSignUC.TabIndex = 4;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 374);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1619, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // panelOrder
            // 
            this.panelOrder.Controls.Add(this.patternUnitOrderUC);
            this.panelOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrder.Location = new System.Drawing.Point(622, 377);
            this.panelOrder.Name = "panelOrder";
            this.panelOrder.Size = new System.Drawing.Size(997, 283);
            this.panelOrder.TabIndex = 9;
            // 
            // patternUnitOrderUC
            // 
            this.patternUnitOrderUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternUnitOrderUC.Location = new System.Drawing.Point(0, 0);
            this.patternUnitOrderUC.Name = "patternUnitOrderUC";
            this.patternUnitOrderUC.Size = new System.Drawing.Size(997, 283);
            this.patternUnitOrderUC.TabIndex = 4;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.patternUnitMainUC);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1619, 374);
            this.panelMain.TabIndex = 10;
            // 
            // patternUnitMainUC
            // 
            this.patternUnitMainUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.patternUnitMainUC.Location = new System.Drawing.Point(0, 0);
            this.patternUnitMainUC.Name = "patternUnitMainUC";
            this.patternUnitMainUC.Size = new System.Drawing.Size(1619, 374);
            this.patternUnitMainUC.TabIndex = 4;
            // 
            // PatternUnitConstituteUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Name = "PatternUnitConstituteUC";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(1625, 666);
            this.plContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
