/*
 * Plain property bags for a bind call and an SMS-sending call. Each response pairs an error object
 * with a result object, and the SMS result carries biz_no, expire_in and mobile as strings.
 */
namespace BriviVik.Modules.Entities.Bind
{
    public class BindReqRes
    {
        /// <summary>
        /// Maps null or empty input to string.Empty and returns any other string as given, so
        /// callers always get a non-null value.
        /// </summary>
        public static string ConvertToUtf8(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;

            return str;
        }
    }

    public class BindRes
    {
        public BindErrorResData error { get; set; }
        public BindResultResData result { get; set; }
    }

    public class BindErrorResData
    {
        public int code { get; set; }
        public string message { get; set; }
    }

    public class BindResultResData
    {
        public int code { get; set; }
        public string message { get; set; }
    }

    public class SendSmsReq
    {
        public string mobile { get; set; }
    }

    public class SendSmsRes
    {
        public BindErrorResData error { get; set; }
        public SendSmsData result { get; set; }
    }

    public class SendSmsData
    {
        public string biz_no { get; set; }
        public string expire_in { get; set; }
        public string mobile { get; set; }
    }



}
