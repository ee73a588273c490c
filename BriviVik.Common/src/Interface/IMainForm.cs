using System.Windows.Forms;
using System.Collections.Generic;
using BriviVik.Modules.Model;
using torsafen;
using System.Drawing;
using LanroVik.Forms;

namespace BriviVik.Common.Interface
{
    /// <summary>
    /// Contract the main window offers to pages and services: page opening and docking, wait form,
    /// alerts, window state and keyboard input.
    /// </summary>
    public interface IMainForm
    {
        /// <summary>
        /// 主窗口标题栏按钮
        /// </summary>
        CaptionButtonCollection CaptionButtons { get; }

        /// <summary>
        /// 联动窗口信息
        /// </summary>
        GangedMsg GetGangedMsg();

        /// <summary>
        /// Builds the linked-window info that GetGangedMsg returns.
        /// </summary>
        void InitGangedMsg();

        List<ToolStripMenuItem> ToolStripMenuItems { get; }

        Form CurrentPageForm { get; }

        /// <summary>
        /// Read and written by callers during closing to record that a close was cancelled.
        /// </summary>
        bool IsCancelClosing { get; set; }

        /// <summary>
        /// 是否全部撤单
        /// </summary>
        bool IsCancelAll { get; set; }

        /// <summary>
        /// 是否显示撤单按钮在单行标签
        /// </summary>
        bool IsShowCancelOnSingle { get; set; }

        /// <summary>
        /// Exits without going through the cancelable closing path of MainFormClosing.
        /// </summary>
        void ForceExit();
        /// <summary>
        /// 显示等待窗口
        /// </summary>
        void ShowWaitForm(bool disableUI = false);

        /// <summary>
        /// 关闭等待窗口
        /// </summary>
        void CloseWaitForm(bool disableUI = false);

        /// <summary>
        /// 显示右下角泡泡消息
        /// </summary>
        /// <param name="msgTitle"></param>
        /// <param name="msgContent"></param>
        /// <param name="msgLevel"></param>
        void ShowAlertMessage(string msgTitle, string msgContent, ENotifyMsgLevel msgLevel);

        /// <summary>
        /// Turns the given form into a floating window.
        /// </summary>
        void FloatForm(Form form);

        /// <summary>
        /// 以浮动窗口形式打开单据页面窗体
        /// </summary>
        /// <param name="formPage">窗体</param>
        void ShowAsFloatForm(Form formPage);

        /// <summary>
        /// 打开指定功能模块
        /// </summary>
        void OpenPage(ModuleItem pageModuleItem, bool isFloat = false, bool isTemp = false);

        /// <summary>
        /// 动态更新等待窗口消息提示
        /// </summary>
        void NodifyWaitFormMessage(string caption, string desc, bool iscmd = true);

        /// <summary>
        /// 批量打开系统内置预设的窗体
        /// </summary>
        /// <param name="listPageModuleItem"></param>
        void OpenSysPage(List<PageItem> listPageModuleItem, bool showwaitform = true);

        /// <summary>
        /// 打开指定功能模块(内置程序指定停靠位置)
        /// </summary>
        void OpenSysPage(ModuleItem pageModuleItem, PageDockAttr pageAttr, bool isFloat = false);

        /// <summary>
        /// 保存当前工作区
        /// </summary>
        void SaveWorkspace(Form formPage, bool notPopSave);

        /// <summary>
        /// 将指定的窗口添加进入主窗口
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <param name="control"></param>
        void AddAndDockActiveModulePane(ModuleItem moduleItem, UserControl control = null);

        /// <summary>
        /// 根据窗口关闭窗口(止盈止损)
        /// </summary>
        /// <param name="control"></param>
        void RemoveDocumentByControl(UserControl control);

        /// <summary>
        /// 获取当前容器中所有的页面窗体
        /// </summary>
        /// <returns></returns>
        List<Form> GetAllPageForm();

        /// <summary>
        /// 获取当前容器当前页面窗体
        /// </summary>
        /// <returns></returns>
        Dictionary<string, Form> GetDtAllPageForm();

        /// <summary>
        /// 判断容器中所有的页面是否已经全部关闭
        /// </summary>
        /// <param name="closingForm"></param>
        /// <returns></returns>
        bool AllPageIsClosed(Form closingForm = null);

        /// <summary>
        /// 主窗口退出时    退出后所有窗体都会关闭
        /// </summary>
        /// <param name="currentForm"></param>
        /// <param name="isExit"></param>
        /// <returns></returns>
        bool MainFormClosing(Form currentForm = null, bool isExit = false);

        /// <summary>
        /// 获取指定标题的页面窗体
        /// </summary>
        /// <param name="title"></param>
        /// <param name="isFindAll"></param>
        /// <returns></returns>
        Form GetPageForm(string title, bool isFindAll = true);

        /// <summary>
        /// 获取指定标题的页面窗体
        /// </summary>
        /// <param name="group"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Form GetPageForm(string group, string name);

        /// <summary>
        /// 刷新模块
        /// </summary>
        void RefreshModules();

        /// <summary>
        /// 隐藏模块列表
        /// </summary>
        void HideModulesBox();

        /// <summary>
        /// 显示模块列表
        /// </summary>
        void ShowAddModulesForm(Form formPage);

        /// <summary>
        /// 刷新菜单状态
        /// </summary>
        void RefreshModulesEnable();

        /// <summary>
        /// 切换菜单栏锁定状态
        /// </summary>
        /// <param name="isLock">是否锁定</param>
        void SwithLockStatus(bool isLock);

        /// <summary>
        /// 主窗口的键位交互
        /// </summary>
        /// <param name="e"></param>
        void ProcessOnKeyDown(KeyEventArgs e);

        /// <summary>
        /// 主窗口的按键字符交互
        /// </summary>
        /// <param name="e"></param>
        void ProcessOnKeyPress(KeyPressEventArgs e);

        /// <summary>
        /// Work meant for a background thread; it must not touch controls directly.
        /// </summary>
        void MainForm_BackThreadWork(object sender, System.EventArgs e);

        /// <summary>
        /// Work meant for the UI thread, where controls can be updated.
        /// </summary>
        void MainForm_MainThreadWork(object sender, System.EventArgs e);

        //PageData
        PageData ReadUserStrategyListOnPage(ModuleItem pageModuleItem, Dictionary<string, string> supportModuleClassDC, bool readstrategy, bool signedExport);


        #region 窗口状态
        //通过Activated消息记录状态 并将状态放入状态缓存中
        FormWindowState LastWindowState { get; }

        //将状态放入状态缓存中并设置窗口状态
        void SetWindowState(FormWindowState windowState);

        FormWindowState GetWindowState();

        void SetWindowEnable(bool enable);

        /// <summary>
        /// These three adjust floating and child forms together, for example after the main window
        /// changes state.
        /// </summary>
        void NormalFloatMaxForms();
        void ReSetChildMinForms();
        void ReSetChildNormalForms();
        #endregion

        //#1016 安全校验相关
        void RestartoSafeCheck();


        //显示状态栏信息
        void SetStatusInfo(string infoStr);

        /// <summary>
        /// Bounds in normal state, kept valid while minimized or maximized.
        /// </summary>
        Rectangle NormalBounds { get; }

    }
}
