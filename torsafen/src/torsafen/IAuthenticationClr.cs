/*
 * Declares the account service surface: online and offline login, exit, trade account and broker
 * lookups, activation and machine codes, privilege queries, INI data, version checks and password
 * changes by SMS code. Most members report their outcome as a NativeError and pass data back
 * through ref or out parameters. Init is the only member that takes the IGlobalMsgNotify sink and
 * the IUIProxyClr proxy.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace torsafen
{
    public interface IAuthenticationClr
    {
        // Methods
        void Init(IGlobalMsgNotify msgNotify, IUIProxyClr uiProxy);
        NativeError InitService(NativeLoginFlag loginType);
        NativeError Login(NativeLoginData loginData, ref NativeLoginRsp loginRsp);
        NativeError LoginOffline(string userName);
        NativeError Exit();
        void resetServiceChannels();
        NativeError InitDatas([MarshalAs(UnmanagedType.U1)] bool bResetAll);
        NativeError ChangePassword(NativeChangePwd changePwd);
        /// <summary>
        /// out obliges the implementation to assign tradeAccList on every normal return, even when
        /// the NativeError reports failure.
        /// </summary>
        NativeError GetTradeAccountList(out List<TradeUser> tradeAccList);
        void RefreshAccountChannelCache();
        NativeError GetAllBrokers(out List<Broker> brokerList);
        NativeError GetTradeChannelsByBroker(Broker broker, out List<TradeChannel> tradeLineList);
        NativeError ImportTradeLoginUser(string path);
        NativeError ExportTradeLoginUser(string path);
        NativeError AddTradeLoginUser(LoginAccountIn loginUser);
        NativeError UnBindTradeLoginUser(string accountId, string comdId, string comdName);
        NativeError UpdateTradeLoginUser(LoginAccountIn loginUser);
        /// <summary>
        /// intervalTime is ref, so the caller passes a value in and may get a different one back.
        /// </summary>
        NativeError ApplyVerificationCode(string accountId, string comdId, string tel, ref int intervalTime);
        NativeError GetBindingAccountInfo(string accountId, string comdId, ref NativeBindAccountInfo info);
        NativeError UpdateMachineCode(NativeMachineCode machineCode);
        NativeError Activation(string license, string verType, NativeActivationType type);
        NativeError GetActivationInfo(string productId, ref NativeActivationInfo activationInfo);
        NativeSoftVersion GetSoftVersion();
        void SetSoftVersion(NativeSoftVersion softVersion);
        /// <summary>
        /// Both strings are ref, so results replace the caller's variables instead of being
        /// returned.
        /// </summary>
        void GetSoftProduct(ref string brokerId, ref string brokerName);
        List<NativeSoftVersion> GetAllSoftVersion();
        string GetDataCenterDir();
        /// <summary>
        /// The return attribute marshals this bool as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool isGuestUser();
        NativeError RefreshAuthenFromServer(NativeReqUserPrivilegeField reqUserPrivilege);
        NativeError RefreshAllAccountAuthenFromServer(NativeReqUserPrivilegeField reqUserPrivilege);
        NativeRspUserPrivilegeField QryUserPrivilegeAll([MarshalAs(UnmanagedType.U1)] bool complete);
        NativePrivilegeField QryUserPrivilege(NativePrivilegeType privilegeType);
        NativePrivilegeField QryUserPrivilegeChargeOrFree(NativePrivilegeType privilegeType);
        NativeRspTradeAccountPrivilegeField QryTradeAccountPrivilegeAll(string tradeId, int comdId, [MarshalAs(UnmanagedType.U1)] bool qryNext, [MarshalAs(UnmanagedType.U1)] bool complete);
        NativePrivilegeField QryTradeAccountPrivilege(string tradeId, int comdId, NativePrivilegeType privilegeType, [MarshalAs(UnmanagedType.U1)] bool qryNext);
        NativeError WriteINIData(string section, List<NativeDataPair> dataPairs);
        /// <summary>
        /// dataPairs is ref, so the implementation may replace the caller's list, unlike
        /// WriteINIData's plain list argument.
        /// </summary>
        NativeError ReadINIData(string section, List<string> key, ref List<NativeDataPair> dataPairs);
        NativeError UploadModuleOperationStat(List<NativeModuleOperation> operations);
        NativeError CheckVersion(ClientInfo client, ref UpdateInfo updateInfo);

        NativeError QryUserInfo(ref NativeUserInfoRsp info);

        NativeError SendPwdBizSmsCode(string user, ref NativeSendPwdBizSmsCodeRsp info);

        NativeError ModifyPwdBySmsCode(NativeModifyPwdBySmsCodeReq info);

        /// <summary>
        /// The JSON text comes back through the ref string, while the NativeError carries the
        /// status.
        /// </summary>
        NativeError QryOssConfig(ref string json);

        /// <summary>
        /// req goes in as a string and rsp comes back by ref beside the NativeError.
        /// </summary>
        NativeError SocialInvoke(NativeSocialInvokeType invokeType, string req, ref string rsp);

        /// <summary>
        /// Unlike its neighbours this returns a string directly, with no NativeError status.
        /// </summary>
        string getAuthAccessToken();

        NativeError getHttpProxyInfo(ref NativeProxyInfo info);
    }
}
