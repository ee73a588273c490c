/*
 * Application-level contract: it builds and exposes the main and login forms, holds the exiting
 * and initialization-finished flags, and exits the application.
 */
using torsafen;

namespace BriviVik.Common.Interface
{
    public interface IAppService
    {
        void InitMainForm();

        IMainForm GetMainForm();

        ILoginForm GetLoginForm();

        void SetAppExiting(bool appExiting);

        bool GetAppExiting();

        void SetAppIsInitFinished(bool isInitFinished);

        bool GetAppIsInitFinished();

        void ApplicationExit();
    }
}
