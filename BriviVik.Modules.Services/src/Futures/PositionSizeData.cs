using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriviVik.Modules.Entities;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 持仓数据:按交易账户和合约缓存持仓，变化时通知
    /// </summary>
    public class PositionSizeData
    {
        //事件通知
        public event EventHandler<PositionSizeDataArgs> PositionSizeDataChanged;

        private readonly ConcurrentDictionary<Tuple<NativeTradeAccountID, long>, PositionSizeEntity> positionSizeEntityDic =
            new ConcurrentDictionary<Tuple<NativeTradeAccountID, long>, PositionSizeEntity>();

        /// <summary>
        /// 每次增删加一，调用方据此判断列表是否变化
        /// </summary>
        private int version;

        private static Tuple<NativeTradeAccountID, long> GetKey(NativeTradeAccountID tradeAcc, NativeCodeID codeId)
        {
            return Tuple.Create(tradeAcc, codeId.id);
        }

        private void RaiseChanged(List<PositionSizeEntity> list, DataCollectionChangedAction action)
        {
            Interlocked.Increment(ref version);
            PositionSizeDataChanged?.Invoke(this, new PositionSizeDataArgs { ChangedPSEList = list, Action = action });
        }

        public bool IsEmpty()
        {
            return positionSizeEntityDic.IsEmpty;
        }

        //保存PositionSizeRecord对象
        public void AddPositionSizes(IEnumerable<PositionSizeRecord> psList)
        {
            var list = new List<PositionSizeEntity>();
            foreach (var ps in psList)
            {
                var entity = positionSizeEntityDic.AddOrUpdate(GetKey(ps.tradeAcc, ps.codeId),
                    key => { var e = new PositionSizeEntity(ps, DataManager.Instance.NativeCodeProperty); SetCodeType(e); return e; },
                    (key, old) => { old.SetPositionSizeInfo(ps); return old; });
                list.Add(entity);
            }
            RaiseChanged(list, DataCollectionChangedAction.AddOrUpdate);
        }

        public void DelPositionSize(IEnumerable<PositionSizeRecord> psList)
        {
            var list = new List<PositionSizeEntity>();
            foreach (var ps in psList)
            {
                PositionSizeEntity entity;
                if (positionSizeEntityDic.TryRemove(GetKey(ps.tradeAcc, ps.codeId), out entity))
                    list.Add(entity);
            }
            RaiseChanged(list, DataCollectionChangedAction.Remove);
        }

        /// <summary>
        /// 交易单元汇总行按最新持仓重算:把当前持仓作为更新通知出去
        /// </summary>
        public void RefreshPatternUnitSummary()
        {
            if (positionSizeEntityDic.IsEmpty)
                return;
            PositionSizeDataChanged?.Invoke(this, new PositionSizeDataArgs { ChangedPSEList = GetPositionList(), Action = DataCollectionChangedAction.AddOrUpdate });
        }

        //返回快照，调用方可随意枚举
        public List<PositionSizeEntity> GetPositionList()
        {
            return positionSizeEntityDic.Values.ToList();
        }

        /// <summary>
        /// 列表自调用方上次取得后未变化时返回null，否则返回新列表并更新调用方的版本号
        /// </summary>
        public List<PositionSizeEntity> GetPositionList(ref int cacheVersion)
        {
            int current = version;
            if (cacheVersion == current)
                return null;
            cacheVersion = current;
            return GetPositionList();
        }

        public PositionSizeEntity GetPositionSize(NativeTradeAccountID tradeAcc, NativeCodeID codeId)
        {
            PositionSizeEntity entity;
            positionSizeEntityDic.TryGetValue(GetKey(tradeAcc, codeId), out entity);
            return entity;
        }

        /// <summary>
        /// 某登录用户下所有账户的持仓记录
        /// </summary>
        public List<PositionSizeRecord> GetPositionSizeList(NativeInterLoginId userId)
        {
            return positionSizeEntityDic.Where(it => it.Key.Item1.userId.Equals(userId)).Select(it => it.Value.GetPositionSizeInfo()).ToList();
        }

        /// <summary>
        /// 给定账户在给定合约上的持仓；isClone时返回副本
        /// </summary>
        public List<PositionSizeEntity> GetPositionSizeList(List<NativeTradeAccountID> tradeAccs, List<NativeCodeID> codeIds = null, bool isClone = true)
        {
            // codeIds 为 null 时取这些账户的全部持仓
            var accounts = new HashSet<NativeTradeAccountID>(tradeAccs);
            var ids = codeIds == null ? null : new HashSet<long>(codeIds.Select(it => it.id));
            return positionSizeEntityDic.Where(it => accounts.Contains(it.Key.Item1) && (ids == null || ids.Contains(it.Key.Item2)))
                .Select(it => isClone ? (PositionSizeEntity)it.Value.TBMemberwiseClone() : it.Value).ToList();
        }

        /// <summary>
        /// 持仓分类所取的自定义字段
        /// </summary>
        private QuoteCustomField positionSizeCodeType;

        /// <summary>
        /// 按持仓分类字段设置持仓的自定义分类
        /// </summary>
        public void SetCodeType(PositionSizeEntity entity)
        {
            CodeCustomTypeEntity customType = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(entity.CodeID.id);
            switch (positionSizeCodeType)
            {
                case QuoteCustomField.CustomField1:
                    entity.CustomType = customType?.CustomField1;
                    break;
                case QuoteCustomField.CustomField2:
                    entity.CustomType = customType?.CustomField2;
                    break;
                case QuoteCustomField.CustomField3:
                    entity.CustomType = customType?.CustomField3;
                    break;
            }
        }

        /// <summary>
        /// 改变持仓分类字段，给定持仓按新字段重设分类
        /// </summary>
        public void SetPositionSizeCodeType(QuoteCustomField field, List<PositionSizeEntity> list)
        {
            positionSizeCodeType = field;
            list.ForEach(SetCodeType);
        }

        /// <summary>
        /// 改变持仓分类字段，已缓存的持仓重设分类并通知
        /// </summary>
        public void SetPositionSizeCodeType(QuoteCustomField field)
        {
            SetPositionSizeCodeType(field, GetPositionList());
            RefreshPatternUnitSummary();
        }

        /// <summary>
        /// 按合约ID取第一个有分类的持仓的自定义分类和合约名称
        /// </summary>
        public bool GetPositionSizeCustomType(long codeId, out string codeType, out string codeName)
        {
            var entity = positionSizeEntityDic.Values.FirstOrDefault(it => it.CodeID.id == codeId && !string.IsNullOrEmpty(it.CustomType));
            codeType = entity?.CustomType;
            codeName = entity?.CodeSymbolName;
            return entity != null;
        }

        /// <summary>
        /// 持仓是否计入:不显示持平时去掉多空都已平的，不显示历史持平时去掉昨仓今日已平完的，不显示无持仓时去掉既无持仓也无初始持仓的
        /// </summary>
        public static bool IsEnablePosData(PositionSizeEntity entity, bool isShowCoveredPosition, bool isShowCoveredHisPosition, bool isShowNotFill)
        {
            if (!isShowCoveredPosition && (entity.TotalPosition == 0 || (entity.LongTotal <= 0 && entity.ShortTotal <= 0)))
                return false;
            if (!isShowCoveredHisPosition && entity.TotalPosition == 0 && entity.InitialPosition != 0)
                return false;
            if (!isShowNotFill && entity.TotalPosition == 0 && entity.InitialPosition == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 给定账户的持仓按自定义分类统计盈亏
        /// </summary>
        public void GetCodeTypePositions(List<NativeTradeAccountID> users, bool bTodayCoverPs, bool bHistoryCoverPs, bool bNotFill, out List<CodeTypePosition> datas)
        {
            var accounts = new HashSet<NativeTradeAccountID>(users);
            var positions = positionSizeEntityDic.Where(it => accounts.Contains(it.Key.Item1))
                .Select(it => it.Value).Where(it => IsEnablePosData(it, bTodayCoverPs, bHistoryCoverPs, bNotFill));
            var dataCenter = DataManager.Instance.DataCenter;
            datas = CalcCodeTypePosition.GetCodeTypePositions(dataCenter.CapitalData.GetCapitalListEx(users, InvokeMode.Client),
                positions, dataCenter.TradeData.GetTradeListEx(users, InvokeMode.Client)).ToList();
        }

        /// <summary>
        /// 移动端请求的按分类统计，同GetCodeTypePositions
        /// </summary>
        public void MGetCodeTypePositions(List<NativeTradeAccountID> users, bool bTodayCoverPs, bool bHistoryCoverPs, bool bNotFill, out List<CodeTypePosition> datas)
        {
            GetCodeTypePositions(users, bTodayCoverPs, bHistoryCoverPs, bNotFill, out datas);
        }
    }
}
