/*
 * Applies DevExpress skins at two levels: the global default skin and font, or the look-and-feel
 * of particular controls, bar managers and tabbed MDI managers. GetThemeName turns the saved
 * SysThemeType into one of the two custom skin names. The control overloads walk the child-control
 * tree and pass each child's look-and-feel to the UserLookAndFeel overloads. A BarManager passed
 * with a control is handled too. The BarManager and tabbed MDI overloads first make sure the
 * manager has a controller whose look-and-feel can be set.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using DevExpress.XtraTabbedMdi;

namespace BriviVik.Common
{
    public static class SkinManager
    {
        public const string Skin_Name_Default = "Office 2016 Colorful";
        public const string Skin_Name_White = "FenriTor"; // 主题色
        public const string Skin_Name_Dark = "FenriTorDark"; // 暗色
        /// <summary>
        /// Dark gives "FenriTorDark". White, and any other value that falls to default, gives
        /// "FenriTor".
        /// </summary>
        public static string GetThemeName()
        {
            switch (SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType)
            {
                case ThemeType.Dark:
                {
                    return Skin_Name_Dark;
                }
                case ThemeType.White:
                default:
                {
                    return Skin_Name_White;
                }
            }
        }

        /// <summary>
        /// 初始化默认皮肤
        /// </summary>
        public static void InitDefaultSkin()
        {
            // The custom skins live in their own assembly, so it must be registered before
            // SetWinFormTheme can find "FenriTor" by name.
            var asm = typeof(DevExpress.UserSkins.FenriTor).Assembly;
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(asm);
            // Always starts with the white skin, whatever SysThemeType holds.
            SetWinFormTheme(Skin_Name_White);
        }

        /// <summary>
        /// 设置窗体的主题皮肤
        /// </summary>
        /// <param name="skinName"></param>
        public static void SetWinFormTheme(string skinName)
        {
            UserLookAndFeel.Default.SetSkinStyle(skinName);
            // Replaces the default font of all DevExpress appearances with a 9-point font, after
            // the skin is set.
            AppearanceObject.DefaultFont = new System.Drawing.Font("微软雅黑", 9F);
        }

        /// <summary>
        /// UseDefaultLookAndFeel is turned off first; while it stays on, the object follows the
        /// global default and the SkinName set here has no effect.
        /// </summary>
        public static void UseThemeSkin(UserLookAndFeel lookAndFeel)
        {
            lookAndFeel.UseDefaultLookAndFeel = false;
            lookAndFeel.SkinName = GetThemeName();
        }

        public static void UseDefaultSkin(UserLookAndFeel lookAndFeel)
        {
            lookAndFeel.UseDefaultLookAndFeel = false;
            // Copies the global skin name as it is at the time of the call.
            lookAndFeel.SkinName = UserLookAndFeel.Default.SkinName;
        }

        /// <summary>
        /// Visits children depth-first, so each child's descendants get the skin before the child
        /// does. Only descendants are touched, not ctrl itself. Children without
        /// ISupportLookAndFeel are skipped.
        /// </summary>
        static void UseDefaultSkin(this System.Windows.Forms.Control ctrl)
        {
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                var item = ctrl.Controls[i];
                if (item.Controls.Count > 0)
                {
                    item.UseDefaultSkin();
                }
                UserLookAndFeel skin;
                skin = item.GetLookAndFeel();
                if (skin != null)
                {
                    UseDefaultSkin(skin);
                }
            }
        }

        static void UseThemeSkin(this System.Windows.Forms.Control ctrl)
        {
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                var item = ctrl.Controls[i];
                if (item.Controls.Count > 0)
                {
                    item.UseThemeSkin();
                }
                UserLookAndFeel skin;
                skin = item.GetLookAndFeel();
                if (skin != null)
                {
                    UseThemeSkin(skin);
                }
            }
        }

        /// <summary>
        /// Returns null when the component does not implement ISupportLookAndFeel; callers check
        /// for null before using it.
        /// </summary>
        public static UserLookAndFeel GetLookAndFeel(this System.ComponentModel.Component component)
        {
            ISupportLookAndFeel skin;
            if ( (skin = component as ISupportLookAndFeel) != null )
            {
                return skin.LookAndFeel;
            }
            return null;
        }

        /// <summary>
        /// A component is used only when it is a BarManager; null or any other type is ignored.
        /// ctrl.UseDefaultSkin() binds to the private overload that has no optional parameter, so
        /// this method does not call itself.
        /// </summary>
        public static void UseDefaultSkin(this System.Windows.Forms.Control ctrl,System.ComponentModel.Component component = null)
        {
            BarManager barManager;
            if ((barManager = component as BarManager) != null )
            {
                barManager.UseDefaultSkin();
            }
            ctrl.UseDefaultSkin();
        }

        /// <summary>
        /// Same as UseDefaultSkin above, but applies the theme skin from GetThemeName.
        /// </summary>
        public static void UseThemeSkin(this System.Windows.Forms.Control ctrl,System.ComponentModel.Component component = null)
        {
            BarManager barManager;
            if ((barManager = component as BarManager) != null)
            {
                barManager.UseThemeSkin();
            }
            ctrl.UseThemeSkin();
        }

        public static void UseDefaultSkin(this BarManager barManager)
        {
            // Creates a controller in the manager's Container if there is none, so
            // Controller.LookAndFeel can be set on the next line.
            if (barManager.Controller == null)
            {
                barManager.Controller = new BarAndDockingController(barManager.Container);
            }
            UseDefaultSkin(barManager.Controller.LookAndFeel);
        }

        public static void UseThemeSkin(this BarManager barManager)
        {
            if (barManager.Controller == null)
            {
                barManager.Controller = new BarAndDockingController(barManager.Container);
            }
            UseThemeSkin(barManager.Controller.LookAndFeel);
        }

        /// <summary>
        /// Same controller step as for BarManager. Tabbed MDI managers have only the theme variant.
        /// </summary>
        public static void UseThemeSkin(this XtraTabbedMdiManager tabbedMdiManager)
        {
            if (tabbedMdiManager.Controller == null)
            {
                tabbedMdiManager.Controller = new BarAndDockingController(tabbedMdiManager.Container);
            }
            UseThemeSkin(tabbedMdiManager.Controller.LookAndFeel);
        }

        /// <summary>
        /// Extension methods can run on a null receiver, so a null component does nothing.
        /// </summary>
        public static void UseDefaultSkin(this ISupportLookAndFeel component)
        {
            ISupportLookAndFeel skin;
            if ((skin = component) != null)
            {
                UseDefaultSkin(skin.LookAndFeel);
            }
        }

        public static void UseThemeSkin(this ISupportLookAndFeel component)
        {
            ISupportLookAndFeel skin;
            if ((skin = component) != null)
            {
                UseThemeSkin(skin.LookAndFeel);
            }
        }
    }
}
