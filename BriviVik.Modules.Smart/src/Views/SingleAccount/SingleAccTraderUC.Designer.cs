namespace BriviVik.Modules.Smart.Views.SingleAccount
{
    public partial class SingleAccTraderUC : BriviVik.Modules.Common.Forms.BaseUserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 私有字段

        private DevExpress.XtraTab.XtraTabControl tabOrder;
        private DevExpress.XtraTab.XtraTabPage tabPageTwoKey;
        private DevExpress.XtraTab.XtraTabPage tabPageThreeKey;
        private DevExpress.XtraTab.XtraTabPage tabPageClassic;
        private DevExpress.XtraTab.XtraTabControl tabDataList;
        private DevExpress.XtraTab.XtraTabPage tabPagePositions;
        private DevExpress.XtraTab.XtraTabPage tabPageOrders;

        #endregion

        #region 公共属性

        public TwoKeyPlaceOrderUC TwoKeyPlaceOrderUC { get; private set; }

        public ThreeKeyPlaceOrderUC ThreeKeyPlaceOrderUC { get; private set; }

        public ClassicPlaceOrderUC ClassicPlaceOrderUC { get; private set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public SingleAccTraderUC()
        {
            InitializeComponent();

            this.ModuleItemInfo = BriviVik.Common.ModuleItemConstant.SingleAccTrader;
        }

        #endregion

        #region 事件处理

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            this.InitOnLoad();
        }

        private void InitOnLoad()
        {
            tabOrder.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TabControl_SelectedPageChanged);
            tabDataList.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.TabControl_SelectedPageChanged);

            this.InitUC(tabOrder.SelectedTabPage);
            this.InitUC(tabDataList.SelectedTabPage);
        }

        private void TabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            this.InitUC(e.Page);
        }

        #endregion

        #region 内部逻辑

        private void InitUC(DevExpress.XtraTab.IXtraTabPage tabPage)
        {
            if (tabPage == this.tabPageTwoKey)
            {
                InitTwoKeyPlaceOrderUC();
            }
            else if (tabPage == this.tabPageThreeKey)
            {
                InitThreeKeyPlaceOrderUC();
            }
            else if (tabPage == this.tabPageClassic)
            {
                InitClassicPlaceOrderUC();
            }
            else if (tabPage == this.tabPagePositions)
            {
                InitCodeTypePositionList();
            }
            else if (tabPage == this.tabPageOrders)
            {
                InitOrderTradeList();
            }

            void InitTwoKeyPlaceOrderUC()
            {
                if (this.TwoKeyPlaceOrderUC == null)
                {
                    this.TwoKeyPlaceOrderUC = new TwoKeyPlaceOrderUC();
                    BriviVik.Modules.Common.ClientHelper.SetContent(this.tabPageTwoKey, this.TwoKeyPlaceOrderUC);
                }
            }

            void InitThreeKeyPlaceOrderUC()
            {
                if (this.ThreeKeyPlaceOrderUC == null)
                {
                    this.ThreeKeyPlaceOrderUC = new ThreeKeyPlaceOrderUC();
                    BriviVik.Modules.Common.ClientHelper.SetContent(this.tabPageThreeKey, this.ThreeKeyPlaceOrderUC);
                }
            }

            void InitClassicPlaceOrderUC()
            {
                if (this.ClassicPlaceOrderUC == null)
                {
                    this.ClassicPlaceOrderUC = new ClassicPlaceOrderUC();
                    BriviVik.Modules.Common.ClientHelper.SetContent(this.tabPageClassic, this.ClassicPlaceOrderUC);
                }
            }

            void InitCodeTypePositionList()
            {
                if (this.tabPagePositions.Controls.Count == 0)
                {
                    var uc = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().GetUserControl(BriviVik.Common.Interface.ModuleUserControlID.CodeTypePositionListUc);
                    BriviVik.Modules.Common.ClientHelper.SetContent(tabPagePositions, uc);
                }
            }

            void InitOrderTradeList()
            {
                if (this.tabPageOrders.Controls.Count == 0)
                {
                    var uc = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().GetUserControl(BriviVik.Common.Interface.ModuleUserControlID.OrderTradeList);
                    BriviVik.Modules.Common.ClientHelper.SetContent(tabPageOrders, uc);
                }
            }
        }

        #endregion

        #region 运行时组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，则为 true，否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabOrder = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageTwoKey = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageThreeKey = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageClassic = new DevExpress.XtraTab.XtraTabPage();
            this.tabDataList = new DevExpress.XtraTab.XtraTabControl();
            this.tabPagePositions = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageOrders = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.tabOrder)).BeginInit();
            this.tabOrder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabDataList)).BeginInit();
            this.tabDataList.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabOrder
            // 
            this.tabOrder.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabOrder.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.tabOrder.Location = new System.Drawing.Point(0, 0);
            this.tabOrder.Name = "tabOrder";
            this.tabOrder.SelectedTabPage = this.tabPageTwoKey;
            this.tabOrder.Size = new System.Drawing.Size(480, 320);
            this.tabOrder.TabIndex = 1;
            this.tabOrder.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageTwoKey,
            this.tabPageThreeKey,
            this.tabPageClassic});
            // 
            // tabPageTwoKey
            // 
            this.tabPageTwoKey.Name = "tabPageTwoKey";
            this.tabPageTwoKey.Size = new System.Drawing.Size(474, 291);
            this.tabPageTwoKey.Text = "二键下单";
            // 
            // tabPageThreeKey
            // 
            this.tabPageThreeKey.Name = "tabPageThreeKey";
            this.tabPageThreeKey.Size = new System.Drawing.Size(294, 271);
            this.tabPageThreeKey.Text = "三键下单";
            // 
            // tabPageClassic
            // 
            this.tabPageClassic.Name = "tabPageClassic";
            this.tabPageClassic.Size = new System.Drawing.Size(474, 291);
            this.tabPageClassic.Text = "传统下单";
            // 
            // tabDataList
            // 
            this.tabDataList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDataList.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.tabDataList.Location = new System.Drawing.Point(480, 0);
            this.tabDataList.Name = "tabDataList";
            this.tabDataList.SelectedTabPage = this.tabPagePositions;
            this.tabDataList.Size = new System.Drawing.Size(720, 320);
            this.tabDataList.TabIndex = 2;
            this.tabDataList.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPagePositions,
            this.tabPageOrders});
            // 
            // tabPagePositions
            // 
            this.tabPagePositions.Name = "tabPagePositions";
            this.tabPagePositions.Size = new System.Drawing.Size(714, 291);
            this.tabPagePositions.Text = "持仓列表";
            // 
            // tabPageOrders
            // 
            this.tabPageOrders.Name = "tabPageOrders";
            this.tabPageOrders.Size = new System.Drawing.Size(294, 271);
            this.tabPageOrders.Text = "委托成交";
            // 
            // SingleAccTraderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabDataList);
            this.Controls.Add(this.tabOrder);
            this.Name = "SingleAccTraderUC";
            this.Size = new System.Drawing.Size(1200, 320);
            ((System.ComponentModel.ISupportInitialize)(this.tabOrder)).EndInit();
            this.tabOrder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabDataList)).EndInit();
            this.tabDataList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        
    }
}
