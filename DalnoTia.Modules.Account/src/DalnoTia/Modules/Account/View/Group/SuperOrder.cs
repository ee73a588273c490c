/*
 * Hosts a quotes list with order entry and account panels below it, plus two charts on the right,
 * and switches between an expanded and a collapsed layout. SwitchUI is the single switch:
 * expanding runs InitModules, which creates any missing child module, and collapsing runs
 * CleanupModules, which disposes the charts and the account panel. F2, the quotes control's
 * maximize action and the arrow button all lead here; the button toggles only the chart panel.
 * ChangeSize recomputes panel sizes on every resize and after modules are built.
 */
using System;
using System.Windows.Forms;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Smart.Views.Trade;
using torsafen;
using CyvaNix.Common;
using DalnoTia.Modules.Quote.View.Group;

namespace DalnoTia.Modules.Account.View.Group
{
    public partial class SuperOrder : BaseUserControl
    {
        /// <summary>
        /// Makes OnLoad apply the layout only once, even though the constructor has already applied
        /// it.
        /// </summary>
        private bool isLoaded;

        private Quotes quotes;

        private SuperOrderUC superOrderUC;
        private AccountManageTypeOne accountManageTypeOne;

        private SuperChart timeSharingChart;
        private SuperChart klineChart;

        /// <summary>
        /// Current layout mode. InitQuotes reads this default (true) before the constructor's
        /// SwitchUI call overwrites it with the argument.
        /// </summary>
        private bool isExpanded = true;

        /// <summary>
        /// Order matters: InitQuotes adds to panelQuote, so InitializeComponent comes first, and
        /// SwitchUI dereferences quotes.QuotesUC, so Init must run before it.
        /// </summary>
        public SuperOrder(bool isExpanded)
        {
            InitializeComponent();
            ControlAppearance.ControlAutoSize(this, false);
            Init();
            SwitchUI(isExpanded);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A second SwitchUI call with the same mode is harmless because InitModules only
            // creates modules that are still null.
            if (isLoaded)
            {
                return;
            }

            isLoaded = true;
            SwitchUI(isExpanded);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            OnFormKeyDown(e);
        }

        /// <summary>
        /// Only a bare F2 toggles; F2 with Ctrl, Shift or Alt falls through unhandled.
        /// </summary>
        public override void OnFormKeyDown(KeyEventArgs e)
        {
            if (ModifierKeys == Keys.None && e.KeyCode == Keys.F2)
            {
                SwitchUI(!isExpanded);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.SuperOrderGroup;

            UseExStyleComposited = true;
            IsHideMenuShortcutKey = true;
            IsGroupModule = true;
            InitQuotes();
            InitControls();
        }

        #region 初始化行情模块，控件事件

        /// <summary>
        /// 左边的快速行情
        /// </summary>
        private void InitQuotes()
        {
            panelQuote.SuspendLayout();

            quotes = new Quotes() { DisableFilterQuotesTypes = true };
            quotes.ShowExpandLeftButton = true;
            quotes.IsMaximize = isExpanded;
            // Lets the quotes control request a layout change, so its own maximize button goes
            // through the same path as F2.
            quotes.MaximizeAction = SwitchUI;
            panelQuote.Controls.Add(quotes);

            panelQuote.ResumeLayout(false);
        }

        /// <summary>
        /// 隐藏的控件，设置边框颜色
        /// </summary>
        private void InitControls()
        {
            // Top- and bottom-docked splitters get horizontal painting and the side splitters
            // vertical painting.
            splitterLH.Paint += (s, e) =>
            {
                Splitter sender = s as Splitter;
                if (!(s is Splitter))
                {
                    return;
                }
                sender.SplitterHorizontalPaint(e);
            };
            splitterLV.Paint += (s, e) =>
            {
                Splitter sender = s as Splitter;
                if (!(s is Splitter))
                {
                    return;
                }
                sender.SplitterVerticalPaint(e);
            };
            splitterRH.Paint += (s, e) =>
            {
                Splitter sender = s as Splitter;
                if (!(s is Splitter))
                {
                    return;
                }
                sender.SplitterHorizontalPaint(e);
            };
            splitterRV.Paint += (s, e) =>
            {
                Splitter sender = s as Splitter;
                if (!(s is Splitter))
                {
                    return;
                }
                sender.SplitterVerticalPaint(e);
            };
        }

        #endregion

        #region 模块初始化

        /// <summary>
        /// 初始化模块，根据显示隐藏情况处理
        /// </summary>
        private void InitModules()
        {
            // Read first so a newly created order panel and newly created charts all start on the
            // contract selected in the quotes list.
            NativeCodeID currentCodeID = GetCodeID();

            #region 账户管理

            // Null checks make this method repeatable. The account panel is rebuilt after each
            // collapse, but superOrderUC is never disposed by CleanupModules, so it is kept and
            // only re-linked below.
            if (accountManageTypeOne == null)
            {
                accountManageTypeOne = new AccountManageTypeOne();
                accountManageTypeOne.SetUI(2, 270);
                panelDatas.Controls.Add(accountManageTypeOne);
            }

            #endregion

            #region 下单模块

            if (superOrderUC == null)
            {
                superOrderUC = new SuperOrderUC();
                superOrderUC.CurCodeID = currentCodeID;
                superOrderUC.InitUIFlag(false, true);
                panelPlaceOrder.Controls.Add(superOrderUC);
            }

            // Runs on every expand, because the account panel the order control pointed to may
            // have been disposed and replaced.
            superOrderUC.AccountManageUI = accountManageTypeOne;

            #endregion

            InitCharts(currentCodeID);
            ChangeSize();
        }
        #endregion

        private void InitCharts(NativeCodeID codeId)
        {
            #region K线图
            // Each chart is created only while its field is null; CleanupCharts resets the fields
            // so the next call builds fresh charts for the given code.
            if (timeSharingChart == null)
            {
                timeSharingChart = new SuperChart(false, codeId, (KChartRelationItem)null);
                panelRTop.Controls.Add(timeSharingChart);
            }

            if (klineChart == null)
            {
                klineChart = new SuperChart(true, codeId, (KChartRelationItem)null);
                klineChart.InsertStrategyesByCode("MA");
                klineChart.KLineChartInstance.KLineChart.IsShowHighLowInfo = false;
                klineChart.Padding = new Padding(0, 3, 0, 0);
                panelRBottom.Controls.Add(klineChart);
            }

            #endregion
        }

        private void CleanupCharts()
        {
            #region K线图

            // Cleanup runs before Dispose, and the field is nulled so InitCharts recognises the
            // chart as gone.
            if (timeSharingChart != null)
            {
                timeSharingChart.Cleanup();
                timeSharingChart.Dispose();
                timeSharingChart = null;
            }
            if (klineChart != null)
            {
                klineChart.Cleanup();
                klineChart.Dispose();
                klineChart = null;
            }
            #endregion
        }
        /// <summary>
        /// 根据显示隐藏，释放模块
        /// </summary>
        private void CleanupModules()
        {
            #region 分时图，K线图

            CleanupCharts();

            #endregion

            #region 账户管理

            if (accountManageTypeOne != null)
            {
                accountManageTypeOne.Cleanup();
                accountManageTypeOne.Dispose();
                accountManageTypeOne = null;
            }

            #endregion
        }

        #region 处理函数

        /// <summary>
        /// 获取当前选中合约
        /// </summary>
        /// <returns></returns>
        private NativeCodeID GetCodeID()
        {
            // Falls back to an empty NativeCodeID when any link in the chain is null.
            return quotes?.QuotesUC?.ViewModel?.SelectedCodeID ?? new NativeCodeID();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ChangeSize();
        }

        /// <summary>
        /// Example: at height 600 the right-top panel gets 300 and the right panel 510 wide, while
        /// the lower strip and order panel stay at 275 scaled by DPI regardless of size.
        /// </summary>
        private void ChangeSize()
        {
            SuspendLayout();
            panelLBottom.Height = Win32Helper.DpiH(275);
            panelPlaceOrder.Width = Win32Helper.DpiW(275);
            panelRTop.Height = (Height) / 2;
            panelRight.Width = (int)(panelRTop.Height * 1.7);
            ResumeLayout(false);
        }


        /// <summary>
        /// 最大化
        /// </summary>
        /// <param name="isExpand"></param>
        private void SwitchUI(bool isExpand)
        {
            // Modules are created or disposed before the panels' visibility is set, all inside one
            // suspended layout pass.
            isExpanded = isExpand;

            SuspendLayout();
            if (isExpanded)
            {
                InitModules();
            }
            else
            {
                CleanupModules();
            }
            panelLBottom.Visible = isExpanded;
            panelRight.Visible = isExpanded;
            splitterLV.Visible = isExpanded;
            splitterRH.Visible = isExpanded;
            // The 5-pixel gap above the lower strip exists only in expanded mode.
            panelQuote.Padding = new Padding(0, 0, 0, isExpanded ? Win32Helper.DpiH(5) : 0);

            SetButtonRight(buttonRightQ, panelRight);
            ResumeLayout();


            // Set after the layout resumes. The two flags are deliberately opposite: the outer
            // control mirrors the mode, while the inner list is maximized when the layout is
            // collapsed.
            quotes.IsMaximize = isExpanded;
            quotes.QuotesUC.IsMaximize = !isExpanded;
            quotes.QuotesUC.Focus();
        }

        private void SetButtonRight(Button buttonRight, Control panel)
        {
            // Text and tooltip follow the panel's visibility, so this must run after visibility
            // changes.
            buttonRight.Text = panel.Visible ? ">" : "<";
            toolTip.SetToolTip(buttonRight, panel.Visible ? "隐藏图表" : "显示图表");
        }




        private void ButtonRightQ_Click(object sender, EventArgs e)
        {
            // The decision reads the visibility before it is flipped below: hidden charts are
            // disposed, and shown charts are rebuilt for the current selection. The layout mode
            // itself is unchanged.
            if (panelRight.Visible)
            {
                CleanupCharts();
            }
            else
            {
                InitCharts(GetCodeID());
            }
            splitterLV.Visible = panelRight.Visible = !panelRight.Visible;

            SetButtonRight(buttonRightQ, panelRight);
        }
        #endregion
    }
}
