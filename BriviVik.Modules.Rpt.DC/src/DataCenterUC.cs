using System;
using System.Windows.Forms;
using ZenleTec.Modules.Rpt.Views.DataCenter;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 数据中心：基础数据清理、合约/K线数据维护、成交记录导入各占一页，页面在第一次选中时创建
    /// </summary>
    public class DataCenterUC : UserControl
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };

        private readonly Func<Control>[] pageCreators;

        public DataCenterUC()
        {
            pageCreators = new Func<Control>[] { () => new BasicDataCleanUC { ViewModel = new BasicDataCleanViewModel() }, () => new QuoteDataManagerUC(), () => new TradeDataUC() };
            tabControl.TabPages.Add("基础数据");
            tabControl.TabPages.Add("数据维护");
            tabControl.TabPages.Add("成交记录");
            tabControl.SelectedIndexChanged += (s, e) => EnsurePage(tabControl.SelectedIndex);
            Controls.Add(tabControl);
            Size = new System.Drawing.Size(1000, 600);
            EnsurePage(0);
        }

        private void EnsurePage(int index)
        {
            var page = tabControl.TabPages[index];
            if (page.Controls.Count > 0) return;

            var view = pageCreators[index]();
            view.Dock = DockStyle.Fill;
            page.Controls.Add(view);
        }
    }
}
