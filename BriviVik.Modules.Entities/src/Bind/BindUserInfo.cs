/*
 * Holds one binding record as strings (mobile, imei, bind time, a code and a verify code), with no
 * validation.
 */
namespace BriviVik.Modules.Entities.Bind
{
    public class BindUserInfo
    {
        public string mobile { get; set; }

        public string imei { get; set; }

        public string bind_time { get; set; }

        public string code { get; set; }

        public string verify_code { get; set; }
    }
}
