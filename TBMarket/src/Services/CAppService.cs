using BriviVik.Common.Interface;

namespace TBMarket.Services
{
    /// <summary>
    /// Exposes the App statics to modules through IAppService; exported into the MEF container in
    /// App.Init.
    /// </summary>
    public class CAppService: IAppService
    {
        /// <summary>
        /// 获取主窗体
        /// </summary>
        /// <returns></returns>
        public IMainForm GetMainForm()
        {
            // Null until InitMainForm has been called.
            return App.MainForm;
        }

        /// <summary>
        /// 获取登录窗体
        /// </summary>
        /// <returns></returns>
        public ILoginForm GetLoginForm()
        {
            // Null before the login dialog is created in ShowMainWindow.
            return App.LoginForm;
        }

        /// <summary>
        /// 初始化主窗体
        /// </summary>
        /// <returns></returns>
        public void InitMainForm()
        { 
            App.InitMainForm();
        }

        /// <summary>
        /// 设置应用程序是否退出
        /// </summary>
        /// <param name="appExiting"></param>
        public void SetAppExiting(bool appExiting)
        {
            App.AppExiting = appExiting;
        }

        /// <summary>
        /// 返回应用程序是否退出
        /// </summary>
        public bool GetAppExiting()
        {
            return App.AppExiting;
        }

        /// <summary>
        /// 设置应用程序已经完成初始化
        /// </summary>
        /// <param name="isInitFinished"></param>
        public void SetAppIsInitFinished(bool isInitFinished)
        {
            App.IsInitFinished = isInitFinished;
        }

        /// <summary>
        /// 返回应用程序是否已经完成初始化
        /// </summary>
        public bool GetAppIsInitFinished()
        {
            return App.IsInitFinished;
        }

        /// <summary>
        /// 关闭并退出系统
        /// </summary>
        public void ApplicationExit()
        {
            // Runs the full ordered shutdown and then Application.Exit.
            App.ApplicationExit();
        }
    }
}
