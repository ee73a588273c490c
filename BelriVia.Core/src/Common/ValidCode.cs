using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace BelriVia.Core
{
    /// <summary>
    /// 登录验证码：生成指定长度的随机码及其图片
    /// </summary>
    public class ValidCode
    {
        public enum ECodeType
        {
            Number,
            Letter,
            NumberAndLetter
        }

        private const string Numbers = "0123456789";
        private const string Letters = "ABCDEFGHJKLMNPQRSTUVWXYZ";
        private static readonly Random random = new Random();
        private readonly int length;
        private readonly ECodeType codeType;

        public ValidCode(int length, ECodeType codeType)
        {
            this.length = length;
            this.codeType = codeType;
        }

        /// <summary>
        /// 最近一次生成的验证码
        /// </summary>
        public string CheckCode { get; private set; }

        /// <summary>
        /// 生成新的验证码，返回其 PNG 图片流
        /// </summary>
        public Stream CreateCheckCodeImage()
        {
            string chars = codeType == ECodeType.Number ? Numbers : codeType == ECodeType.Letter ? Letters : Numbers + Letters;
            var sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                sb.Append(chars[random.Next(chars.Length)]);
            }
            CheckCode = sb.ToString();

            var stream = new MemoryStream();
            using (var bmp = new Bitmap(length * 16 + 8, 32))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                for (int i = 0; i < 6; i++)
                {
                    g.DrawLine(Pens.LightGray, random.Next(bmp.Width), random.Next(bmp.Height), random.Next(bmp.Width), random.Next(bmp.Height));
                }
                for (int i = 0; i < CheckCode.Length; i++)
                {
                    g.DrawString(CheckCode[i].ToString(), font, Brushes.DarkBlue, 4 + i * 16, 4 + random.Next(4));
                }
                bmp.Save(stream, ImageFormat.Png);
            }
            stream.Position = 0;
            return stream;
        }
    }
}
