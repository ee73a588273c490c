/*
 * Shows an order panel in either a futures style or a stock style, chosen from the selected
 * contract and the broker's display settings. Each child control is created on first use, once, by
 * EnsureFutureUC or EnsureStockUC. Those methods are reached from the CurCodeID setter and from
 * the tab control's page-changed handler. When the broker setting asks for a single style, the
 * child is placed straight into this control and the tab strip is hidden; otherwise it goes onto
 * its tab page.
 */
using System;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Views.Trade;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 盘口下单的主界面
    /// 根据合约切换股票、期货两种形式的控件
    /// </summary>
    public partial class HandicapIndexOrder : BaseUserControl
    {
        public HandicapIndexOrder()
        {
            InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.HandicapOrder;
            Name = ModuleItemInfo.ModuleTitle;
            // The module's configured size is multiplied by the screen scale factors and truncated
            // to int; e.g. a width of 500 with ScaleX 1.5 gives 750.
            Size = new System.Drawing.Size((int)(ModuleItemInfo.Width * Win32Helper.ScaleX), (int)(ModuleItemInfo.Height * Win32Helper.ScaleY));
        }

        
        // 期货用户界面
        public FutureHandicapOrderUC FutureOrder { get; private set; }

        // 股票用户界面
        public StockHandicapOrderUC StockOrder { get; private set; }

        /// <summary>
        /// Backing field for CurCodeID; assigning through the property also creates the matching
        /// child.
        /// </summary>
        torsafen.NativeCodeID curCodeID;

        /// <summary>
        /// 选择的合约改变后处理
        /// </summary>
        public torsafen.NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                curCodeID = value;
                // Looked up once here; only the child created in a branch that assigns
                // CurrentCPEntity receives it.
                var contractProperty = curCodeID.GetContractPropertyEntity();

                if (curCodeID.IsFutureContract())
                {
                    // 看中台类型是否走股票的样式
                    if (BriviVik.Common.ImageConsts.BrokerInfo.NeedStockStyleDisplay())
                    {
                        // A futures contract shown in stock style gets the stock child, and no
                        // contract property is assigned to it here.
                        EnsureStockUC();
                    }
                    else
                    {
                        // 自动切换期货
                        EnsureFutureUC();
                        FutureOrder.ViewModel.CurrentCPEntity = contractProperty;
                    }
                }
                else
                {
                    if (BriviVik.Common.ImageConsts.BrokerInfo.NeedFutureStyleDisplay())
                    {
                        // A stock contract shown in futures style gets the futures child, again
                        // without assigning the contract property.
                        EnsureFutureUC();
                    }
                    else
                    {
                        // 自动切换到股票
                        EnsureStockUC();
                        StockOrder.ViewModel.CurrentCPEntity = contractProperty;
                    }
                }

                // 加载后切换合约时同步切换Tab页
                if (isLoaded)
                {
                    // Before the first load, tab selection is left to OnLoad, so setting the
                    // contract early only creates the child.
                    SwitchUI();
                }
            }
        }

        
        // 根据当前合约选择显示对应UI控件
        void SwitchUI()
        {
            if (CurCodeID.IsFutureContract())
            {
                // Index 0 is xtpFutures and 1 is xtpStock, following the designer's
                // TabPages.AddRange order; a page change raises SelectedPageChanged, which ensures
                // the matching child.
                tcMain.SelectedTabPageIndex = 0;
            }
            else
            {
                tcMain.SelectedTabPageIndex = 1;
            }
        }

        // 确保股票控件生成
        private void EnsureStockUC()
        {
            // The null check makes creation happen once, so the first choice between tab page and
            // direct placement stays for the control's lifetime.
            if (StockOrder == null)
            {
                StockOrder = new StockHandicapOrderUC();
                // Copies the current ganged flag, so a child created after IsGlobalGanged was set
                // still matches it.
                StockOrder.IsGlobalGanged = IsGlobalGanged;

                if (BriviVik.Common.ImageConsts.BrokerInfo.NeedStockStyleDisplay())
                {
                    // In single-style display, the tab strip is hidden and the child is added
                    // directly to this control.
                    tcMain.Visible = false;
                    Controls.Add(StockOrder);
                }
                else
                {
                    // Layout is suspended around the add, so the page lays out once, with the
                    // child, when ResumeLayout(true) runs.
                    xtpStock.SuspendLayout();
                    xtpStock.Controls.Add(StockOrder);
                    xtpStock.ResumeLayout(true);
                }

                // 重设大小
                ControlAppearance.ControlAutoSize(StockOrder, true, false,false,false);
            }
        }

        // 确保期货控件生成
        private void EnsureFutureUC()
        {
            if (FutureOrder == null)
            {
                FutureOrder = new FutureHandicapOrderUC();
                FutureOrder.IsGlobalGanged = IsGlobalGanged;

                if (BriviVik.Common.ImageConsts.BrokerInfo.NeedFutureStyleDisplay())
                {
                    // Same single-style placement as the stock child: the tabs are hidden and the
                    // futures child is added directly.
                    tcMain.Visible = false;
                    Controls.Add(FutureOrder);
                }
                else
                {
                    xtpFutures.SuspendLayout();
                    xtpFutures.Controls.Add(FutureOrder);
                    xtpFutures.ResumeLayout(true);
                }
                
                // 重设大小
                ControlAppearance.ControlAutoSize(FutureOrder, true,false,false,false);
            }
        }

        /// <summary>
        /// Tab页切换：确保对应的股票或期货控件生成
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == xtpStock)
            {
                // Any page other than xtpStock is treated as the futures page.
                EnsureStockUC();
            }
            else
            {
                EnsureFutureUC();
            }
        }

        /// <summary>
        /// 加载后事件，第一次加载时图形自动化处理
        /// </summary>
        /// <param name="e"></param>
        bool isLoaded = false;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // isLoaded keeps the tab selection to the first load; after that, the CurCodeID setter
            // calls SwitchUI itself.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            SwitchUI();
        }

        /// <summary>
        /// 全局联动，同步到已生成的控件
        /// </summary>
        public new bool IsGlobalGanged
        {
            get
            {
                return base.IsGlobalGanged;
            }
            set
            {
                // Base is set first, so children created later read the new value through the
                // getter in the Ensure methods.
                base.IsGlobalGanged = value;

                if (FutureOrder != null)
                {
                    FutureOrder.IsGlobalGanged = value;
                }
                if (StockOrder != null)
                {
                    StockOrder.IsGlobalGanged = value;
                }
            }
        }
    }
}
