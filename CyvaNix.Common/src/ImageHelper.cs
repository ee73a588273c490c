/*
 * Turns bitmaps into icons and loads image files without keeping the file open. ConvertToIcon
 * delegates to the shared ModuleIconManager cache keyed by imgkey. LoadImageFile logs any failure
 * and returns null.
 */
using log4net;
using System;
using System.Drawing;
using System.IO;
using CyvaNix.Log;

namespace CyvaNix.Common
{
    /// <summary>
    /// 操作图片
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// 将图片转换为图标
        /// </summary>
        /// <param name="imgkey"></param>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Icon ConvertToIcon(string imgkey, Bitmap bitmap)
        {
            if (bitmap == null)
                return null;

            // Results are cached per key, so a later call with the same imgkey returns the first
            // icon even if a different bitmap is passed.
            return ModuleIconManager.Instance.GetIcon(imgkey, bitmap);
        }

        /// <summary>
        /// Load image file
        /// </summary>
        /// <param name="imageFile"></param>
        /// <returns></returns>
        public static Bitmap LoadImageFile(string imageFile)
        {
            if (!File.Exists(imageFile))
                return null;
            try
            {
                FileStream fs = System.IO.File.OpenRead(imageFile);
                int filelength = 0;
                filelength = (int)fs.Length; //获得文件长度 
                Byte[] image = new Byte[filelength]; //建立一个字节数组 
                fs.Read(image, 0, filelength); //按字节流读取
                // Image.FromStream needs its stream for the image's lifetime, so the decoded image
                // is copied into a new Bitmap below. That copy is independent of the stream and
                // the file.
                System.Drawing.Image result = System.Drawing.Image.FromStream(new MemoryStream(image));
                fs.Close();

                Bitmap bitmap = new Bitmap(result);
                result.Dispose();
                return bitmap;
            }
            catch (Exception e)
            {
                Logger.Error("ImageHelper.LoadImageFile( " + imageFile + " ) Error; ", e);
                return null;
            }
        }
    }
}
