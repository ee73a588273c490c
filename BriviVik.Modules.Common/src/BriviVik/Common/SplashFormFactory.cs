/*
 * Declares the factory that gives a SplashScreenManager for a form, and the disposable busy-window
 * handle whose wait text can be changed while it is shown.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;

namespace BriviVik.Common
{
    public interface ISplashFormFactory
    {
        SplashScreenManager GetOrCreate(Form form);
    }

    public interface IBusyWindow : IDisposable
    {
        void SetDescription(string caption, string desc);
        void SetDescription(string desc);
    }
}
