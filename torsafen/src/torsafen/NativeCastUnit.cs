/*
 * Declares plain data records for machine codes, module operations, user info, password-reset SMS
 * requests and replies, mobile server status and app messages. None has a constructor or methods,
 * so every field starts at its type's default.
 */
using System;
using System.Security;
using System.IO.Compression;



    namespace torsafen
    {
        public class NativeMachineCode
        {
            //机器码信息
            public string name;
            public string id;
        }

        public class NativeModuleOperation
        {
            public Int64 utcTime;
            public string name;
            public string operation;
        }

        public class NativeUserInfoRsp
        {
            public string user;
            public string url;
            public string phoneNumber;
        }

        public class NativeSendPwdBizSmsCodeRsp
        {
            public string user;
            public string bizNumber;
            public Int32 expired;
            public string phoneNumber;
        }

        public class NativeModifyPwdBySmsCodeReq
        {
            public string bizNumber;
            public string newPasswd;
            public string verifyCode;
        }

        public class MobileServerStatusClr
        {
            public string serverName;
            public string userID;
            public string address;
            public string type;
            /// <summary>
            /// Defaults to false on a new object.
            /// </summary>
            public bool connected;
        }

        public class AppMessageClr
        {
            /// <summary>
            /// Stored as Int64, unlike the int request ids used by the callback classes.
            /// </summary>
            public Int64 requestId;
            public string topic;
            public string errorMsg;
            public string content;
            public Int32 terminalType;
        }
    }
