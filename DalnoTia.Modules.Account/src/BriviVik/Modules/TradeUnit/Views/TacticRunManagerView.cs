/*
 * Hosts a horizontally split panel with a strategy-group control on top and an order/trade control
 * below. The top control reports which function page is active through a callback, and this view
 * passes that page on to the bottom control. Workspace settings are read, loaded and saved only
 * through the top control. A global running flag is set on construction and cleared in Cleanup,
 * which also nulls ControlModel so the workspace members stop working.
 */
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.Views.TacticRunItems;
using ZenleTec.Modules.Interfaces.TradeUnit;


namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略运行管理视图
    /// </summary>
    public class TacticRunManagerView : BaseUserControl, ICleanup, IWorkspacePart
    {
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;

        /// <summary>
        /// 视图的模型类
        /// </summary>
        public TacticRunManagerViewModel ControlModel { get; set; } = new TacticRunManagerViewModel();

        /// <summary>
        /// Both child controls are built during field initialization, before the constructor body
        /// runs, and are only put into the split panels after InitializeComponent.
        /// </summary>
        private TacticGroupUC tacticGroupUC = new TacticGroupUC() { Dock = DockStyle.Fill };
        private TacticOrderTradeUC tacticOrderTradeUC = new TacticOrderTradeUC() { Dock = DockStyle.Fill, Margin = new Padding(0) };

        public TacticRunManagerView()
        {
            // This must come first because it creates splitContainer1, which the Panel1 and Panel2
            // adds below dereference.
            InitializeComponent();

            AppConfig.Instance.TacticRunManagerViewIsRunning = true;
                    
            this.ModuleItemInfo = ModuleItemConstant.StrategyRunManagerView.Clone() as BriviVik.Modules.Model.ModuleItem;

            // Without this registration, page switches in the group control would never reach
            // tacticOrderTradeUC.
            tacticGroupUC.SetActiveFunctionPageAction(HandleActiveFunctionPage);
            splitContainer1.Panel1.Controls.Add(tacticGroupUC);
            splitContainer1.Panel2.Controls.Add(tacticOrderTradeUC);
        }

        public IProgramTradeService ProgramTradeService
        {
            get { return tacticGroupUC.ProgramTradeService; }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // A null ControlModel is the cleaned-up marker that every workspace member below
            // checks.
            ControlModel = null;
            AppConfig.Instance.TacticRunManagerViewIsRunning = false;
        }

        #region 函数页
        void HandleActiveFunctionPage(ZenleTec.Modules.Entities.TradeUnit.ETacticRunFunction eTacticRunFunction)
        {
            tacticOrderTradeUC.HandleActiveFunctionPage(eTacticRunFunction);
        }
        #endregion

        #region IWorkspacePart 成员

        /// <summary>
        /// 工作区是否已经修改
        /// </summary>
        public bool WorkspaceIsChanged
        {
            // After Cleanup this reports no change, whatever the group control's own state.
            get { return ControlModel != null && tacticGroupUC.WorkspaceIsChanged; }
        }

        /// <summary>
        /// 获取工作区配置
        /// </summary>
        /// <param name="workspaceName"></param>
        /// <returns></returns>
        public string GetWorkspaceSetting(string workspaceName)
        {
            if (ControlModel == null)
            {
                // After Cleanup, SaveWorkspaceSetting therefore stores an empty string into
                // ModuleItemInfo.SettingsXml.
                return string.Empty;
            }
            return tacticGroupUC.GetWorkspaceSetting(workspaceName);
        }


        /// <summary>
        /// 加载工作区配置
        /// </summary>
        /// <param name="settingsXml"></param>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // Null or empty XML is ignored, so the group control keeps its current layout.
            if (ControlModel == null || string.IsNullOrEmpty(settingsXml))
            {
                return;
            }
            tacticGroupUC.LoadWorkspaceSetting(settingsXml);
        }

        /// <summary>
        /// 保存工作区配置
        /// </summary>
        /// <param name="workspaceName"></param>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            // The result is stored on ModuleItemInfo rather than returned.
            this.ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }
        #endregion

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
            this.splitContainer1 = new SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Margin = new Padding(3);
            this.splitContainer1.Size = new System.Drawing.Size(504, 341);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 0;
            // 
            // TacticRunManagerView
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainer1);
            this.Name = "TacticRunManagerView";
            this.Size = new System.Drawing.Size(504, 341);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
