using System;
using CalvaVia.View.Base;

namespace DalnoTia.View
{
    /// <summary>
    /// 量化平台的主窗体: 页面、状态栏与菜单处理都来自BaseMainForm, 这里只排出菜单.
    /// </summary>
    public partial class MainForm : BaseMainForm
    {
        public MainForm()
        {
            Init();
        }

        /// <summary>
        /// 窗体显示后检查授权, 未激活时弹出激活窗口
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!BelriVia.Core.View.SubItems.ActivationHelper.CheckExpired())
            {
                new CalvaVia.View.SubItems.FormActivation().ShowDialog(this);
            }
        }

        protected override void InitMainMenu()
        {
            menuButtonNav = CreateMenuButton("menuButtonNav", "导航", null, BarUpDownButton_Click);
            menuButtonNav.Checked = true;
            CaptionButtons.Add(menuButtonNav);

            menuButtonWS = CreateMenuButton("menuButtonWS", "工作区", contextMenuWS, MenuButton_Click);
            CaptionButtons.Add(menuButtonWS);
            menuButtonTactic = CreateMenuButton("menuButtonTactic", "策略", contextMenuTactic, MenuButton_Click);
            CaptionButtons.Add(menuButtonTactic);
            menuButtonSys = CreateMenuButton("menuButtonSys", "系统", contextMenuSys, MenuButton_Click);
            CaptionButtons.Add(menuButtonSys);
            menuButtonInfo = CreateMenuButton("menuButtonInfo", "帮助", contextMenuInfo, MenuButton_Click);
            CaptionButtons.Add(menuButtonInfo);

            AddToolStripMenuItem("打开工作区", contextMenuWS, menuButtonWS, OpenWorkSpace_Click);
            AddToolStripMenuItem("新建工作区", contextMenuWS, menuButtonWS, AddWorkSpace_Click);
            AddToolStripMenuItem("保存工作区", contextMenuWS, menuButtonWS, SaveWorkSpace_Click);

            AddToolStripMenuItem("公式管理", contextMenuTactic, menuButtonTactic, BarButtonTactic_Click);
            AddToolStripMenuItem("事件发送器", contextMenuTactic, menuButtonTactic, tsmiGeneralEventManager_Click);
            AddToolStripMenuItem("组合报告", contextMenuTactic, menuButtonTactic, tsmiPortfolioReportPage_Click);

            AddToolStripMenuItem("系统设置", contextMenuSys, menuButtonSys, ToolStripMenuItemSysSetting_Click);
            AddToolStripMenuItem("数据中心", contextMenuSys, menuButtonSys, tsmiBasicDataCenter_Click);

            AddToolStripMenuItem("检查更新", contextMenuInfo, menuButtonInfo, CheckVersionUpdate_Click);
            AddToolStripMenuItem("关于我们", contextMenuInfo, menuButtonInfo, AboutUs_Click);
        }
    }
}
