/*
 * Supplies DevExpress splash screen managers showing WaitForm for the given form; each call builds
 * a new manager.
 */
using DevExpress.XtraSplashScreen;
using System.Windows.Forms;
using BelriVia.Core.View;
using BriviVik.Common;

namespace BelriVia.Core.Common
{
    public class SplashFormFactory : ISplashFormFactory
    {
        public SplashScreenManager GetOrCreate(Form form)
        {
            return new SplashScreenManager(form, typeof(WaitForm), true, true);
        }
    }
}
