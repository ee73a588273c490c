/*
 * Declares plain records for client identity and update checks. ClientInfo describes the running
 * client, DownloadInfo pairs a package type with its location, and UpdateInfo combines software
 * and config downloads with their version and notice data.
 */
using System;


namespace torsafen
{
    //客户端信息
    public class ClientInfo
    {
        public string userId;  //登录用户
        public string versionNo;    //版本号
        public System.DateTime configTimeVersion;  //配置版本时间
        public string configMD5;  //文件md5验证码
        public NativePlatformType platformType;
        public NativeVersionType versionType;
        public string productId;//产品线编号
        public string brokerId;//产品线期货公司代码（相关版本打开商城的）
    }

    //下载包类型 
    public class DownloadInfo
    {
        public UpgradeType type;//软件包类型 config soft notice
        public string updateUrl;//文件地址
    }

    public class UpdateInfo
    {
        /// <summary>
        /// soft and configFiles are references and stay null unless set.
        /// </summary>
        public DownloadInfo soft;
        public string softVersionNo;  ////软件包版本，为最终版本号
        public DownloadInfo configFiles;

        public string configMD5;
        public System.DateTime configTimeVersion;
        public string noticeUrl;
        public Int32 repeat;
    }
}
