/*
 * Turns a native error into display text, returning its note only for a real error and the empty
 * string otherwise.
 */
using torsafen;

namespace ZenleTec.Services
{
    public class ErrorMsg
    {
        /// <summary>
        /// 被调用者必须先判断是否IsError(), 否则如果不是错误信息将有返回
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        public static string GetFormatErrorMsg(NativeError err)
        {
            if (err == null || !IsError((int)err.no, err.note))
            {
                return string.Empty;
            }

            return err.note;
        }

        public static bool IsError(int nError, string strMsg)
        {

            // A zero code with a message, or a non-zero code without one, both count as no error.
            if (0 == nError || string.IsNullOrEmpty(strMsg))
            {
                return false;
            }

            return true;
        }
    }
}
