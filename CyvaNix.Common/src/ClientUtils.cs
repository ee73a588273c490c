/*
 * Provides static helpers for a Windows Forms client: opening URLs and help files, numeric step
 * and double-tolerance checks, reflection property access, HTTP requests, Unix time conversion,
 * trailing-character stripping, and the registry setting for the embedded browser's emulation
 * mode. Most methods stand alone. The asynchronous loader pairs a completion callback and a
 * 10-second timeout callback that share one request object. The double comparisons build on
 * DoubleEquals and EqualsZero, and SetWebBrowserFeatures chains GetBrowserVersion into
 * GeoEmulationModee. Failures are mostly logged through Log.Logger and turned into empty or
 * default results rather than thrown.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace CyvaNix.Common
{
    public static class ClientUtils
    {
        /// <summary>
        /// True when the current Windows identity's token is in the built-in Administrators role;
        /// under UAC a non-elevated process of an administrator normally gets false.
        /// </summary>
        public static bool IsAdministrator()
        {
            WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return pricipal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// url:http://www.baidu.com
        /// </summary>
        /// <param name="url"></param>
        public static void ExploerUrl(string url)
        {
            // Passes the URL to Process.Start as the file name, so the shell opens it with the
            // handler registered for its scheme.
            Process proc = new Process()
            {
                StartInfo = { FileName = url }
            };
            proc.Start();
        }
        public static void ExploerUrl(string url, string param)
        {
            if (!string.IsNullOrEmpty(param))
                url = url + "?" + param;
            ExploerUrl(url);
        }

        /// <summary>
        /// 支持POST，参数格式：reserve=123&
        /// 参考：
        /// http://stackoverflow.com/questions/41722662/http-post-using-c-sharp-and-internet-explorer
        /// http://stackoverflow.com/questions/16311236/how-to-post-data-from-a-winform-using-html-and-webbrowser-control
        /// </summary>
        public static void ExploerUrlAndPostArg(string url, string arg, string headerEx)
        {
            try
            {
                // Creates the browser COM object from its class id and drives it directly, since
                // Navigate accepts a POST body and extra headers, which a plain Process.Start
                // cannot send.
                Type type = System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("0002DF01-0000-0000-C000-000000000046"));
                SHDocVw.IWebBrowser2 browser = (SHDocVw.IWebBrowser2)(SHDocVw.InternetExplorer)Activator.CreateInstance(type);
                object postData = null, flags = null, targetFrameName = null;
                // Header block handed to Navigate; headerEx is appended right after the line-break
                // characters, so it must already be a complete header line in the same form.
                string contentTypeHeader = "Content-Type: application/x-www-form-urlencoded" + Convert.ToChar(10) + Convert.ToChar(13);
                object headers = string.IsNullOrEmpty(headerEx) ? contentTypeHeader : contentTypeHeader + headerEx;
                if (!string.IsNullOrEmpty(arg))
                {
                    // ASCII encoding turns any non-ASCII character in arg into '?'; with an empty
                    // arg postData stays null and no body is sent.
                    postData = System.Text.Encoding.ASCII.GetBytes(arg);
                }
                browser.Visible = true;
                browser.Navigate(url, ref flags, ref targetFrameName, ref postData, ref headers);
            }
            catch (Exception e)
            {
                // Any COM or navigation failure is only logged; the caller gets no signal.
                Log.Logger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Opens the compiled help file at the topic named by location, with parent as the owner
        /// window.
        /// </summary>
        public static void ExploerCHM(Form parent, string chmfile, string location)
        {
            Help.ShowHelp(parent, chmfile, HelpNavigator.Topic, location);
        }

        /// <summary>
        /// Replaces every UTF-16 code unit above 127 with a decimal HTML entity, e.g. "é" (233)
        /// becomes "&amp;#233;", so a surrogate pair becomes two entities; null gives an empty
        /// string.
        /// </summary>
        public static string ConvertExtendedASCII(string HTML)
        {
            string newString = "";
            HTML = HTML == null ? "" : HTML;
            foreach (char c in HTML.ToCharArray())
            {
                if (Convert.ToInt32(c) > 127)
                {
                    newString += "&#" + Convert.ToInt32(c) + ";";
                }
                else
                {
                    newString += c.ToString();
                }
            }
            return newString;
        }

        /// <summary>
        /// 返回和传入参数的最小差值;例如：12.31返回0.01；0返回0.01；10返回0.01
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static decimal GetMinValueByNumeric(decimal num)
        {
            // new Decimal(1, 0, 0, false, 2) is 1 with scale 2, i.e. 0.01, which is both the
            // default and the upper bound of the result.
            decimal dBase = new Decimal(1, 0, 0, false, 2);
            decimal dRet = dBase;
            string strNum = num.ToString();            
            string strNumSuffix = "";
            int numLength = 0;
            // Builds 0.0…1 with as many decimals as num shows: 12.31 yields "31", length 2, one
            // pad zero, "0.01"; 1.2345 yields 0.0001.
            int nPos = strNum.IndexOf('.');
            if (nPos > 0)
            {
                strNum = strNum.Substring(nPos + 1);
                numLength = strNum.Length;
                strNumSuffix = strNumSuffix.PadLeft(numLength - 1, '0');
                strNumSuffix = string.Format("0.{0}1", strNumSuffix);
                dRet = Convert.ToDecimal(strNumSuffix);
            }

            // Clamps to 0.01, so 1.5 (step 0.1) and an integer like 10 (no '.') both return 0.01.
            dRet = dRet > dBase ? dBase : dRet;

            return dRet;
        }

        /// <summary>
        /// Size of the working area (screen minus taskbar and docked bars) of the monitor that
        /// shows most of the control.
        /// </summary>
        public static Size GetWorkingAreaSize(Control control)
        {
            return Screen.GetWorkingArea(control).Size;
        }

        //转换当前窗口的dpi（Dots Per Inch）,Dpi
        public static double ConvertDpiXPhysicalPixels(double x)
        {
            // Multiplies by the horizontal factor Win32Helper exposes; ConvertDpiYPhysicalPixels
            // does the same with ScaleY.
            return x * Win32Helper.ScaleX;
        }

        public static double ConvertDpiYPhysicalPixels(double y)
        {
            return y * Win32Helper.ScaleY;
        }

        #region 使用反射获取和设置对象属性
        /// <summary>  
        /// 获取指定对象的属性值  
        /// </summary>  
        /// <param name="infoObject">需要获取属性值的对象</param>  
        /// <param name="propertyName">属性名称</param>  
        /// <returns></returns>  
        public static object GetPropertyValue(object infoObject, string propertyName)
        {
            object oResult = null;
            // A null object gives null; a null propertyName throws on ToLower.
            if (infoObject == null) return oResult;
            Type t = infoObject.GetType();
            // Matches names case-insensitively and takes the first public property in
            // GetProperties order; an unknown name returns null, the same as a property whose
            // value is null.
            PropertyInfo[] pi = t.GetProperties();
            foreach (PropertyInfo p in pi)
            {
                if (propertyName.ToLower() == p.Name.ToLower())
                {
                    oResult = p.GetValue(infoObject, null);
                    break;
                }
            }
            return oResult;
        }

        /// <summary>  
        /// 设置指定对象的属性值  
        /// </summary>  
        /// <param name="infoObject">需要设置属性值的对象</param>  
        /// <param name="propertyName">属性名称</param>  
        /// <param name="propertyValue">需要设置的值白能</param>  
        /// <returns></returns>  
        public static bool SetPropertyValue(object infoObject, string propertyName, object propertyValue)
        {
            bool bResult = false;
            // Returns false for a null object or when no property matches, true once the value has
            // been set.
            if (infoObject == null) return bResult;
            Type t = infoObject.GetType();
            PropertyInfo[] pi = t.GetProperties();
            foreach (PropertyInfo p in pi)
            {
                if (propertyName.ToLower() == p.Name.ToLower())
                {
                    // Convert.ChangeType first converts the value to the property type, e.g. the
                    // string "5" to an int; a value that cannot convert throws out of this method.
                    p.SetValue(infoObject, Convert.ChangeType(propertyValue, p.PropertyType), null);
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }
        #endregion

        #region 网络及http

        public static string GetIPAddress()
        {
            string addr = string.Empty;
            try
            {
                // Takes the first address DNS lists for this host, which may be IPv6 or loopback
                // depending on the machine; any failure, including an empty list, is logged and
                // gives an empty string.
                string hostname = Dns.GetHostName();
                System.Net.IPAddress[] addrs = Dns.GetHostEntry(hostname).AddressList;
                addr = addrs[0].ToString();
            }
            catch (Exception e)
            {
                Log.Logger.Error(e.ToString());
                addr = string.Empty;
            }


            return addr;
        }

        /// <summary>
        /// 根据Json指定的url，GET\POST方法发送JSON数据到指定的URL，并返回URL响应字符串
        /// </summary>
        /// <param name="url">url地址</param>
        /// <param name="method">指定GET\POST方法</param>
        /// <param name="contentType">指定http头部的ContentType</param>
        /// <param name="header">http头部其他参数</param>
        /// <param name="param">指定HTTP POST发送的数据</param>
        public static string GetResponseString(string url, string method, string contentType,string param,List<KeyValuePair<string,string>> lsHeaders)
        {
            string ret = string.Empty;
            try
            {
                Uri uri = new Uri(url);
                // Only http and https URLs are requested; any other scheme returns an empty string
                // without sending anything.
                if (uri.Scheme.Equals(Uri.UriSchemeHttp)
                    || uri.Scheme.Equals(Uri.UriSchemeHttps))
                {
                    var webReq = (HttpWebRequest)WebRequest.Create(uri);
                    webReq.Method = method;
                    // lsHeaders must not be null; a null list throws and, like every failure here,
                    // ends in the catch with an empty result.
                    foreach (var pair in lsHeaders)
                    {
                        // Headers.Add throws for restricted headers such as Content-Type, which
                        // must be set through properties like ContentType, as on the next line.
                        webReq.Headers.Add(pair.Key, pair.Value);
                    }
                    webReq.ContentType = contentType;
                    // Any method other than GET, compared case-insensitively, writes param as a
                    // UTF-8 body with an exact ContentLength; a null param throws and gives an
                    // empty result.
                    if (!string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase))
                    {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(param);
                        webReq.ContentLength = bytes.Length;
                        webReq.GetRequestStream().Write(bytes, 0, bytes.Length);
                    }

                    // GetResponse throws WebException for error status codes, so 4xx and 5xx
                    // answers also come back as an empty string, not their body.
                    var webRes = (HttpWebResponse)webReq.GetResponse();
                    var stream = new StreamReader(webRes.GetResponseStream(), Encoding.UTF8);
                    ret = stream.ReadToEnd();

                    stream.Close();
                    webRes.Close();
                }
            }
            catch (Exception e)
            {
                Log.Logger.Error(e.ToString());
                ret = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// http get请求:通过URL访问获取数据
        /// </summary>
        /// <param name="readUrl"></param>
        /// <returns></returns>
        public static string GetResponseString(string readUrl)
        {
            try
            {
                // A null or empty URL returns empty without a request; the request uses the
                // default GET method.
                if (string.IsNullOrEmpty(readUrl))
                    return string.Empty;

                StringBuilder bodyStr = new StringBuilder();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(readUrl);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream streamReader = response.GetResponseStream();
                byte[] buffer = new byte[10 * 1024];
                // One Decoder is reused across reads, so a multi-byte UTF-8 character split
                // between two 10 KB chunks still decodes correctly; chars is sized by
                // GetMaxCharCount so a full chunk always fits.
                Decoder decoder = Encoding.UTF8.GetDecoder();
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                string responseData = null;
                int bodyLen = 0;
                // Reads until Read returns 0, appending each decoded chunk.
                do
                {
                    bodyLen = streamReader.Read(buffer, 0, buffer.Length);//将网页读取到缓冲区
                    if (bodyLen != 0)
                    {
                        responseData = new string(chars, 0, decoder.GetChars(buffer, 0, bodyLen, chars, 0));
                        bodyStr.Append(responseData);
                    }
                } while (bodyLen > 0);

                response.Close();
                streamReader.Close();
                return bodyStr.ToString();
            }
            catch (Exception e)
            {
                // Any failure, including an error status, is logged and yields an empty string.
                Log.Logger.Error(e.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// http post请求:发送JSON数据到指定的URL，并返回URL响应字符串
        /// </summary>
        /// <param name="url"></param>
        /// <param name="requestJSONData"></param>
        /// <returns></returns>
        public static string GetResponseString(string apiUrl, string requestJSONData)
        {
            if (string.IsNullOrEmpty(apiUrl))
                return string.Empty;
            // Expect100Continue is a process-wide ServicePointManager setting. Turning it off
            // sends the POST body at once instead of waiting for a 100-Continue reply, and it is
            // set back to true after the response is read.
            ServicePointManager.Expect100Continue = false; //添加这一句
            StringBuilder bodyStr = new StringBuilder();
            //将输入JSON字符串转化为bytes流
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(requestJSONData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiUrl);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.ContentLength = bytes.Length;
            request.Headers.Set("Pragma", "no-cache");
            Stream reqStream = request.GetRequestStream();
            reqStream.Write(bytes, 0, bytes.Length);
            reqStream.Flush();

            // This overload has no catch, unlike the other two: network errors and error status
            // codes reach the caller as exceptions.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream streamReceive = response.GetResponseStream();

            // Same chunked UTF-8 decoding as the GET overload.
            byte[] buffer = new Byte[10 * 1024];
            Decoder decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            string responseData = null;
            int bodyLen = 0;
            do
            {
                bodyLen = streamReceive.Read(buffer, 0, buffer.Length);//将网页读取到缓冲区
                if (bodyLen != 0)
                {
                    responseData = new string(chars, 0, decoder.GetChars(buffer, 0, bodyLen, chars, 0));
                    bodyStr.Append(responseData);
                }
            } while (bodyLen > 0);

            reqStream.Close();
            response.Close();
            streamReceive.Close();

            ServicePointManager.Expect100Continue = true; //添加这一句
            return bodyStr.ToString();
        }

        /// <summary>
        /// http get请求: 发送http请求
        /// </summary>
        public static void SendHttpWebRequest(string url)
        {
            // Fire-and-forget GET: the response is closed unread and every exception, including
            // error status codes, is swallowed.
            try
            {
                if (string.IsNullOrEmpty(url))
                    return;

                WebRequest request = WebRequest.Create(url);
                request.GetResponse().Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Proxy settings for LoadAsyncByProxy; User and Pwd become the proxy's network
        /// credentials.
        /// </summary>
        public class TBProxyInfo
        {
            public string User { get; set; }
            public string Pwd { get; set; }
            public string Host { get; set; }
            public int Port { get; set; }
        }

        /// <summary>
        /// State shared by the completion and timeout callbacks of one LoadAsyncByProxy call.
        /// </summary>
        public class TBRequstData
        {
            public string Url { get; set; }
            public WebRequest Request { get; set; }
            public Action<TBResponseData> FinishAction { get; set; }
            /// <summary>
            /// 0 until a result has been delivered; whichever callback first swaps it to 1 invokes
            /// FinishAction, so the caller is notified at most once.
            /// </summary>
            internal int Notified;
        }

        /// <summary>
        /// Result handed to FinishAction: IsFinished with a response Stream on success, otherwise
        /// IsTimeOut with Data null. Nothing here closes Data, so the receiver owns it.
        /// </summary>
        public class TBResponseData
        {
            public bool IsTimeOut { get; set; }
            public bool IsFinished { get; set; }
            public Stream Data { get; set; }
        }

        /// <summary>
        /// Starts the request and returns at once; FinishAction later runs on a thread-pool thread
        /// with the result. A null proxy throws.
        /// </summary>
        public static void LoadAsyncByProxy(string url, TBProxyInfo proxy, Action<TBResponseData> finishAction)
        {
            HttpWebRequest request = WebRequest.CreateHttp(new Uri(url));

            //如果没有用户名，密码，则不代理
            if (!string.IsNullOrEmpty(proxy.Host))
            {
                WebProxy webProxy = new WebProxy(proxy.Host, proxy.Port);
                webProxy.Credentials = new NetworkCredential(proxy.User, proxy.Pwd);
                request.Proxy = webProxy;
            }

            TBRequstData requstData = new TBRequstData() { Url = url, Request = request, FinishAction = finishAction };

            IAsyncResult iar = request.BeginGetResponse(new AsyncCallback(UpdItem), requstData);
            // Watches the request's wait handle once for 10000 ms; if it is not signaled by then,
            // ScanTimeOutCallback aborts the request.
            ThreadPool.RegisterWaitForSingleObject(iar.AsyncWaitHandle, new WaitOrTimerCallback(ScanTimeOutCallback), requstData, 10000, true);
        }

        /// <summary>
        /// Completion callback. EndGetResponse rethrows any failure, including the abort done by
        /// the timeout, and every such failure is reported as IsTimeOut, so a refused connection or
        /// error status also looks like a timeout to the caller.
        /// </summary>
        private static void UpdItem(IAsyncResult result)
        {           
            if (result.AsyncState is TBRequstData req)
            {
                TBResponseData response = new TBResponseData()
                {
                    Data = null,
                    IsFinished = false,
                    IsTimeOut = false,
                };

                try
                {
                    HttpWebResponse h = (HttpWebResponse)req.Request.EndGetResponse(result);

                    response.Data = h.GetResponseStream();
                    response.IsFinished = true;

                }
                catch (Exception)
                {
                    response.IsTimeOut = true;
                }
                finally
                {
                    // Stays silent if the timeout callback has already delivered a result.
                    if (Interlocked.Exchange(ref req.Notified, 1) == 0)
                        req.FinishAction?.Invoke(response);
                }
            }
        }

        /// <summary>
        /// timeOut is false when completion signaled the handle; UpdItem reports that case, so
        /// nothing is done here.
        /// </summary>
        private static void ScanTimeOutCallback(object state, bool timeOut)
        {
            if (timeOut)
            {
                if (state is TBRequstData req)
                {
                    // Abort makes the pending EndGetResponse throw; UpdItem then finds Notified
                    // already 1 and does not call FinishAction again.
                    req.Request.Abort();

                    TBResponseData response = new TBResponseData()
                    {
                        Data = null,
                        IsFinished = false,
                        IsTimeOut = true,
                    };

                    if (Interlocked.Exchange(ref req.Notified, 1) == 0)
                        req.FinishAction?.Invoke(response);
                }
            }
        }
        #endregion

        #region 对当前的日期、时间按指定要求格式化或计算得到一个新的日期
        /// <summary>  
        /// 将long类型的时间转化成DateTime  
        /// </summary>  
        /// <param name="lTime">long类型的时间</param>  
        /// <returns></returns>  
        public static DateTime LongDateToDateTime(long lDate)
        {
            // Treats lDate as seconds since the Unix epoch. ToLocalTime treats the
            // Unspecified-kind epoch as UTC, so 0 gives the epoch shifted by the local offset,
            // e.g. 8 hours later in UTC+8.
            DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0);
            dtStart = dtStart.AddSeconds(lDate);
            return dtStart.ToLocalTime();
        }

        /// <summary>
        /// Extension on long taking milliseconds since the epoch: 1500 adds 1 second, then 500 ms.
        /// Negative input returns DateTime.MinValue unconverted. A value too large for DateTime is
        /// logged and falls back to the epoch, still converted to local time.
        /// </summary>
        public static DateTime LongDateToDateTimeWithMS(this long lDate)
        {
            if (lDate < 0)
            {
                return DateTime.MinValue;
            }

            long seconds = lDate / 1000;
            long MS = lDate % 1000;
            DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0);
            try
            {
                dtStart = dtStart.AddSeconds(Convert.ToDouble(seconds));
                dtStart = dtStart.AddMilliseconds(Convert.ToDouble(MS));
            }
            catch
            {
                Log.Logger.Error(string.Format("LongDateToDateTimeWithMS({0})", lDate));
                dtStart = new DateTime(1970, 1, 1, 0, 0, 0);
            }

            return dtStart.ToLocalTime();

        }

        /// <summary>
        /// 将DataTime类型的时间转化成int类型的时间,单位（秒）
        /// </summary>
        /// <param name="lTime"></param>
        /// <returns></returns>
        public static int DateTimeToLongDate(DateTime dateTime)
        {
            // Subtracts the epoch expressed in local time, so dateTime is read as local whatever
            // its Kind; the seconds are truncated and cast to int.
            System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(
                new System.DateTime(1970, 1, 1));
            return (int)(dateTime - startTime).TotalSeconds;
        }

        /// <summary>
        /// 将DataTime类型的时间转化成Long类型的时间戳
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long DateTimeToUnixTimestamp(DateTime dateTime)
        {
            // Millisecond counterpart of DateTimeToLongDate with the same local-time reading of
            // dateTime, truncated to long.
            System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(
                new System.DateTime(1970, 1, 1));
            return (long)(dateTime - startTime).TotalMilliseconds;
        }

        /// <summary>
        /// Computed once, when the class is first used, from the local time zone at that moment.
        /// These are the millisecond timestamps of DateTime.MinValue and MaxValue, returned as
        /// doubles by GetMinDateTime and GetMaxDateTime.
        /// </summary>
        private static readonly double CMinUnixTimestamp = DateTimeToUnixTimestamp(DateTime.MinValue);
        private static readonly double CMaxUnixTimestamp = DateTimeToUnixTimestamp(DateTime.MaxValue);

        public static double GetMinDateTime()
        {
            return CMinUnixTimestamp;
        }

        public static double GetMaxDateTime()
        {
            return CMaxUnixTimestamp;
        }
        #endregion

        #region double比较

        /// <summary>
        /// 判断两个值是否相等
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <param name="d">默认比较到6个小数点</param>
        /// <returns></returns>
        public static bool DoubleEquals(this double value1, double value2, int d = -6)
        {
            bool bRes = false;
            // d is the number of decimals, and a positive d is negated, so 6 and -6 both give a
            // tolerance of 1e-6 and d = 0 gives 1. The test is inclusive (<=).
            int nDValue = d > 0 ? -d : d;
            double dTemp = Math.Pow(10, nDValue);

            if (Math.Abs(value1 - value2) <= dTemp)
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// 获取最小的误差值
        /// </summary>
        public static double MIN_DOUBLE = 0.00000001;

        /// <summary>
        /// 判断value1是否大于value2
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static bool DoubleGreaterThan(this double value1, double value2)
        {
            bool bRes = false;

            // Greater only when the gap exceeds the default 1e-6 tolerance of DoubleEquals, e.g.
            // 1.0000005 is not greater than 1.0.
            if (!DoubleEquals(value1, value2) && value1 > value2)
            {
                bRes = true;
            }

            return bRes;
        }

        public static bool DoubleGE(this double value1, double value2)
        {
            // The equality part uses EqualsZero with MIN_DOUBLE (1e-8), not the 1e-6 tolerance of
            // DoubleGreaterThan.
            return DoubleGreaterThan(value1, value2) || EqualsZero(value1 - value2);
        }

        public static bool DoubleLE(this double value1, double value2)
        {
            // Same pairing of tolerances as DoubleGE, with DoubleLessThan in place of
            // DoubleGreaterThan.
            return DoubleLessThan(value1, value2) || EqualsZero(value1 - value2);
        }

        /// <summary>
        /// 判断value1是否小于value2
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static bool DoubleLessThan(this double value1, double value2)
        {
            bool bRes = false;

            // Mirror of DoubleGreaterThan: less only when value2 exceeds value1 by more than 1e-6.
            if (!DoubleEquals(value1, value2) && value1 < value2)
            {
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// 是否为0
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool EqualsZero(this double dNum)
        {
            // Strict test against MIN_DOUBLE, a public mutable static, so changing it alters every
            // EqualsZero, DoubleGE and DoubleLE result.
            if (Math.Abs(dNum) < MIN_DOUBLE)
            {
                return true;
            }

            return false;
        }

        public static string FormatPermillage(double dValue)
        {
            // In a .NET custom format the ‰ symbol multiplies by 1000, so 0.00005 prints as "0.05
            // ‰"; at most three decimals, at least one integer digit, invariant culture.
            string strFormat = "#0.### ‰";
            return dValue.ToString(strFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        //小数点后保留3位
        public static string FormatePercent(double dValue)
        {
            // Values below 0.0001, including every negative value, go to per mille; the rest use
            // P3, e.g. 0.12345 becomes 12.345 with the current culture's percent sign.
            if (dValue < 0.0001) /*千分号*/
                return FormatPermillage(dValue);
            return string.Format("{0:P3}", dValue);
        }


        /// <summary>
        /// 获取double的小数点位数
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static int GetDigits(double dValue)
        {
            int nDigits = 0;
            // Counts the characters after '.' in the default ToString form, e.g. 3.125 gives 3 and
            // 2 gives 0; the text follows the current culture.
            string strTemp = string.Format("{0}", dValue);
            int nPos = strTemp.IndexOf('.');
            if (nPos > 0)
            {
                nDigits = strTemp.Length - (nPos + 1);
            }

            return nDigits;
        }

        #endregion

        #region reflect
        /// <summary>
        /// Returns the member name from a lambda such as x =&gt; x.Name. A value-type property is
        /// boxed to object, so the body is a Convert node around the member access; a
        /// reference-type property such as a string is the member access itself. Any other body,
        /// such as a method call, returns null.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T, object>> expression)
        {
            //针对使用表达式树的属性(引用类型)
            if (expression.Body.NodeType == ExpressionType.Convert)
            {
                return ((MemberExpression)((UnaryExpression)expression.Body).Operand).Member.Name;
            }
            else if (expression.Body.NodeType == ExpressionType.MemberAccess)
            {
                //针对字符串
                return ((MemberExpression)expression.Body).Member.Name;
            }
            return null;
        }

        #endregion

        #region 剔除字符串中的有效因子

        /// <summary>
        /// 去除字符串中的最后的数字或字母，直到末尾为非数字或字母
        /// </summary>
        /// <param name="str"></param>
        /// <param name="nMax">最多去除位数</param>
        /// <returns></returns>
        public static string RemoveLastDigitOrCode(string str, int nMax)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            string strTemp = str;
            char ch = Convert.ToChar(strTemp.Substring(strTemp.Length - 1, 1));
            // Strips trailing ASCII digits, ASCII letters and '-' one at a time, at most nMax of
            // them; nMax only drops when a character qualifies, e.g. "中文ab12" with nMax 3 becomes
            // "中文a".
            while (!string.IsNullOrEmpty(strTemp) && (IsDigit(ch) || IsCode(ch) || ch == '-') && nMax-- > 0)
            {
                strTemp = strTemp.Substring(0, strTemp.Length - 1);
                // Stops once the string is empty, so the next Substring never runs on an empty
                // string.
                if (strTemp.Length - 1 < 0)
                    break;
                ch = Convert.ToChar(strTemp.Substring(strTemp.Length - 1, 1));
            }

            // When everything was stripped, starts again from the original str with
            // RemoveLastDigit and the remaining budget: "AB12" with nMax 10 uses 4, then
            // RemoveLastDigit("AB12", 6) returns "AB".
            if (string.IsNullOrEmpty(strTemp))
            {
                //在没银行卡的情况下，最后剩下的都是数字，所以尝试当作数字去掉
                strTemp = RemoveLastDigit(str, nMax);
            }

            return strTemp;
        }

        /// <summary>
        /// 去除字符串中的最后的数字，直到末尾为非数字
        /// </summary>
        /// <param name="str"></param>
        /// <param name="nMax">最多去除位数</param>
        /// <returns></returns>
        public static string RemoveLastDigit(string str, int nMax)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            string strTemp = str;
            char ch = Convert.ToChar(strTemp.Substring(strTemp.Length - 1, 1));
            // Same loop as RemoveLastDigitOrCode, but only ASCII '0'–'9' qualify: "A12" with nMax
            // 1 gives "A1".
            while (!string.IsNullOrEmpty(strTemp) && IsDigit(ch) && nMax-- > 0)
            {
                strTemp = strTemp.Substring(0, strTemp.Length - 1);
                if (strTemp.Length - 1 < 0)
                    break;
                ch = Convert.ToChar(strTemp.Substring(strTemp.Length - 1, 1));
            }

            return strTemp;
        }

        public static string RemoveAtLastChar(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            int length = str.Length;
            string strtmp = str;
            for (int i = length - 1; i > 0; i--)
            {
                if (IsCode(str[i]))
                {
                    i += 1;//向后保留1位
                    break;
                }

                if (i <= 0)
                    break;
            }

            return strtmp;
        }

        /// <summary>
        /// ASCII digits only; full-width and other Unicode digits return false.
        /// </summary>
        public static bool IsDigit(char ch)
        {
            if (ch >= '0' && ch <= '9')
                return true;
            else
                return false;
        }

        /// <summary>
        /// ASCII letters only; accented and non-Latin letters return false.
        /// </summary>
        public static bool IsCode(char ch)
        {
            if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z'))
                return true;
            else
                return false;
        }

        #endregion

        #region webBrowser Version

        //webBrowser 用于显示K线图
        public static void SetWebBrowserFeatures()
        {
            // Skips the registry write while a designer hosts the code.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            int ieVersion = GetBrowserVersion();
            // Below version 7, including the 0 returned when no version was found, nothing is
            // written.
            if (ieVersion < 7)
            {
                Log.Logger.Info("IE版本小于7,不支持!");
                return;
            }
            // FEATURE_BROWSER_EMULATION entries are keyed by executable file name, so the setting
            // applies only under this exe name.
            var fileName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            var mode = GeoEmulationModee(ieVersion);
            string registPath = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

            try
            {
                // Writes the DWORD under the current user in both the normal and the Wow6432Node
                // path; any registry failure is ignored.
                Registry.SetValue(registPath, fileName, mode, RegistryValueKind.DWord);

                registPath = @"HKEY_CURRENT_USER\Software\Wow6432Node\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
                Registry.SetValue(registPath, fileName, mode, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }

            return;
        }

        private static int GetBrowserVersion()
        {
            int browserVersion = 0;

            // Opens the key read-only; an absent key leaves ieKey null, which the ?. calls turn
            // into a null version.
            using (var ieKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer",
                     RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
            {
                // svcVersion is read first, and Version only when it is absent.
                var version = ieKey?.GetValue("svcVersion");
                if (null == version)
                {
                    version = ieKey?.GetValue("Version");
                    if (null == version)
                        Log.Logger.Info("Microsoft Internet Explorer is required!");
                }

                // The major number is the text before the first '.', e.g. "11.0.9600.0" gives 11;
                // unparsable text leaves 0.
                if (null != version)
                    int.TryParse(version.ToString().Split('.')[0], out browserVersion);

            }
            Log.Logger.Info("IE版本:" + browserVersion);

            return browserVersion;
        }

        private static uint GeoEmulationModee(int browserVersion)
        {
            // Versions above 11, and any other unmatched value, keep this 11000 default.
            uint mode = 11000; // Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives are displayed in IE11 Standards mode. 
            switch (browserVersion)
            {
                case 7:
                    mode = 7000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE7 mode.
                    break;
                case 8:
                    mode = 8000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE8 mode.
                    break;
                case 9:
                    mode = 9000; // Internet Explorer 9. Webpages containing standards-based !DOCTYPE directives are displayed in IE9 mode.                    
                    break;
                case 10:
                    mode = 10000; // Internet Explorer 10.
                    break;
                case 11:
                    mode = 11000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE11 Standards mode. 
                    break;
            }

            return mode;
        }

        #endregion

    }
}
