/*
 * Gives two kinds of busy indicator, each returned as a disposable for a using block. ShowWaitFlag
 * drives the main form's wait form through AppHelper.CMainForm. ShowWaitForm uses a
 * SplashScreenManager that the registered ISplashFormFactory gives for the control's form. Both
 * can disable a control while busy and enable it again on Dispose. The overloads with caption and
 * description set the text right after the wait form is shown.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using Microsoft.Practices.ServiceLocation;
using CyvaNix.Log;

namespace BriviVik.Common
{
    public static class WaitFormExtensions
    {
        class WaitFormDisposable : IDisposable
        {
            readonly Control control;
            readonly bool disableControl;

            /// <summary>
            /// Disables the control before the wait form is shown; Dispose enables it again before
            /// closing.
            /// </summary>
            public WaitFormDisposable(Control control, bool disableControl)
            {
                this.control = control;
                this.disableControl = disableControl;
                if (disableControl)
                {
                    control.Enabled = false;
                }
                AppHelper.CMainForm.ShowWaitForm(true);
            }

            /// <summary>
            /// The final argument passed to NodifyWaitFormMessage is always false here.
            /// </summary>
            public void SetDescription(string caption, string desc)
            {
                AppHelper.CMainForm.NodifyWaitFormMessage(caption, desc, false);
            }

            public void Dispose()
            {
                if (disableControl)
                {
                    control.Enabled = true;
                }
                AppHelper.CMainForm.CloseWaitForm(true);
            }
        }

        public static IDisposable ShowWaitFlag(this Control control)
        {
            // disableControl defaults to false, so the control stays enabled.
            return ShowWaitFlag(control, false);
        }

        public static IDisposable ShowWaitFlag(this Control control, bool disableControl)
        {
            return new WaitFormDisposable(control, disableControl);
        }

        public static IDisposable ShowWaitFlag(this Control control, bool disableControl, string caption, string description)
        {
            var result = new WaitFormDisposable(control, disableControl);
            result.SetDescription(caption, description);
            return result;
        }

        class BrandNewWaitFormDisposable : IBusyWindow
        {
            readonly Form form;
            readonly Control contentControl;
            readonly bool disable;
            readonly SplashScreenManager splash;

            /// <summary>
            /// Resolved once, when the class is first used. If the ServiceLocator is not set up by
            /// then, the failure comes out as a TypeInitializationException.
            /// </summary>
            static readonly ISplashFormFactory splashFormFactory = ServiceLocator.Current.GetInstance<ISplashFormFactory>();

            public void Dispose()
            {
                if (disable)
                {
                    contentControl.Enabled = true;
                }
                CloseWaitForm();
            }

            private BrandNewWaitFormDisposable(Form form, Control contentControl, bool disable)
            {
                this.form = form;
                this.contentControl = contentControl;
                this.disable = disable;
                // The factory gives the manager for the host form; the wait form is shown on it
                // before contentControl is disabled.
                splash = splashFormFactory.GetOrCreate(form);
                ShowWaitForm();
                if (disable)
                {
                    contentControl.Enabled = false;
                }
            }

            /// <summary>
            /// The host form is found with FindForm, so the control must already be placed on a
            /// form.
            /// </summary>
            public BrandNewWaitFormDisposable(Control contentControl,bool disable) 
                : this(contentControl.FindForm(), contentControl, disable)
            {
                
            }

            /// <summary>
            /// The form acts as both the host and the control that is disabled.
            /// </summary>
            public BrandNewWaitFormDisposable(Form form, bool disable)
                : this(form, form, disable)
            {
                
            }

            private void ShowWaitForm()
            {
                // Does nothing if this manager's wait form is already visible, so it is never
                // shown twice.
                if (splash.IsSplashFormVisible) return;
                splash.ShowWaitForm();
            }

            private void CloseWaitForm()
            {
                // Closes the wait form whenever it is visible, no matter which instance showed it.
                if (splash.IsSplashFormVisible)
                {
                    splash.CloseWaitForm();
                }
            }

            public void SetDescription(string caption, string desc)
            {
                // While the wait form is hidden, the text is neither logged nor set.
                if (!splash.IsSplashFormVisible)
                    return;
                Logger.Info(caption + ": " + desc);
                splash.SetWaitFormCaption(caption);
                splash.SetWaitFormDescription(desc);
            }

            public void SetDescription(string desc)
            {
                if (!splash.IsSplashFormVisible)
                    return;
                Logger.Info(desc);
                splash.SetWaitFormDescription(desc);
            }
        }

        public static IBusyWindow ShowWaitForm(this Control control)
        {
            // Does not disable the control.
            return new BrandNewWaitFormDisposable(control, false);
        }

        public static IBusyWindow ShowWaitForm(this Control control,bool disable)
        {
            return new BrandNewWaitFormDisposable(control, disable);
        }

        public static IBusyWindow ShowWaitForm(this Control control, bool disable,string caption,string description)
        {
            var result = new BrandNewWaitFormDisposable(control, disable);
            result.SetDescription(caption, description);
            return result;
        }
    }
}
