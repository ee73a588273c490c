// Stand-in for the native engine behind CAuthenticationWrapper (the C++ half of torsafen is not here): the members
// of IAuthenticationClr that called into native code. 
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;

namespace torsafen
{
    public partial class CAuthenticationWrapper
    {
        public void Init(IGlobalMsgNotify msgNotify, IUIProxyClr uiProxy)
        {
            throw new NotSupportedException();
        }

        public NativeError InitService(NativeLoginFlag loginType)
        {
            throw new NotSupportedException();
        }

        public NativeError Login(NativeLoginData loginData, ref NativeLoginRsp loginRsp)
        {
            throw new NotSupportedException();
        }

        public NativeError LoginOffline(string userName)
        {
            throw new NotSupportedException();
        }

        public NativeError Exit()
        {
            throw new NotSupportedException();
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
            throw new NotSupportedException();
        }

        public void RefreshAccountChannelCache()
        {
            throw new NotSupportedException();
        }

        public NativeError GetAllBrokers(out List<Broker> brokerList)
        {
            throw new NotSupportedException();
        }

        public NativeError GetTradeChannelsByBroker(Broker broker, out List<TradeChannel> tradeLineList)
        {
            throw new NotSupportedException();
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

        public NativeError UpdateTradeLoginUser(LoginAccountIn loginUser)
        {
            throw new NotSupportedException();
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
            throw new NotSupportedException();
        }

        public NativeError GetActivationInfo(string productId, ref NativeActivationInfo activationInfo)
        {
            throw new NotSupportedException();
        }

        public NativeSoftVersion GetSoftVersion()
        {
            throw new NotSupportedException();
        }

        public void SetSoftVersion(NativeSoftVersion softVersion)
        {
            throw new NotSupportedException();
        }

        public void GetSoftProduct(ref string brokerId, ref string brokerName)
        {
            throw new NotSupportedException();
        }

        public List<NativeSoftVersion> GetAllSoftVersion()
        {
            throw new NotSupportedException();
        }

        public string GetDataCenterDir()
        {
            throw new NotSupportedException();
        }

        public bool isGuestUser()
        {
            throw new NotSupportedException();
        }

        public NativeError RefreshAuthenFromServer(NativeReqUserPrivilegeField reqUserPrivilege)
        {
            throw new NotSupportedException();
        }

        public NativeError RefreshAllAccountAuthenFromServer(NativeReqUserPrivilegeField reqUserPrivilege)
        {
            throw new NotSupportedException();
        }

        public NativeRspUserPrivilegeField QryUserPrivilegeAll(bool complete)
        {
            throw new NotSupportedException();
        }

        public NativePrivilegeField QryUserPrivilege(NativePrivilegeType privilegeType)
        {
            throw new NotSupportedException();
        }

        public NativePrivilegeField QryUserPrivilegeChargeOrFree(NativePrivilegeType privilegeType)
        {
            throw new NotSupportedException();
        }

        public NativeRspTradeAccountPrivilegeField QryTradeAccountPrivilegeAll(string tradeId, int comdId, bool qryNext, bool complete)
        {
            throw new NotSupportedException();
        }

        public NativePrivilegeField QryTradeAccountPrivilege(string tradeId, int comdId, NativePrivilegeType privilegeType, bool qryNext)
        {
            throw new NotSupportedException();
        }

        public NativeError WriteINIData(string section, List<NativeDataPair> dataPairs)
        {
            throw new NotSupportedException();
        }

        public NativeError ReadINIData(string section, List<string> key, ref List<NativeDataPair> dataPairs)
        {
            throw new NotSupportedException();
        }

        public NativeError UploadModuleOperationStat(List<NativeModuleOperation> operations)
        {
            throw new NotSupportedException();
        }

        public NativeError CheckVersion(ClientInfo client, ref UpdateInfo updateInfo)
        {
            throw new NotSupportedException();
        }

        public NativeError QryUserInfo(ref NativeUserInfoRsp info)
        {
            throw new NotSupportedException();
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
            throw new NotSupportedException();
        }

        public NativeError SocialInvoke(NativeSocialInvokeType invokeType, string req, ref string rsp)
        {
            throw new NotSupportedException();
        }

        public string getAuthAccessToken()
        {
            throw new NotSupportedException();
        }

        public NativeError getHttpProxyInfo(ref NativeProxyInfo info)
        {
            throw new NotSupportedException();
        }
    }
}
