using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CyvaNix.Common
{
    /// <summary>
    /// 常用转换：时间、枚举描述、颜色、数值、校验
    /// Timett 为 TB 数字时间：yyyyMMdd、yyyyMMddHHmmss 或 yyyyMMddHHmmssfff；UnixMillTime 为 UTC 毫秒。
    /// </summary>
    public static class NormalCommon
    {
        public const string AppFontFamily = "微软雅黑";

        public static int MainThreadId { get; set; }

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static readonly ConcurrentDictionary<string, Icon> m_FormIcons = new ConcurrentDictionary<string, Icon>();

        #region 时间

        public static DateTime UnixMillTimeToDateTime(this long millTime)
        {
            return UnixEpoch.AddMilliseconds(millTime).ToLocalTime();
        }

        public static long DateTimeToUnixMillTime(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }

        public static string UnixMillTimeToDateFormatString(this long millTime, bool bSplit = true)
        {
            return DateTimeToDateFormatString(UnixMillTimeToDateTime(millTime), bSplit);
        }

        public static string UnixMillTimeToSecFormatString(this long millTime, bool bSplit = true)
        {
            return DateTimeToSecFormatString(UnixMillTimeToDateTime(millTime), bSplit);
        }

        public static string UnixMillTimeToMillSecFormatString(long millTime, bool bSplit = true)
        {
            return UnixMillTimeToDateTime(millTime).ToString(bSplit ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyyMMdd HH:mm:ss.fff");
        }

        public static string UnixMillTimeToTimeFormatString(long millTime)
        {
            return DateTimeToTimeFormatString(UnixMillTimeToDateTime(millTime));
        }

        public static string DateTimeToDateFormatString(DateTime time, bool bSplit = true)
        {
            return time.ToString(bSplit ? "yyyy-MM-dd" : "yyyyMMdd");
        }

        public static string DateTimeToSecFormatString(this DateTime time, bool bSplit = true)
        {
            return time.ToString(bSplit ? "yyyy-MM-dd HH:mm:ss" : "yyyyMMdd HH:mm:ss");
        }

        public static string DateTimeToTimeFormatString(this DateTime time)
        {
            return time.ToString("HH:mm:ss");
        }

        public static string DateTimeToFormatMillStr(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// 秒数转为 HH:mm:ss，小时可超过 24
        /// </summary>
        public static string ConverSecToHHMMSS(long sec)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec % 3600 / 60, sec % 60);
        }

        /// <summary>
        /// yyyyMMddHHmmssfff
        /// </summary>
        public static long DateTimeToTimett(this DateTime time)
        {
            return DateTimeToSecTimett(time) * 1000 + time.Millisecond;
        }

        /// <summary>
        /// yyyyMMddHHmmss
        /// </summary>
        public static long DateTimeToSecTimett(DateTime time)
        {
            return long.Parse(time.ToString("yyyyMMddHHmmss"));
        }

        /// <summary>
        /// yyyyMMddHHmmssfff 转为时间
        /// </summary>
        public static DateTime Timett_With_Mill_Data(long timett)
        {
            return TimettToDateTime(timett);
        }

        /// <summary>
        /// yyyyMMdd 转为时间
        /// </summary>
        public static DateTime TimettDateToDateTime(long date)
        {
            return TimettToDateTime(date);
        }

        /// <summary>
        /// yyyyMMdd 转为当天结束时间 23:59:59
        /// </summary>
        public static DateTime DateEndTimettToDateTime(long date)
        {
            return TimettToDateTime(date).Date.AddDays(1).AddSeconds(-1);
        }

        public static string TimettToDateFormatString(long timett)
        {
            return DateTimeToDateFormatString(TimettToDateTime(timett), true);
        }

        /// <summary>
        /// UTC 毫秒转为 yyyyMMdd
        /// </summary>
        public static string UnitMillTimeToTimeTtDateString(this long millTime)
        {
            return DateTimeToDateFormatString(UnixMillTimeToDateTime(millTime), false);
        }

        /// <summary>
        /// yyyyMMdd 转为 UTC 毫秒
        /// </summary>
        public static long TimettDateStringToUnixMillTime(string date)
        {
            return DateTimeToUnixMillTime(TimettToDateTime(long.Parse(date)));
        }

        public static DateTime GetDateFromNDate(long nDate)
        {
            return TimettToDateTime(nDate);
        }

        public static int GetNDateFromDateTime(this DateTime time)
        {
            return time.Year * 10000 + time.Month * 100 + time.Day;
        }

        /// <summary>
        /// TB 时间 yyyyMMdd.HHmmss
        /// </summary>
        public static double DateTimeToDouble(DateTime time)
        {
            return GetNDateFromDateTime(time) + (time.Hour * 10000 + time.Minute * 100 + time.Second) / 1000000.0;
        }

        /// <summary>
        /// yyyyMMdd.HHmmss 转为时间，无效时返回 DateTime.MinValue
        /// </summary>
        public static DateTime DoubleToDateTime(double value)
        {
            long timett = (long)Math.Round(value * 1000000);
            if (timett < 10000101000000L)
            {
                return DateTime.MinValue;
            }
            return TimettToDateTime(timett);
        }

        private static DateTime TimettToDateTime(long timett)
        {
            string timeText = timett.ToString();
            string format = timeText.Length <= 8 ? "yyyyMMdd" : (timeText.Length <= 14 ? "yyyyMMddHHmmss" : "yyyyMMddHHmmssfff");
            return DateTime.ParseExact(timeText, format, CultureInfo.InvariantCulture);
        }

        #endregion

        #region 枚举

        /// <summary>
        /// EnumDescriptionAttribute 的文字，没有时取 DescriptionAttribute，再没有时取名称
        /// </summary>
        public static string GetDesciption(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attr = field == null ? null : field.GetCustomAttribute<EnumDescriptionAttribute>();
            return attr != null ? attr.Desc : value.GetDescription();
        }

        public static string GetDescription(Enum value)
        {
            return GetDesciption(value);
        }

        public static IList<KeyValuePair<Enum, string>> ToList(this Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(c => new KeyValuePair<Enum, string>(c, GetDesciption(c))).ToList();
        }

        public static List<Tuple<string, T>> EnumToList<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Select(c => Tuple.Create(GetDesciption(c), c)).ToList();
        }

        #endregion

        #region 数值

        public static bool IsZero(this double value, double precision = 1e-8)
        {
            return Math.Abs(value) < precision;
        }

        /// <summary>
        /// 按小数位四舍五入后是否为0
        /// </summary>
        public static bool RoundIsZero(double value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero) == 0;
        }

        public static double GetDoubleRound(this double value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 除数为0时返回0
        /// </summary>
        public static double GetDoubleDivResult(double dividend, double divisor)
        {
            return IsZero(divisor) ? 0 : dividend / divisor;
        }

        /// <summary>
        /// 转换失败返回0
        /// </summary>
        public static double GetDoubleFromString(string value)
        {
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result);
            return result;
        }

        /// <summary>
        /// bFixed 为 true 时补足小数位(0.00)，否则去掉末尾的0(0.##)
        /// </summary>
        public static string GeDigitsFormatString(int digits, bool bFixed)
        {
            if (digits <= 0)
            {
                return "0";
            }
            return "0." + new string(bFixed ? '0' : '#', digits);
        }

        /// <summary>
        /// 账户倍率修正后的手数，四舍五入
        /// </summary>
        public static long GetAccountCorrectedRate(double pos)
        {
            return (long)Math.Round(pos, MidpointRounding.AwayFromZero);
        }

        public static bool CheckConstainsFlag(long flags, long flag)
        {
            return (flags & flag) == flag;
        }

        /// <summary>
        /// 去掉标志位
        /// </summary>
        public static int GetDisFlag(int flags, int flag)
        {
            return flags & ~flag;
        }

        public static string GetBoolFlagString(bool flag)
        {
            return flag ? "是" : "否";
        }

        /// <summary>
        /// 行号列宽度：按行数的位数计算
        /// </summary>
        public static int GetGridIndicatorWidthByRowCount(int rowCount, int charWidth = 8)
        {
            return Math.Max(rowCount, 1).ToString().Length * charWidth + 20;
        }

        #endregion

        #region 校验

        /// <summary>
        /// 只能由字母、中文、数字、下划线组成
        /// </summary>
        public static bool IsValidCode(this string code, bool bAllowEmpty = false)
        {
            if (string.IsNullOrEmpty(code))
            {
                return bAllowEmpty;
            }
            return Regex.IsMatch(code, @"^[A-Za-z0-9_\u4e00-\u9fa5]+$");
        }

        /// <summary>
        /// 只能由字母、数字、下划线组成
        /// </summary>
        public static bool IsStringDetection(string str)
        {
            return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, @"^\w+$", RegexOptions.ECMAScript);
        }

        /// <summary>
        /// 强密码：6到16位，同时有字母和数字
        /// </summary>
        public static bool IsStrong(string pwd)
        {
            return !string.IsNullOrEmpty(pwd) && Regex.IsMatch(pwd, @"^(?=.*[A-Za-z])(?=.*\d)[\x21-\x7e]{6,16}$");
        }

        public static bool IsTelPhone(string tel)
        {
            return !string.IsNullOrEmpty(tel) && Regex.IsMatch(tel, @"^1\d{10}$");
        }

        #endregion

        #region 文件名

        /// <summary>
        /// 文件名(不含扩展名)中最后一个下划线之后的部分，没有时为空
        /// </summary>
        public static string GetFileNameSuffix(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            int index = name.LastIndexOf('_');
            return index < 0 ? string.Empty : name.Substring(index + 1);
        }

        /// <summary>
        /// 在文件名(不含扩展名)前或后加上 fix：fixPosition 为0时加在前面，否则加在后面
        /// </summary>
        public static string SubFileName(string fileName, string fix, int fixPosition)
        {
            string dir = Path.GetDirectoryName(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            name = fixPosition == 0 ? fix + name : name + fix;
            return Path.Combine(dir ?? string.Empty, name + Path.GetExtension(fileName));
        }

        #endregion

        #region 图形

        public static Color HtmlColorToWinFormColor(string htmlColor)
        {
            return ColorTranslator.FromHtml(htmlColor);
        }

        public static string WinFormColorToHtmlColor(Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        public static byte[] ImageToByteArray(Image image)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static Bitmap GetGrayBitmap(Bitmap bitmap)
        {
            Bitmap gray = new Bitmap(bitmap.Width, bitmap.Height);
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    int v = (int)(c.R * 0.299 + c.G * 0.587 + c.B * 0.114);
                    gray.SetPixel(x, y, Color.FromArgb(c.A, v, v, v));
                }
            }
            return gray;
        }

        /// <summary>
        /// 用图片作为窗体图标，按 key 缓存
        /// </summary>
        public static void SetFormIcon(Form form, string key, Image image)
        {
            if (form == null || image == null)
            {
                return;
            }
            form.Icon = m_FormIcons.GetOrAdd(key ?? string.Empty, k => Icon.FromHandle(new Bitmap(image).GetHicon()));
        }

        public static void SetAppFormFont(Control control)
        {
            control.Font = new Font(AppFontFamily, control.Font.Size, control.Font.Style, control.Font.Unit, control.Font.GdiCharSet);
        }

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool NativeDestroyIcon(IntPtr handle);

        /// <summary>
        /// 释放 GetHicon 得到的句柄；非 Windows 下句柄由运行时管理
        /// </summary>
        public static bool DestroyIcon(IntPtr handle)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return true;
            }
            return NativeDestroyIcon(handle);
        }

        #endregion

        #region 环境

        public static bool Is64BitProcess()
        {
            return Environment.Is64BitProcess;
        }

        public static int GetLogicalProcessorsCount()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// 程序文件版本；exePath 为空时取入口程序
        /// </summary>
        public static string GetInstalledVersion(string exePath = null)
        {
            if (string.IsNullOrEmpty(exePath))
            {
                Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return entry.GetName().Version.ToString();
            }
            return FileVersionInfo.GetVersionInfo(exePath).FileVersion;
        }

        #endregion

        #region 业务

        public static string GetAutoTradeWarningText()
        {
            return "启动自动交易后，程序将按策略信号自动下单。请确认策略、账户和风控设置无误，并在交易时间内保持程序和网络正常运行，由此产生的交易结果由您自行承担。";
        }

        /// <summary>
        /// 由期权合约名称取期权品种名称，如 "豆粕2105购2800" 得到 "豆粕2105"；
        /// bIsLevel2 表示品种名带月份(二级品种)
        /// </summary>
        public static string GetOptionsCategoryNameByChildGoods(string code, string codeName, out bool bIsLevel2)
        {
            bIsLevel2 = false;
            if (string.IsNullOrEmpty(codeName))
            {
                return string.Empty;
            }
            int index = codeName.LastIndexOfAny(new[] { '购', '沽' });
            if (index <= 0)
            {
                return string.Empty;
            }
            string name = codeName.Substring(0, index);
            bIsLevel2 = Regex.IsMatch(name, @"\d+月?$");
            return name;
        }

        #endregion
    }
}
