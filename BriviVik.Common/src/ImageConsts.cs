/*
 * Loads the application's branding images from resources embedded in this assembly, lets callers
 * replace them, and exposes fixed app name constants and broker details. All resource names share
 * one folder prefix built from IMAGE_DIR_NAME. The static constructor runs once on first use; any
 * resource that is absent leaves its property null until InitImages supplies one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Interfaces;
using torsafen;

namespace BriviVik.Common
{
    public static class ImageConsts
    {
        private const string IMAGE_DIR_NAME = "SYVARO";
        private static readonly string ExeResourceName = "BriviVik.Common.Resources.Versions." + IMAGE_DIR_NAME + ".exe.ico";
        private static readonly string SystemIconResourceName = "BriviVik.Common.Resources.Versions." + IMAGE_DIR_NAME + ".app.ico";
        private static readonly string LoginBackgroundResourceName = "BriviVik.Common.Resources.Versions." + IMAGE_DIR_NAME + ".login.png";
        private static readonly string AboutUsResourceName = "BriviVik.Common.Resources.Versions." + IMAGE_DIR_NAME + ".about.png";
        private static readonly string TitleImageResourceName = "BriviVik.Common.Resources.Versions." + IMAGE_DIR_NAME + ".upLeft.png";


        public static Icon SystemIcon { get; private set; }
        public static Image LoginBackground { get; private set; }
        public static Image AboutUs { get; private set; }
        public static Bitmap TitleImage { get; private set; }

        public const string Name = "开拓者量化平台(DalnoTia)";
        public const string SimpleName = "开拓者量化平台";

        public const eAppInstanceType AppInstanceType = eAppInstanceType.PC;

        /// <summary>
        /// BrokerInfo is a public mutable field, so it can be replaced with another IBrokerInfo,
        /// which MultiLoginString then consults.
        /// </summary>
        internal static BrokerType BrokerType = BrokerType.Default;
        public static IBrokerInfo BrokerInfo = new BrokerInfo();

        static ImageConsts()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            // Each resource stream is disposed after use, which is why the images below are built
            // from memory copies.
            using (Stream stream = thisAssembly.GetManifestResourceStream(SystemIconResourceName))
            {
                if (stream != null)
                {
                    SystemIcon = new Icon(stream);
                }
            }
            using (Stream stream = thisAssembly.GetManifestResourceStream(LoginBackgroundResourceName))
            {
                if (stream != null)
                {
                    LoginBackground = Image.FromStream(CopyToMemory(stream));
                }
            }
            using (Stream stream = thisAssembly.GetManifestResourceStream(AboutUsResourceName))
            {
                if (stream != null)
                {
                    AboutUs = Image.FromStream(CopyToMemory(stream));
                }
            }
            using (Stream stream = thisAssembly.GetManifestResourceStream(TitleImageResourceName))
            {
                if (stream != null)
                {
                    TitleImage = new Bitmap(CopyToMemory(stream));
                }
            }
        }

        // GDI+ images read from their stream for their whole lifetime, so they get a copy that stays open.
        private static MemoryStream CopyToMemory(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            memory.Position = 0;
            return memory;
        }

        /// <summary>
        /// Only non-null arguments replace the current images, so a caller can override some and
        /// keep the rest.
        /// </summary>
        public static void InitImages(Icon systemIcon, Image loginBg, Image aboutUs, Bitmap titleImage)
        {
            if (systemIcon != null) SystemIcon = systemIcon;
            if (loginBg != null) LoginBackground = loginBg;
            if (aboutUs != null) AboutUs = aboutUs;
            if (titleImage != null) TitleImage = titleImage;
        }

        /// <summary>
        /// Picks the first multi-login text when broker common functions are enabled and the second
        /// when they are disabled; the check runs on every read.
        /// </summary>
        public static string MultiLoginString
        {
            get
            {
                if (!BrokerInfo.BrokerCommFuncDisabled())
                    return Resource.MultiLogin1String;
                return Resource.MultiLogin2String;
            }
        }
    }

    /// <summary>
    /// Type reads the static BrokerType field at each access, and SoftVersion queries the
    /// authentication service each time.
    /// </summary>
    public sealed class BrokerInfo : IBrokerInfo
    {
        public BrokerType Type => ImageConsts.BrokerType;
        public NativeSoftVersion SoftVersion => DataManager.Instance.AuthenService.GetSoftVersion();

        private string id;
        public string Id
        {
            get
            {
                GetIdName();
                return id;
            }
        }

        private string name;
        public string Name
        {
            get
            {
                GetIdName();
                return name;
            }
        }

        /// <summary>
        /// Fetches id and name together by reference only while both are still empty; once either
        /// is filled no further call is made, while a service that fills neither is asked again on
        /// every access.
        /// </summary>
        private void GetIdName()
        {
            if (!string.IsNullOrEmpty(id) || !string.IsNullOrEmpty(name)) return;
            DataManager.Instance.AuthenService.GetSoftProduct(ref id, ref name);
        }
    }
}
