/*
 * Declares plain records for licence activation details, the client's software version, user
 * binding key-value entries and QR code data.
 */
using System;
    

    namespace torsafen
    {
        //license内容 
        public class NativeActivationInfo
        {
            public string license;    //license正文内容
            public Int64 activetime;  //激活时间
            public string user;   //序列号使用对象
            public string productId;
            /// <summary>
            /// Both dates are Int64 values, and this record does no conversion or comparison
            /// between them.
            /// </summary>
            public Int64 expireDate;  //通道截止日期 
            public Int64 currentDate;
            public Int32 maxaccount;  //当前通道最大账户数，0 表示无限制，1 单账户 交易
            public Int32 privilegeGroup;  //权限组
        }

        public class NativeSoftVersion
        {
            //客户端信息
            public string versionNo;    //版本标记
            public NativeVersionType versionType;
            public NativePlatformType platformType;
            public UInt64 softVerProperty;//客户端特性属性
            /// <summary>
            /// Setting softVerProperty to zero repeats the field's default. The other fields stay
            /// null or at their type defaults.
            /// </summary>
            public NativeSoftVersion() { softVerProperty = 0; }
        }

        public class NativeUserBindInfo
        {
            public Int32 type;
            public string key;
            public string value;
        }

        //二维码 
        public class NativeQrCode
        {
            public Int32 type;
            public string qr;
            public string sessionId;
        }
    }
