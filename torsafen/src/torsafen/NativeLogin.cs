/*
 * Declares login, password-change, registration and account-login records. It also declares
 * CallResult, a struct that pairs an error code with a message and reports success when the code
 * is zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;



    namespace torsafen
    {
        public class NativeLoginData
        {
            public string userName;
            public string password;
            public string encrypt;
            public string mode;
            public string role;
            public Int32 source;
            public string bizNo;
        }

        public class NativeLoginRsp
        {
            public string userId;
            public string name;
            public string ip;
            public Int64 lastLoginTime;
        }

        public class NativeChangePwd
        {
            public string userName;
            public string password;
            public string newPassword;
            public string encrypt;
            public string mode;
            public string role;
        }

        public class UserRegData
        {
            public string userID;
            public string password;
            public string name;
            public string phoneNum;
            public string emailAddr;
            public string qqNum;
            public string userIdentity;
            public string registerTime;
            public bool enable;
        }

        public class LoginAccountIn
        {
            public string broker;
            public string seat;
            public string loginUserId;
            public string investor;
            public string psw;
            public string pin;
            public string inviteCode;
            public string phoneNumber;
            public string comdName;
            /// <summary>
            /// Held as an int, so leading zeros in a code are lost: a code entered as 0123 is
            /// stored as 123.
            /// </summary>
            public Int32 verifyCode;
        }

        /// <summary>
        /// Because CallResult is a struct, a default value has errCode 0 and errMsg null, so it
        /// reads as a success with no message.
        /// </summary>
        public struct CallResult
        {
            public CallResult(Int32 code, string msg)
            {
                errCode = code;
                errMsg = msg;
            }

            /// <summary>
            /// Any nonzero code, positive or negative, makes Succcess false. For example, codes 5
            /// and -1 both fail, while code 0 passes.
            /// </summary>
            public Int32 errCode;
            public string errMsg;

            //用途：判断返回是否成功
            public bool Succcess { [return: MarshalAs(UnmanagedType.U1)] get { return errCode == 0; } }
        }
    }
