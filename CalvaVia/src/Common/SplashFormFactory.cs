/*
 * Hands out a DevExpress SplashScreenManager that shows WaitForm over the given form.
 */
using DevExpress.XtraSplashScreen;
using System.Windows.Forms;
using CalvaVia.View;
using BriviVik.Common;
using BriviVik.Common.Interface;

namespace CalvaVia.Common
{
    //关于SplashFormFactory实现的生命周期：
    // 1.接口定义在TBNext.Common类库
    //.2.实现类定义在CalvaVia类库
    public class SplashFormFactory : ISplashFormFactory
    {
        public SplashScreenManager GetOrCreate(Form form)
        {
            // A new manager is built on every call; none is cached.
            return new SplashScreenManager(form, typeof(WaitForm), true, true);
        }

    }
}
