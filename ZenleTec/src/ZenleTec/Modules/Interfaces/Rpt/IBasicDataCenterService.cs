/*
 * Defines a service for fundamental data keyed by keys and codes. It holds local key and code
 * lists, syncs values and group relations with a server through download and request calls, and
 * answers lookups for strategy formulas and the UI. Progress and completion arrive through
 * callback parameters and settable Action properties, and UIUpdate takes an Action.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;
using BriviVik.Modules.Entities;


namespace ZenleTec.Modules.Interfaces.Rpt
{
    public interface IBasicDataCenterService
    {
        #region  AllKeys属性
        /// <summary>
        /// AllKeys and AllCodes are read-only; RefreshAllKeys and RefreshAllCodes reload them.
        /// </summary>
        List<CBasicDataSettingKey> AllKeys{ get;}

        List<CBasicDataSettingCode> AllCodes { get; }

        CBasicDataSettingModel DataSettingModel { get; }

        #endregion
        
        #region 数据源本地同步相关函数
        /// <summary>
        /// ignoreChanged defaults to false, so a call with no argument passes false.
        /// </summary>
        void CheckBuildFundamentalRelation(bool ignoreChanged = false);

        void DestroyFundamentalRelation();

        #endregion

        #region 本地读取Key相关操作函数
        void RefreshAllKeys();

        void RefreshAllCodes();
        
        string RemoveKeys(List<CBasicDataSettingKey> items);

        string RemoveCodes(List<CBasicDataSettingCode> items);

        /// <summary>
        /// Takes both lists in one call; completion is signalled through CleanFinishAction with a
        /// bool.
        /// </summary>
        void CleanDatas(List<CBasicDataSettingKey> lsKeys, List<CBasicDataSettingCode> lsCodes);

        #endregion

        Action<List<CBasicStrategyTreeData>, Dictionary<string, List<string>>> RefreshTreeDatasAction { get; set; }
        #region 原 NativeBasicDataReq ，新增同步服务器数据操作函数
        /// <summary>
        /// The tree callback has the same delegate type as RefreshTreeDatasAction; the progress
        /// callback takes two ints.
        /// </summary>
        string ReqFundamentalValues(Action<List<CBasicStrategyTreeData>, Dictionary<string, List<string>>> callBackAction, Action<int,int> callProgressAction);

        string DownloadData(List<string> lsKeys, List<string> lsCodes, bool isViewDownload = true);

        /// <summary>
        /// Requests are cancelled by an int id, while the request methods return strings; bDownload
        /// defaults to false.
        /// </summary>
        void CancelReq(int nReqID, bool bDownload = false);

        Action DownloadFinishAction { get; set; }

        #endregion

        #region 原 NativeLinkBasicDataReq ，新增同步服务器数据操作函数
        /// <summary>
        /// Relation downloads have their own cancel call and finish action, separate from the value
        /// download's.
        /// </summary>
        string DownloadFundamentalRelation(List<string> lsGroup, bool isViewDownload = true);

        void CancelRelationReq(int nReqID, bool bDownload = false);

        Action RelationFinishAction { get; set; }

        Action<Action> UIUpdate { get; set; }

        Action<bool> CleanFinishAction { get; set; }
        #endregion


        #region 策略公式用的函数
        /// <summary>
        /// Filters by three lists at once: groups, keys and codes.
        /// </summary>
        NativeBasicDataInfo GetFundamentalInfo(List<string> lsGroups, List<string> lsKeys, List<string> lsCodes);
        #endregion
        #region  UI用的函数
        string SetKeySubKeys(string key, List<string> lsSubKeys);

        string SetKeyDescription(string key, string desc);

        List<NativeBasicDataGroupInfo> GetFundamentalGroupInfo();

        List<NativeBasicDataKeyInfo> GetFundamentalKeyInfoByGroups(List<string> groupList);

        NativeBasicDataGroupInfo GetFundamentalGroupInfoByKey(string key);

        List<NativeBasicDataCodeInfo> GetFundamentalCodeInfo();
        #endregion
    }
}
