/*
 * Loads images embedded in this assembly. GetImage, GetImageofCommonImage and GetKchartImage build
 * a manifest resource name from a fixed folder and the given name. They try an .ico file first and
 * a .png second, and return null when neither exists. GetBitmapResource and GetBitmapFromResource
 * accept only pack URIs under the BriviVik.Common component prefix: the first turns the path into
 * a manifest resource name, and the second looks the path up as a key in the "BriviVik.Common.g"
 * resource set and returns a copied Bitmap. The two Bitmap methods log decoding errors and return
 * null, while the Image methods let decoding errors propagate.
 */
using System;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Drawing;
using System.Reflection.Emit;
using System.Globalization;
using CyvaNix.Log;

namespace BriviVik.Common
{
    /// <summary>
    /// 常用图片资源获取方法
    /// </summary>
    public sealed class ImageResUtils
    {
        /// <summary>
        /// The assembly that declares this class, which holds the embedded image resources.
        /// </summary>
        private static Assembly _Assembly = typeof(ImageResUtils).Assembly;

        /// <summary>
        /// 用于从程序集资源中获取工具栏图片
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Image GetImage(string name)
        {
            // For name "Save" this gives "BriviVik.Common.Resources.ToolBar.Save.ico";
            // GetManifestResourceStream matches names case-sensitively, so name must match the
            // casing of the embedded file.
            string fullName = string.Format("BriviVik.Common.Resources.{0}.{1}.ico", "ToolBar", name);
            Stream stream = _Assembly.GetManifestResourceStream(fullName);
            // The .png name is tried only when no .ico exists, so an .ico wins when both are
            // embedded.
            if (stream == null)
            {
                fullName = string.Format("BriviVik.Common.Resources.{0}.{1}.png", "ToolBar", name);
                stream = _Assembly.GetManifestResourceStream(fullName);
            }

            if (stream == null)
            {
                return null;
            }
            else
            {
                // The stream is left open, since Image.FromStream needs its stream for the
                // lifetime of the image. A stream that is not a valid image makes FromStream
                // throw, and nothing here catches it.
                return Image.FromStream(stream);
            }
        }

        /// <summary>
        /// 用于从程序集资源中获取公共图片
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Image GetImageofCommonImage(string name)
        {
            string fullName = string.Format("BriviVik.Common.Resources.{0}.{1}.ico", "Common", name);
            Stream stream = _Assembly.GetManifestResourceStream(fullName);
            if (stream == null)
            {
                fullName = string.Format("BriviVik.Common.Resources.{0}.{1}.png", "Common", name);
                stream = _Assembly.GetManifestResourceStream(fullName);
            }

            if (stream == null)
            {
                return null;
            }
            else
            {
                return Image.FromStream(stream);
            }
        }
        /// <summary>
        /// 获取K线图标准画图颜色图片
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Image GetKchartImage(string name)
        {
            // The folder part itself holds a dot, so name "X" becomes
            // "BriviVik.Common.Resources.ProgramTrade.FormChart.X.ico".
            string fullName = string.Format("BriviVik.Common.Resources.{0}.{1}.ico", "ProgramTrade.FormChart", name);
            Stream stream = _Assembly.GetManifestResourceStream(fullName);
            if (stream == null)
            {
                fullName = string.Format("BriviVik.Common.Resources.{0}.{1}.png", "ProgramTrade.FormChart", name);
                stream = _Assembly.GetManifestResourceStream(fullName);
            }

            if (stream == null)
            {
                return null;
            }
            else
            {
                return Image.FromStream(stream);
            }
        }


        /// <summary>
        /// 从当前程序集的Resource文件中按照uri获取Bitmap对象
        /// 【TBNext控件资源约定】控件类型写在uri中:BriviVik.FutureOption;component/
        /// 适合于WinForm使用,比如判断是ToolBtnPictureBox获取不同尺寸的图片
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static Bitmap GetBitmapResource(string uri)
        {
            string header = "pack://application:,,,/BriviVik.Common;component/";
            // The prefix test ignores case under the current culture, and any other URI, such as
            // one for a different assembly, returns null. A null uri throws NullReferenceException
            // here.
            if (!uri.StartsWith(header, StringComparison.CurrentCultureIgnoreCase))
            {
                return null;
            }

            // Turns the path part into a manifest resource name by replacing "/" with ".". For
            // example, ".../component/Images/a.png" becomes "BriviVik.Common.Images.a.png".
            string itemName = "BriviVik.Common." + uri.Substring(header.Length).Replace("/", ".");
            // This uses the executing assembly, the same one as the cached _Assembly used by the
            // Get*Image methods.
            Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(itemName);
            // A missing resource returns null without logging, unlike a decoding failure below.
            if (null == stream)
            {
                return null;
            }

            try
            {
                // The Bitmap constructor throws ArgumentException for data that is not a valid
                // image; that and any other exception are logged with the uri and turned into
                // null.
                return new Bitmap(stream);
            }
            catch (Exception err)
            {
                Logger.Error("ImageResUtils.GetBitmapResouce( " + uri + " ) Error; ", err);
                return null;
            }
        }


        /// <summary>
        /// 获取程序集中资源文件中的图片Resources
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static Bitmap GetBitmapFromResource(string uri)
        {
            string header = "pack://application:,,,/BriviVik.Common;component/";
            if (!uri.StartsWith(header, StringComparison.CurrentCultureIgnoreCase))
            {
                return null;
            }
            // The remaining path is matched against keys in the "BriviVik.Common.g" resource set,
            // not against manifest resource names.
            string itemName = uri.Substring(header.Length);

            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            // A new ResourceManager is built on every call, so nothing is cached between calls.
            // GetResourceSet asks for the "en" set, creating it if needed, and with tryParents
            // true falls back to the neutral resources when no "en" set exists.
            ResourceManager resourceManager = new ResourceManager("BriviVik.Common.g", myAssembly);
            ResourceSet resourceSet = resourceManager.GetResourceSet(new CultureInfo("en"), true, true);

            Stream imgStream = null;
            foreach (System.Collections.DictionaryEntry res in resourceSet)
            {
                // Keys are compared ignoring case in a linear scan, and the first matching key
                // wins.
                if (string.Compare(itemName, res.Key.ToString(), true) == 0)
                {
                    // A matching entry whose value is not a Stream leaves imgStream null, so the
                    // method returns null as if nothing matched.
                    imgStream = res.Value as Stream;
                    break;
                }
            }

            if (imgStream == null)
                return null;

            Bitmap bmp = null;
            try
            {
                using (Bitmap tmp = new Bitmap(imgStream))
                {
                    // The temporary Bitmap read from the stream is disposed when the using block
                    // ends, and only its copy leaves the method.
                    bmp = new Bitmap(tmp);
                }
            }
            catch (Exception err)
            {
                Logger.Error("ImageResUtils.GetBitmapResouce( " + uri + " ) Error; ", err);
                bmp = null;
            }
            finally
            {
                // The returned Bitmap is a copy, so it does not depend on the stream.
                imgStream.Dispose();
            }

            return bmp;
        }
    }
}
