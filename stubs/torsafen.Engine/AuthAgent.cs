// Stand-in for the native engine behind CAuthenticationWrapper (the C++ half of torsafen is not here): the members
// of IAuthenticationClr that called into native code. Sign-in checks the user of users.xml; licence activation
// is always refused; members no client path reaches throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torsafen.FutureBiz;

// GrantedPrivileges is for the tests' own calls only.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace torsafen
{
    public partial class CAuthenticationWrapper
    {
        private IGlobalMsgNotify msgNotify;
        private IUIProxyClr uiProxy;
        private NativeSoftVersion softVersion;

        private static string Decrypted(string text)
        {
            try
            {
                return Module1.Decrypt(text);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public void Init(IGlobalMsgNotify msgNotify, IUIProxyClr uiProxy)
        {
            this.msgNotify = msgNotify;
            this.uiProxy = uiProxy;
        }

        public NativeError InitService(NativeLoginFlag loginType)
        {
            return new NativeError();
        }

        public NativeError Login(NativeLoginData loginData, ref NativeLoginRsp loginRsp)
        {
            // The one user of users.xml; the password may come as typed or as the engine's encryption of it.
            var user = StandInEngine.Users.Element("user");
            string password = (string)user.Attribute("password");
            if (loginData.userName != (string)user.Attribute("name") || (loginData.password != password && Decrypted(loginData.password) != password))
            {
                return new NativeError(NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, "用户名或密码错误");
            }
            loginRsp = new NativeLoginRsp { userId = loginData.userName, name = (string)user.Attribute("displayName"), ip = "127.0.0.1", lastLoginTime = Module1.GetAuthenServerTime() };
            return new NativeError();
        }

        public NativeError LoginOffline(string userName)
        {
            return new NativeError();
        }

        public NativeError Exit()
        {
            return new NativeError();
        }

        public void resetServiceChannels()
        {
            throw new NotSupportedException();
        }

        public NativeError InitDatas(bool bResetAll)
        {
            throw new NotSupportedException();
        }

        public NativeError ChangePassword(NativeChangePwd changePwd)
        {
            throw new NotSupportedException();
        }

        public NativeError GetTradeAccountList(out List<TradeUser> tradeAccList)
        {
            tradeAccList = StandInEngine.TradeUsers(NativeAccountStatus.AS_INIT);
            return new NativeError();
        }

        public void RefreshAccountChannelCache()
        {
            throw new NotSupportedException();
        }

        public NativeError GetAllBrokers(out List<Broker> brokerList)
        {
            var a = StandInEngine.Account;
            // The simulated account's broker is a simulated counter.
            brokerList = new List<Broker> { new Broker { id = (string)a.Attribute("broker"), name = (string)a.Attribute("brokerName"), tradeType = (int)NativeChannelTradeType.CT_Simulated } };
            return new NativeError();
        }

        public NativeError GetTradeChannelsByBroker(Broker broker, out List<TradeChannel> tradeLineList)
        {
            var a = StandInEngine.Account;
            string[] address = ((string)a.Attribute("channel")).Split(':');
            tradeLineList = new List<TradeChannel>
            {
                new TradeChannel { id = (string)a.Attribute("broker"), brokerId = broker.id, borker = broker.name, port = int.Parse(address[1]), serverList = new List<Server> { new Server { ip = address[0], line = broker.name } } }
            };
            return new NativeError();
        }

        public NativeError ImportTradeLoginUser(string path)
        {
            throw new NotSupportedException();
        }

        public NativeError ExportTradeLoginUser(string path)
        {
            throw new NotSupportedException();
        }

        public NativeError AddTradeLoginUser(LoginAccountIn loginUser)
        {
            throw new NotSupportedException();
        }

        public NativeError UnBindTradeLoginUser(string accountId, string comdId, string comdName)
        {
            throw new NotSupportedException();
        }

        // The account's saved password and trade password (empty when not to be saved), kept in memory and
        // listed with the account.
        public NativeError UpdateTradeLoginUser(LoginAccountIn loginUser)
        {
            if (loginUser.loginUserId != (string)StandInEngine.Account.Attribute("tradeId"))
            {
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "交易账户不存在");
            }
            StandInEngine.SavedPassword = loginUser.psw;
            StandInEngine.SavedPin = loginUser.pin;
            return new NativeError();
        }

        public NativeError ApplyVerificationCode(string accountId, string comdId, string tel, ref int intervalTime)
        {
            throw new NotSupportedException();
        }

        public NativeError GetBindingAccountInfo(string accountId, string comdId, ref NativeBindAccountInfo info)
        {
            throw new NotSupportedException();
        }

        public NativeError UpdateMachineCode(NativeMachineCode machineCode)
        {
            throw new NotSupportedException();
        }

        public NativeError Activation(string license, string verType, NativeActivationType type)
        {
            // There is no licence server here: activation is always refused.
            return new NativeError(NativeErrCode.EN_FORBIDDEN, "激活失败: 无法连接授权服务");
        }

        public NativeError GetActivationInfo(string productId, ref NativeActivationInfo activationInfo)
        {
            return new NativeError(NativeErrCode.EN_FORBIDDEN, "未激活");
        }

        public NativeSoftVersion GetSoftVersion()
        {
            return softVersion;
        }

        public void SetSoftVersion(NativeSoftVersion softVersion)
        {
            this.softVersion = softVersion;
        }

        public void GetSoftProduct(ref string brokerId, ref string brokerName)
        {
            brokerId = (string)StandInEngine.Account.Attribute("broker");
            brokerName = (string)StandInEngine.Account.Attribute("brokerName");
        }

        public List<NativeSoftVersion> GetAllSoftVersion()
        {
            throw new NotSupportedException();
        }

        public string GetDataCenterDir()
        {
            return System.IO.Directory.CreateDirectory(System.IO.Path.Combine(StandInEngine.DataDir, "dc")).FullName;
        }

        public bool isGuestUser()
        {
            return false;
        }

        // There is no privilege server here either: refreshing is refused, and no privilege is granted (Unknown is
        // what a function that needs none asks for). Only a test's own call adds one to GrantedPrivileges.
        // The count a granted PSA_TRADEACCOUNTMAXCOUNT carries is the number of trade accounts in users.xml.
        internal static readonly HashSet<NativePrivilegeType> GrantedPrivileges = new HashSet<NativePrivilegeType>();

        private static NativePrivilegeField Privilege(NativePrivilegeType privilegeType)
        {
            bool valid = privilegeType == NativePrivilegeType.Unknown || GrantedPrivileges.Contains(privilegeType);
            long value = valid && privilegeType == NativePrivilegeType.PSA_TRADEACCOUNTMAXCOUNT ? StandInEngine.Users.Elements("account").Count() : 0;
            return new NativePrivilegeField { type = privilegeType, valid = valid, value = value };
        }

        public NativeError RefreshAuthenFromServer(NativeReqUserPrivilegeField reqUserPrivilege)
        {
            return new NativeError(NativeErrCode.EN_FORBIDDEN, "无法连接授权服务");
        }

        public NativeError RefreshAllAccountAuthenFromServer(NativeReqUserPrivilegeField reqUserPrivilege)
        {
            return new NativeError(NativeErrCode.EN_FORBIDDEN, "无法连接授权服务");
        }

        public NativeRspUserPrivilegeField QryUserPrivilegeAll(bool complete)
        {
            return new NativeRspUserPrivilegeField { userId = (string)StandInEngine.Users.Element("user").Attribute("name"), version = "-1", functions = new NativePrivilegeField[0] };
        }

        public NativePrivilegeField QryUserPrivilege(NativePrivilegeType privilegeType)
        {
            return Privilege(privilegeType);
        }

        public NativePrivilegeField QryUserPrivilegeChargeOrFree(NativePrivilegeType privilegeType)
        {
            return Privilege(privilegeType);
        }

        public NativeRspTradeAccountPrivilegeField QryTradeAccountPrivilegeAll(string tradeId, int comdId, bool qryNext, bool complete)
        {
            return new NativeRspTradeAccountPrivilegeField { tradeId = tradeId, comdId = comdId, version = "-1", functions = new NativePrivilegeField[0] };
        }

        public NativePrivilegeField QryTradeAccountPrivilege(string tradeId, int comdId, NativePrivilegeType privilegeType, bool qryNext)
        {
            return Privilege(privilegeType);
        }

        // The engine's INI store: sections of key/value pairs, kept in ini.xml beside the stand-in's data.
        private static readonly string IniFile = System.IO.Path.Combine(StandInEngine.DataDir, "ini.xml");

        private static XElement IniSection(XElement root, string section)
        {
            var element = root.Elements("section").FirstOrDefault(x => (string)x.Attribute("name") == section);
            if (element == null)
            {
                root.Add(element = new XElement("section", new XAttribute("name", section)));
            }
            return element;
        }

        public NativeError WriteINIData(string section, List<NativeDataPair> dataPairs)
        {
            lock (IniFile)
            {
                var root = System.IO.File.Exists(IniFile) ? XElement.Load(IniFile) : new XElement("ini");
                var element = IniSection(root, section);
                foreach (var pair in dataPairs)
                {
                    element.Elements("pair").Where(x => (string)x.Attribute("key") == pair.key).Remove();
                    element.Add(new XElement("pair", new XAttribute("key", pair.key), new XAttribute("value", pair.value ?? string.Empty)));
                }
                root.Save(IniFile);
            }
            return new NativeError();
        }

        // Only the keys the store holds are answered.
        public NativeError ReadINIData(string section, List<string> key, ref List<NativeDataPair> dataPairs)
        {
            lock (IniFile)
            {
                var root = System.IO.File.Exists(IniFile) ? XElement.Load(IniFile) : new XElement("ini");
                dataPairs = IniSection(root, section).Elements("pair").Where(x => key.Contains((string)x.Attribute("key")))
                    .Select(x => new NativeDataPair { key = (string)x.Attribute("key"), value = (string)x.Attribute("value") }).ToList();
            }
            return new NativeError();
        }

        public NativeError UploadModuleOperationStat(List<NativeModuleOperation> operations)
        {
            throw new NotSupportedException();
        }

        // The update server is the <update> of users.xml (on this machine): when its package answers, an
        // optional upgrade to it is offered; when no server runs, the check fails and updateInfo stays as
        // it was (the client takes that as "no update").
        public NativeError CheckVersion(ClientInfo client, ref UpdateInfo updateInfo)
        {
            var update = StandInEngine.Users.Element("update");
            string url = (string)update.Attribute("url");
            try
            {
                var request = System.Net.WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = 3000;
                request.GetResponse().Close();
            }
            catch (System.Net.WebException ex)
            {
                return new NativeError(NativeErrCode.EN_FAIL_CONNECT, "升级服务器连接失败: " + ex.Message);
            }
            updateInfo = new UpdateInfo
            {
                soft = new DownloadInfo { type = UpgradeType.UPGRADE_OPTIONAL, updateUrl = url },
                noticeUrl = (string)update.Attribute("notice"),
            };
            return new NativeError();
        }

        // The user of users.xml, who has no phone number bound.
        public NativeError QryUserInfo(ref NativeUserInfoRsp info)
        {
            info = new NativeUserInfoRsp { user = (string)StandInEngine.Users.Element("user").Attribute("name"), phoneNumber = string.Empty };
            return new NativeError();
        }

        public NativeError SendPwdBizSmsCode(string user, ref NativeSendPwdBizSmsCodeRsp info)
        {
            throw new NotSupportedException();
        }

        public NativeError ModifyPwdBySmsCode(NativeModifyPwdBySmsCodeReq info)
        {
            throw new NotSupportedException();
        }

        public NativeError QryOssConfig(ref string json)
        {
            return new NativeError(NativeErrCode.EN_NOT_EXIST, "未配置上传服务器");
        }

        public NativeError SocialInvoke(NativeSocialInvokeType invokeType, string req, ref string rsp)
        {
            return new NativeError(NativeErrCode.EN_NOT_EXIST, "未配置社交服务器");
        }

        // There is no sign-in token server here: the answer is the error of one that cannot be reached, which the
        // client logs before it opens its page without a token.
        public string getAuthAccessToken()
        {
            return "{\"error\":{\"code\":" + (int)NativeErrCode.EN_FAIL_CONNECT + ",\"message\":\"授权服务器连接失败\"}}";
        }

        // No HTTP proxy is set on this machine: an empty proxy.
        public NativeError getHttpProxyInfo(ref NativeProxyInfo info)
        {
            info = new NativeProxyInfo { host = string.Empty };
            return new NativeError();
        }
    }
}
