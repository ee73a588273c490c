/*
 * Holds the goods layers and trading formulas of one K-chart trade solution, and keeps each
 * formula's per-layer display lines in step with the goods. Goods are kept twice: in a dictionary
 * by ID and in a list whose order sets each item's Seq. Formulas are kept twice as well: in a
 * dictionary by Code and in a list. Adding or removing goods pushes a matching line into, or out
 * of, every formula's GoodsCollection. Most readers and writers take objLock and return copied
 * lists. SaveDisplayFormularLayers records which formula layers are visible, and
 * RecreateTradeGoods later uses that record to choose the display mode of the layers it rebuilds.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Model.Templates;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Log;

namespace ZenleTec.Modules.Entities.KChart
{
    // TradeSolutionModel class deals with issues surrounding 合约 (heyue) trades, where 合约 stands for Chinese futures contract.
    //
    // This class is responsible for managing and manipulating data related to 合约 (heyue) and trade solutions. It contains properties,
    // fields, and methods that are designed to work with various financial goods and trade formulas. Some highlights include:
    //
    // - Various collections, such as dictionaries and lists, to store and manipulate data related to trade goods, trade formulas, and more.
    // - Methods to handle adding, removing, and updating trade goods, as well as managing trade solutions, tactics, strategies, and display settings.
    // - Functions to perform operations related to autotrade status, such as checking if it is running or loaded.
    // - Methods to handle the serialization of KChart attributes, save display formula layers, and various utility functions.
    //
    // This class plays an important role in organizing, processing, and managing the data required for effective 合约 trading.

    public class TradeSolutionModel : BindableBase
    {
        #region Member

        /// <summary>
        /// Number of formula-sourced layers counted by the last SaveDisplayFormularLayers call;
        /// RecreateTradeGoods shows any new layer whose index is at or beyond it.
        /// </summary>
        int m_nOldFormularLayerCount = 0;
        /// <summary>
        /// Goods by ID; the same objects as m_TradeGoodsList, so both must be changed together
        /// under objLock.
        /// </summary>
        Dictionary<int, TradeGoodsModel> m_htTradeGoods = new Dictionary<int, TradeGoodsModel>();
        /// <summary>
        /// Goods in display order; ResetSeq writes each item's position into its Seq after every
        /// change to the list.
        /// </summary>
        List<TradeGoodsModel> m_TradeGoodsList = new List<TradeGoodsModel>();
        /// <summary>
        /// Formulas by Code; AddTradeFormular ignores a second formula with the same Code, so the
        /// key stays unique.
        /// </summary>
        Dictionary<string, TradeFormularModel> m_htTradeFormular = new Dictionary<string, TradeFormularModel>();
        List<TradeFormularModel> tradeFormularList = new List<TradeFormularModel>();
        /// <summary>
        /// Guards the goods and formula collections and the display cache; Monitor locks are
        /// re-entrant, so methods holding it may call ReadTradeGoods.
        /// </summary>
        object objLock = new object();
        /// <summary>
        /// Zero-based positions, counted among formula-sourced layers only, of those layers that
        /// were displayed when SaveDisplayFormularLayers last ran.
        /// </summary>
        List<int> m_lsDisplayFormularLayerIndex = new List<int>();
        /// <summary>
        /// Per formula Code, the IsShow flags of its goods lines in collection order, filled by
        /// CacheTacticGoodsDisplaySettting and emptied by RestoreTacticGoodsDisplaySetting.
        /// </summary>
        Dictionary<string, List<Boolean>> m_htCacheTacticGoodsDisplaySetting = new Dictionary<string, List<bool>>();

        #endregion

        #region Construction

        public TradeSolutionModel()
        {
            // The strategy setting receives this model, so it can reach back to the solution that
            // owns it.
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            ProgramTradeSetting = new CProgramTradeSetting();
        }

        public string ReadSolumnName()
        {
            // The name comes from an injected delegate; with none set, the result is an empty
            // string.
            if (ReadSolumnNameFunc != null)
            {
                return ReadSolumnNameFunc();
            }
            return string.Empty;
        }

        public Func<string> ReadSolumnNameFunc { get; set; }

        // 设置ID
        public int SolutionID { get; set; }

        #endregion

        #region 序列化

        public KChartAttribute GetKChartAttribute()
        {
            // Builds a saveable snapshot: user goods only, plus a copy of each formula carrying
            // display flags that are keyed by RefID instead of layer ID.
            KChartAttribute kChartAttribute = new KChartAttribute();
            kChartAttribute.Version = KChartAttribute.UsedVersion.ToString();

            kChartAttribute.RelationItem = RelationItem;
            lock (objLock)
            {
                // 合约
                kChartAttribute.Goods.AddRange(m_TradeGoodsList.Where(c => c.Source != eTradeGoodsSource.Formular));
                // 方案
                foreach (TradeFormularModel fm in tradeFormularList)
                {
                    TradeFormularModel nfm = new TradeFormularModel(fm);
                    // 不保存线
                    foreach (CTacticGoods goods in fm.TacticSetting.GoodsCollection.ReadGoodsList())
                    {
                        // ReadTradeGoods takes objLock again; this works because the lock is
                        // re-entrant on the same thread.
                        TradeGoodsModel model = ReadTradeGoods(goods.ID);
                        if (model != null)
                        {
                            // Display flags are stored under RefID so that HandleAddTacticGoods
                            // and RestorLayerFormularDisplaySetting can match them after a reload,
                            // when layer IDs may differ.
                            nfm.TacticSetting.LayerDisplaySettings.Add(new CTacticLayerDisplaySetting()
                            {
                                RefID = model.RefID,
                                IsShow = goods.IsShow
                            });
                        }
                    }
                    kChartAttribute.Formulars.Add(nfm);
                }
                // 交易设置
                kChartAttribute.TacticTradeSetting.CopyFrom(TacticTradeSetting, null);
                kChartAttribute.BaseAccountSetting = new CTradeUnitBaseAccountSetting(StrategyTradeSetting.BaseAccountSetting);
                kChartAttribute.AccountBindingList.AddRange(StrategyTradeSetting.AccountBindingList);
                kChartAttribute.ProgramTradeSetting.CopyFrom(ProgramTradeSetting);
            }
            return kChartAttribute;
        }

        #endregion

        #region External API

        #region Template

        public BriviVik.Modules.Model.Templates.KChartRelationItem RelationItem { get; set; }
        /// <summary>
        /// True when no relation item is set or its template ID is Guid.Empty.
        /// </summary>
        public bool IsEmptyTemplate()
        {
            if (RelationItem != null)
            {
                return Guid.Empty.Equals(RelationItem.KChartTemplateId);
            }
            return true;
        }

        #endregion

        public void CopyFrom(TradeSolutionModel src, EKChartCopyFlag flag)
        {
            // Flags are tested bit by bit, so KChart and Tactics can be combined; goods are copied
            // first, and the formulas added after them therefore receive lines for the new goods.
            if ((flag & EKChartCopyFlag.KChart) == EKChartCopyFlag.KChart)
            {// 复制合约
                m_TradeGoodsList.Clear();
                m_htTradeGoods.Clear();
                // Runs without objLock; each goods is cloned, and a repeated ID in the source
                // would make Dictionary.Add throw.
                foreach (TradeGoodsModel model in src.ReadAllTradeGoods())
                {
                    TradeGoodsModel n = new TradeGoodsModel(model);
                    m_TradeGoodsList.Add(n);
                    m_htTradeGoods.Add(n.ID, n);
                }
                ResetSeq();
            }

            if ((flag & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics)
            {
                ClearTradeFormulars();
                // AddTradeFormular adds a visible line for every current goods that a copied
                // formula lacks, and it skips codes already present.
                foreach (TradeFormularModel formular in src.ReadAllFormular())
                {
                    AddTradeFormular(new TradeFormularModel(formular));
                }
            }
        }

        public bool IsHaveShowLayer()
        {
            bool bret = false;
            lock (objLock)
            {
                // Stops at the first goods whose setting IsDisplay; the result is false when there
                // are no goods.
                foreach (KeyValuePair<int, TradeGoodsModel> pair in m_htTradeGoods)
                {
                    if (pair.Value.GoodsSetting.IsDisplay)
                    {
                        bret = true;
                        break;
                    }
                }
            }
            return bret;
        }

        public void AddTradeGoods(TradeGoodsModel tradegoods)
        {
            // A goods whose ID is already registered is only logged and then dropped, so an
            // existing layer is never replaced.
            TradeGoodsModel goods = ReadTradeGoods(tradegoods.ID);
            if (goods != null)
            {
                Logger.Error(string.Format("KChart Exist GoodsID:{0}, OldGoods:{1},{2}, NewGoods:{3},{4}", tradegoods.ID, goods.Code, goods.Abbr, tradegoods.Code, tradegoods.Abbr));
                return;
            }
            lock (objLock)
            {
                if (tradegoods.Source == eTradeGoodsSource.Formular)
                {
                    m_TradeGoodsList.Add(tradegoods);
                }
                else
                {
                    // A non-formula goods is placed before the first formula-sourced one; for
                    // example, with [user A, formula F] and new user B, the list becomes [A, B,
                    // F].
                    int pos = m_TradeGoodsList.FindIndex(c => c.Source == eTradeGoodsSource.Formular);
                    if (pos < 0)
                    {
                        m_TradeGoodsList.Add(tradegoods);
                    }
                    else
                    {
                        m_TradeGoodsList.Insert(pos, tradegoods);
                    }
                }
                ResetSeq();
                m_htTradeGoods.Add(tradegoods.ID, tradegoods);
                // Gives the new goods a line in every formula that already exists.
                HandleAddTacticGoods(tradegoods);
            }
        }

        public bool IsStatuAuto
        {
            get
            {
                // LS_FLAG_NOT_AUTO_TRADE is the loaded state auto trading starts from (StartAutoTrade), not a running one.
                return (AutoTradeStatus == torsafen.NativeLoadStatus.LS_FLAG_TRADE_CONFIRM
                    || AutoTradeStatus == torsafen.NativeLoadStatus.LS_FLAG_AUTO_TRADE);
            }
        }
        public bool IsStatuLoaded
        {
            get
            {
                // Loaded means any status whose integer value is greater than LS_FLAG_ONINIT.
                return ((int)AutoTradeStatus > (int)torsafen.NativeLoadStatus.LS_FLAG_ONINIT);
            }
        }

        public torsafen.NativeLoadStatus AutoTradeStatus { get; set; }
        public string AutoTradeStatusNote { get; set; }
        public string IgnoreOption { get; set; }

        public string StatusProcess { get; set; }

        /// <summary>
        /// When called with no list, the current goods settings in list order are used. Example:
        /// user, formula shown, formula hidden, formula shown gives indices [0, 2] and an old count
        /// of 3.
        /// </summary>
        public void SaveDisplayFormularLayers(List<GoodsSettingModel> lsSettings = null)
        {
            List<int> lsIndex = new List<int>();
            int nIndex = -1;
            lock (objLock)
            {
                if (lsSettings == null)
                {
                    lsSettings = m_TradeGoodsList.Select(c => c.GoodsSetting).ToList();
                }
                foreach (GoodsSettingModel setting in lsSettings)
                {
                    if (setting.Source != eTradeGoodsSource.Formular)
                    {
                        continue;
                    }
                    nIndex++;
                    if (setting.IsDisplay)
                    {
                        lsIndex.Add(nIndex);
                    }
                }
            }
            // nIndex ends at -1 when there is no formula layer, so the count becomes 0.
            m_nOldFormularLayerCount = nIndex + 1;
            m_lsDisplayFormularLayerIndex = lsIndex;
        }

        /// <summary>
        /// True only when the non-formula layers in the input and the non-formula goods held here
        /// have exactly the same set of layer IDs; formula layers on either side are ignored.
        /// </summary>
        public bool MayRecreateTradeGoods(List<LayerGoodsSettingModel> listLayerGoods)
        {
            // init
            Dictionary<int, LayerGoodsSettingModel> htLayerGoods = new Dictionary<int, LayerGoodsSettingModel>();
            foreach (LayerGoodsSettingModel layerGoods in listLayerGoods)
            {
                if (layerGoods.GoodsSetting.Source == eTradeGoodsSource.Formular)
                {// 对用户层不做处理
                    continue;
                }
                // A repeated LayerId among the non-formula inputs makes Dictionary.Add throw.
                htLayerGoods.Add(layerGoods.LayerId, layerGoods);
            }
            // 判断
            lock (objLock)
            {
                foreach (TradeGoodsModel goods in m_TradeGoodsList)
                {
                    if (goods.Source == eTradeGoodsSource.Formular)
                    {// 对用户层不做处理
                        continue;
                    }
                    if (!htLayerGoods.ContainsKey(goods.LayerIndex))
                    {// 合约改变
                        // A held user goods with no matching layer means the goods changed, so the
                        // layers cannot simply be reused.
                        return false;
                    }
                    htLayerGoods.Remove(goods.LayerIndex);
                }
            }
            // Anything left over is an input layer that no held goods matched.
            return htLayerGoods.Count == 0;
        }

        /// <summary>
        /// Keeps the user goods whose layer is still present, drops every other goods, then adds
        /// goods for each input layer not yet registered; the result tells the view what was kept,
        /// changed, deleted and added.
        /// </summary>
        public ViewRecreateInfo RecreateTradeGoods(List<LayerGoodsSettingModel> listLayerGoods)
        {
            ViewRecreateInfo viewInfo = new ViewRecreateInfo();
            // init
            Dictionary<int, LayerGoodsSettingModel> htLayerGoods = new Dictionary<int, LayerGoodsSettingModel>();
            StringBuilder sbCore = new StringBuilder(256);
            foreach (LayerGoodsSettingModel layerGoods in listLayerGoods)
            {
                // Every input layer is logged, formula layers included, before the formula layers
                // are filtered out.
                sbCore.AppendFormat("LayerId:{0}, Source:{1},  ", layerGoods.LayerId, layerGoods.GoodsSetting.Source);
                if (layerGoods.GoodsSetting.Source == eTradeGoodsSource.Formular)
                {// 对用户层不做处理
                    continue;
                }
                htLayerGoods.Add(layerGoods.LayerId, layerGoods);
            }

            Logger.Info(string.Format("RecreateTradeGoods Core:{0}, SolutionID:{1}", sbCore.ToString(), SolutionID));

            // 重新创建
            lock (objLock)
            {
                // 遍历
                List<TradeGoodsModel> lsUpdatedTradeGoodsModel = new List<TradeGoodsModel>();
                foreach (TradeGoodsModel goods in m_TradeGoodsList)
                {
                    // Every formula-sourced goods falls through to the removal branch and is
                    // rebuilt from the input later.
                    if (goods.Source != eTradeGoodsSource.Formular
                        && htLayerGoods.ContainsKey(goods.LayerIndex))
                    {
                        EDataSourceDisplayMode nOldDisplayMode = goods.GoodsSetting.Display;
                        GoodsSettingModel setting = htLayerGoods[goods.LayerIndex].GoodsSetting;

                        // Only a visible layer whose instrument or term changed, compared with the
                        // Term copy flag, is reported as user-changed.
                        if (nOldDisplayMode == EDataSourceDisplayMode.On)
                        {
                            // 与原始合约参数对比
                            if (setting.DataRangeSetting.DataRange.CheckChange(goods.GoodsSetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term))
                            {// 合约与周期改变
                                viewInfo.UserChangeLayerList.Add(goods);
                            }
                        }
                        // 不需要与模板统一重置线
                        setting.GoodsLineSetting.CopyFrom(goods.GoodsSetting.GoodsLineSetting);

                        // 目前只有系统指标(如成交量)才是1日，60min，1min, 此时需要设置可以修改N值
                        if (setting.DataRangeSetting.DataRange.NValue == 1 &&
                            (setting.DataRangeSetting.DataRange.Term == ETerm.Day ||
                             setting.DataRangeSetting.DataRange.Term == ETerm.Hour ||
                             setting.DataRangeSetting.DataRange.Term == ETerm.Minitus)
                            || (setting.DataRangeSetting.DataRange.Term == ETerm.Seconds &&
                            setting.DataRangeSetting.DataRange.NValue == 10))
                        {
                            setting.DataRangeSetting.DataRange.EnableNValue = goods.GoodsSetting.DataRangeSetting.DataRange.EnableNValue;
                        }

                        // The incoming setting takes the place of the goods' own setting, but the
                        // display mode is forced back to the one the user had.
                        goods.GoodsSetting = setting;
                        goods.GoodsSetting.Display = nOldDisplayMode;
                        lsUpdatedTradeGoodsModel.Add(goods);
                        if (goods.GoodsSetting.Display == EDataSourceDisplayMode.On)
                        {
                            viewInfo.UserCount++;
                        }
                    }
                    else
                    {// 移除图层
                        // The dictionary and the formulas are cleaned by LayerIndex; the goods is
                        // also dropped from the list, because only kept goods are copied back.
                        viewInfo.DelLayerList.Add(goods.LayerIndex);
                        m_htTradeGoods.Remove(goods.LayerIndex);
                        HandleRemoveTacticGoods(goods.LayerIndex);
                    }
                }
                m_TradeGoodsList.Clear();
                m_TradeGoodsList.AddRange(lsUpdatedTradeGoodsModel);
                ResetSeq();

                // 添加新的图层
                int nIndex = -1;
                // Layers still registered are the kept user goods; each other input layer, user or
                // formula, gets the next nIndex.
                foreach (LayerGoodsSettingModel layerGoods in listLayerGoods)
                {
                    if (!m_htTradeGoods.ContainsKey(layerGoods.LayerId))
                    {
                        nIndex++;
                        // Shown when no kept user layer is visible and no formula layer was saved
                        // as visible, or when the index is past the saved count, or when it was
                        // saved visible. With count 3 and saved [0, 2], indices 0..3 give On, Off,
                        // On, On.
                        layerGoods.GoodsSetting.Display = viewInfo.UserCount < 1 && m_lsDisplayFormularLayerIndex.Count < 1 || nIndex >= m_nOldFormularLayerCount || m_lsDisplayFormularLayerIndex.Contains(nIndex) ? EDataSourceDisplayMode.On : EDataSourceDisplayMode.Off;
                        TradeGoodsModel goods = new TradeGoodsModel(layerGoods.GoodsSetting);
                        // ID and LayerIndex are both set to LayerId, so the dictionary key and the
                        // layer index agree for new goods.
                        goods.ID = layerGoods.LayerId;
                        goods.LayerIndex = layerGoods.LayerId;
                        viewInfo.AddLayerList.Add(goods);
                        m_TradeGoodsList.Add(goods);
                        m_htTradeGoods[layerGoods.LayerId] = goods;
                        HandleAddTacticGoods(goods);
                    }
                }
                ResetSeq();
            }
            return viewInfo;
        }

        /// <summary>
        /// Pairs input layers with held goods by position, without objLock, and stops at the
        /// shorter list; each goods takes the new setting but keeps its own line setting and
        /// display mode.
        /// </summary>
        public void UpdateTradeGoods(List<LayerGoodsSettingModel> listLayerGoods)
        {
            int nCount = m_TradeGoodsList.Count;
            int nIndex = 0;
            foreach (LayerGoodsSettingModel layerGoods in listLayerGoods)
            {
                if (nIndex >= nCount)
                {
                    return;
                }
                TradeGoodsModel goods = m_TradeGoodsList[nIndex];
                EDataSourceDisplayMode eOldDisplayMode = goods.GoodsSetting.Display;
                GoodsSettingModel setting = layerGoods.GoodsSetting;
                setting.GoodsLineSetting.CopyFrom(goods.GoodsSetting.GoodsLineSetting);
                goods.GoodsSetting = setting;
                goods.GoodsSetting.Display = eOldDisplayMode;
                nIndex++;
            }
        }

        /// <summary>
        /// Seq follows the list position, so callers run this after any insert, remove or reorder
        /// of the list.
        /// </summary>
        void ResetSeq()
        {
            for (int n = 0; n < m_TradeGoodsList.Count; n++)
            {
                m_TradeGoodsList[n].Seq = n;
            }
        }

        /// <summary>
        /// Callers hold objLock. The display flag is taken from the first saved setting whose RefID
        /// matches the goods; with none, the line is shown.
        /// </summary>
        void HandleAddTacticGoods(TradeGoodsModel tradeGoods)
        {// 该方法没有检测锁
            foreach (KeyValuePair<string, TradeFormularModel> pair in m_htTradeFormular)
            {// 所有方案添加层
                // 是否上次显示
                bool bIsShow = true;
                if (pair.Value.TacticSetting.LayerDisplaySettings.Count > 0)
                {
                    Dictionary<string, bool> ht = new Dictionary<string, bool>(pair.Value.TacticSetting.LayerDisplaySettings.Count);
                    foreach (CTacticLayerDisplaySetting setting in pair.Value.TacticSetting.LayerDisplaySettings)
                    {
                        // When several saved settings share a RefID, the first is used.
                        if (!ht.ContainsKey(setting.RefID))
                            ht.Add(setting.RefID, setting.IsShow);
                    }
                    if (ht.ContainsKey(tradeGoods.RefID))
                    {
                        bIsShow = ht[tradeGoods.RefID];
                    }
                }
                pair.Value.TacticSetting.GoodsCollection.Add(new CTacticGoods()
                {
                    Code = tradeGoods.Code,
                    ID = tradeGoods.ID,
                    IsShow = bIsShow,
                    Name = tradeGoods.Abbr,
                    TermDesc = tradeGoods.TermDesc
                }
                );
            }
        }

        /// <summary>
        /// Callers hold objLock; the ID is removed from every formula's line collection.
        /// </summary>
        void HandleRemoveTacticGoods(int goodsid)
        {// 该方法没有检测锁
            foreach (KeyValuePair<string, TradeFormularModel> pair in m_htTradeFormular)
            {// 所有方案移除层
                pair.Value.TacticSetting.GoodsCollection.Remove(goodsid);
            }
        }

        #endregion

        #region Trade Formular Trade Setting

        [XmlIgnore]
        public CTacticTradeSetting TacticTradeSetting
        {
            get
            {
                return StrategyTradeSetting.TradeSetting;
            }
        }

        public CTradeUnitStrategyTradeSetting StrategyTradeSetting { get; set; }
        public CProgramTradeSetting ProgramTradeSetting { get; set; }
        /// <summary>
        /// Copies the values into the strategy's trade setting and then updates the program
        /// settings from the same source, both under objLock.
        /// </summary>
        public void SetTacticTradeSetting(CTacticTradeSetting tactictradesetting)
        {// 设置方案交易参数
            lock (objLock)
            {
                TacticTradeSetting.CopyFrom(tactictradesetting, null);
                // 同步程序设置
                ProgramTradeSetting.Update(tactictradesetting);
            }
        }

        #endregion

        #region Key-TradeGoods

        public TradeGoodsModel ReadTradeGoods(int layerid)
        {// 读取合约
            lock (objLock)
            {
                // Zero is not used as a key: it returns the dictionary's first value, or null when
                // there are no goods.
                if (layerid == 0)
                {// 返回第一个合约
                    return m_htTradeGoods.Values.FirstOrDefault();
                }
                TradeGoodsModel trade;
                if (m_htTradeGoods.TryGetValue(layerid, out trade))
                {
                    return trade;
                }
            }
            return null;
        }

        public int ReadMainGoodsLayerID()
        {
            lock (objLock)
            {
                // The main goods is the first in display order; -1 when the list is empty.
                var mainGoods = m_TradeGoodsList.FirstOrDefault();
                return mainGoods == null ? -1 : mainGoods.LayerIndex;
            }
        }

        public List<TradeGoodsModel> ReadAllTradeGoods()
        {// 读取所有
            lock (objLock)
            {
                // Returns a copy, so callers can enumerate it while others change the model.
                return m_TradeGoodsList.ToList();
            }
        }

        public string ReadCodeAndTermDesc()
        {// 读取所有合约代码与周期
            StringBuilder sb = new StringBuilder();
            lock (objLock)
            {
                foreach (TradeGoodsModel goods in m_TradeGoodsList)
                {
                    // Produces "(code, term),(code, term)"; the trailing comma is removed, and an
                    // empty string is returned when there are no goods.
                    sb.Append("(" + goods.Code + ", " + goods.GoodsSetting.DataRangeSetting.DataRange.TermDescEx + "),");
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
            }
            return sb.ToString();
        }

        void OrderBySeq()
        {
            // Rebuilds the list sorted by Seq; LINQ OrderBy keeps the existing order for equal Seq
            // values.
            m_TradeGoodsList = m_TradeGoodsList.OrderBy(c => c.Seq).ToList();
        }

        /// <summary>
        /// The listed layers get Seq 0, 1, ... in list order, and goods not displayed get the
        /// numbers after them. Example: list [5, 3] plus hidden goods 7 gives 5:0, 3:1, 7:2.
        /// Displayed goods left out of the list keep their old Seq, and the list itself is not
        /// reordered.
        /// </summary>
        public void UpdateSeq(List<int> layerindexlist)
        {
            lock (objLock)
            {// 在锁中转化
                for (int n = 0; n < layerindexlist.Count; n++)
                {
                    int nLayerIndex = layerindexlist[n];
                    TradeGoodsModel goods = ReadTradeGoods(nLayerIndex);
                    if (goods != null)
                    {
                        goods.Seq = n;
                    }
                }
                int n1 = layerindexlist.Count;
                foreach (TradeGoodsModel goods in m_TradeGoodsList)
                {
                    if (goods.GoodsSetting.Display == EDataSourceDisplayMode.On)
                    {
                        continue;
                    }
                    // n1 starts after the listed count, so hidden goods never share a number with
                    // a listed layer.
                    goods.Seq = n1++;
                }
                return;
            }
        }

        #endregion

        #region TradeFormular

        /// <summary>
        /// 是否移出所有合约
        /// </summary>
        public bool DeleteAll { get; set; }

        public int TradeGoodsCount
        {
            get
            {
                // Counts dictionary entries, one per registered goods ID.
                return m_htTradeGoods.Count;
            }
        }

        public int DisplayGoodsCount
        {
            get
            {
                lock (objLock)
                {
                    return m_htTradeGoods.Values.Where(c => c.GoodsSetting.IsDisplay).Count();
                }
            }
        }

        public void DeleteTradeGoods(int layerid)
        {// 删除合约
            // An unknown layer ID does nothing; layer ID 0 resolves to the first goods held.
            TradeGoodsModel goods = ReadTradeGoods(layerid);
            if (goods == null)
            {
                return;
            }
            lock (objLock)
            {
                m_TradeGoodsList.Remove(goods);
                ResetSeq();
                m_htTradeGoods.Remove(layerid);
                HandleRemoveTacticGoods(layerid);
            }
        }

        #endregion

        #region TradeFormular

        /// <summary>
        /// A formula whose Code is already registered is ignored. Otherwise it gets a visible line
        /// for each goods it lacks, checked by goods ID.
        /// </summary>
        public void AddTradeFormular(TradeFormularModel tradeformular)
        {// 添加方案
            lock (objLock)
            {
                if (m_htTradeFormular.ContainsKey(tradeformular.Code))
                {
                    return;
                }	// 检查是否存在策略
                m_htTradeFormular.Add(tradeformular.Code, tradeformular);
                tradeFormularList.Add(tradeformular);
                foreach (TradeGoodsModel goods in m_TradeGoodsList)
                {// 添加线
                    if (tradeformular.TacticSetting.GoodsCollection.Contains(goods.ID))
                    {
                        continue;
                    }
                    tradeformular.TacticSetting.GoodsCollection.Add(new CTacticGoods()
                    {
                        Code = goods.Code,
                        ID = goods.ID,
                        IsShow = true,
                        Name = goods.Abbr,
                        TermDesc = goods.TermDesc
                    });
                }
            }
        }

        /// <summary>
        /// 恢复到指标参数的图层设置
        /// </summary>
        /// <param name="tacticSetting"></param>
        public void RestorLayerFormularDisplaySetting(CTacticSetting tacticSetting)
        {
            lock (objLock)
            {
                // Maps each RefID to the first goods that carries it; later goods with the same
                // RefID cannot be matched.
                var ht = new Dictionary<string, TradeGoodsModel>();
                foreach (TradeGoodsModel goods in m_TradeGoodsList)
                {
                    if (!ht.ContainsKey(goods.RefID))
                        ht.Add(goods.RefID, goods);
                }
                // Adds only the lines that are missing, with the saved IsShow; lines already
                // present keep their flags.
                foreach (CTacticLayerDisplaySetting setting in tacticSetting.LayerDisplaySettings)
                {
                    if (ht.ContainsKey(setting.RefID))
                    {
                        var goods = ht[setting.RefID];
                        if (!tacticSetting.GoodsCollection.Contains(goods.ID))
                        {// 添加线
                            tacticSetting.GoodsCollection.Add(new CTacticGoods()
                                {
                                    Code = goods.Code,
                                    ID = goods.ID,
                                    IsShow = setting.IsShow,
                                    Name = goods.Abbr,
                                    TermDesc = goods.TermDesc
                                });
                        }
                    }
                }
            }
        }

        public bool IsHaveFormular()
        {
            lock (objLock)
            {
                return tradeFormularList.Count > 0;
            }
        }

        public List<TradeFormularModel> ReadAllFormular()
        {
            lock (objLock)
            {
                // Returns a copy of the list; the formula objects inside are shared with the
                // model.
                return tradeFormularList.ToList();
            }
        }

        public StrategyKeyCollection ReadFormularKeyCollection()
        {
            StrategyKeyCollection coll = new StrategyKeyCollection();
            lock (objLock)
            {
                foreach (TradeFormularModel formularmodel in tradeFormularList)
                {
                    // Collects one native strategy key per formula, in list order.
                    coll.Add(formularmodel.TacticSetting.Master.NativeStrategyKey);
                }
            }
            return coll;
        }

        public TradeFormularModel ReadTradeFormular(string code)
        {// 读取方案
            lock (objLock)
            {
                if (m_htTradeFormular.ContainsKey(code))
                {
                    return m_htTradeFormular[code];
                }
            }
            return null;
        }

        public List<CTacticSetting> ReadAvailabTradingFormular()
        {
            List<CTacticSetting> lsFormulars = new List<CTacticSetting>();
            lock (objLock)
            {
                foreach (TradeFormularModel formular in tradeFormularList)
                {
                    // Only formulas whose master allows optimization are returned, as their live
                    // TacticSetting objects.
                    if (!formular.TacticSetting.Master.CanOptimize)
                    {
                        continue;
                    }
                    lsFormulars.Add(formular.TacticSetting);
                }
            }
            return lsFormulars;
        }

        public bool CheckTradeFormular(string code)
        {// 检查方案代码
            lock (objLock)
            {
                return m_htTradeFormular.ContainsKey(code);
            }
        }

        public void DeleteTradeFormular(string code)
        {// 删除方案
            lock (objLock)
            {
                if (!m_htTradeFormular.ContainsKey(code))
                {
                    return;
                }
                // The formula is removed from both collections; its lines stay in its own
                // GoodsCollection.
                TradeFormularModel formultar = m_htTradeFormular[code];
                m_htTradeFormular.Remove(code);
                tradeFormularList.Remove(formultar);
            }
        }

        public void ClearTradeFormulars()
        {
            lock (objLock)
            {
                m_htTradeFormular.Clear();
                tradeFormularList.Clear();
            }
        }

        #endregion

        #region 更改合约

        /// <summary>
        /// 设置图层的合约参数
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="goods"></param>
        public void ChangeInstrument(int layerid, DataRangeSetting goods)
        {// 设置合约#3
            // The goods receives a copy of the range setting, and then every formula's line for
            // this layer takes the goods' new code, name and term text.
            TradeGoodsModel targets = ReadTradeGoods(layerid);
            if (targets != null)
            {// 在创建时，和线管理服务中自动更新方案中的参数，如果方案中不存在合约，则需要停止订阅数据
                // 更改合约
                targets.ChageDataRangeSetting(new DataRangeSetting(goods));
                // The formulas are read into a list first; this loop does not take objLock.
                List<TradeFormularModel> lsformulars = m_htTradeFormular.Values.ToList();
                foreach (TradeFormularModel formular in lsformulars)
                {// 遍历所有方案，更改方案中的合约参数
                    formular.TacticSetting.GoodsCollection.ChangeGoodsDesc(layerid, targets.Code, targets.Abbr, targets.TermDesc);
                }
            }
        }

        /// <summary>
        /// 更改合约的KChart数据屏蔽点设置
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="kchartGoodsDataSetting"></param>
        public void ChangeKChartGoodsDataSetting(int layerid, KChartGoodsDataSetting kchartGoodsDataSetting)
        {
            TradeGoodsModel targets = ReadTradeGoods(layerid);
            if (targets != null)
            {
                // Each of these setters stores a copy of the passed setting on the goods, and does
                // nothing when the layer is unknown.
                targets.GoodsSetting.KChartGoodsDataSetting = new KChartGoodsDataSetting(kchartGoodsDataSetting);
            }
        }

        public void ChangeInstrumentTradeSetting(int layerid, GoodsTradeSetting tradeSetting)
        {// 设置合约交易设置
            TradeGoodsModel targets = ReadTradeGoods(layerid);
            if (targets != null)
            {
                targets.GoodsSetting.TradeSetting = new GoodsTradeSetting(tradeSetting);
            }
        }
        public void ChangeInstrumentDelegateSetting(int layerid, GoodsDelegateSetting delegateSetting)
        {// 设置合约委托设置
            TradeGoodsModel targets = ReadTradeGoods(layerid);
            if (targets != null)
            {
                targets.GoodsSetting.DelegateSetting = new GoodsDelegateSetting(delegateSetting);
            }
        }
        public void ChangeInstrumentGoodsLineSetting(int layerid, GoodsLineSetting goodsLineSetting)
        {
            TradeGoodsModel targets = ReadTradeGoods(layerid);
            if (targets != null)
            {
                targets.GoodsSetting.GoodsLineSetting = new GoodsLineSetting(goodsLineSetting);
            }
        }

        #endregion

        #region 方案参数

        public void SetStrategyParams(CTacticSetting tacticsetting)
        {// 设置方案参数
            lock (objLock)
            {
                // The formula is found by the master's Code and gets a copy of the setting; an
                // unknown code is ignored.
                if (!m_htTradeFormular.ContainsKey(tacticsetting.Master.Code))
                {// 不存在交易单元
                    return;
                }
                m_htTradeFormular[tacticsetting.Master.Code].TacticSetting = new CTacticSetting(tacticsetting);
            }
        }

        public bool MayShow(string strategycode, long layerIndex)
        {
            lock (objLock)
            {
                if (!m_htTradeFormular.ContainsKey(strategycode))
                {
                    return false;
                }
                // False when the strategy code is unknown; otherwise the formula's line collection
                // decides for that layer.
                return m_htTradeFormular[strategycode].TacticSetting.GoodsCollection.IsShow(layerIndex);
            }
        }

        public void CacheTacticGoodsDisplaySettting()
        {
            lock (objLock)
            {
                // Replaces any earlier snapshot with the current IsShow flags, one list per
                // formula in line order.
                m_htCacheTacticGoodsDisplaySetting.Clear();
                foreach (KeyValuePair<string, TradeFormularModel> pair in m_htTradeFormular)
                {// 所有方案遍历
                    List<bool> lsDisplaySetting = new List<bool>();
                    m_htCacheTacticGoodsDisplaySetting.Add(pair.Key, lsDisplaySetting);
                    foreach (CTacticGoods goods in pair.Value.TacticSetting.GoodsCollection.ReadGoodsList())
                    {
                        lsDisplaySetting.Add(goods.IsShow);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the cached flags by position. A formula with no snapshot is skipped, and extra
        /// lines keep their flags; for example, cached [true, false] against three lines sets only
        /// the first two.
        /// </summary>
        public void RestoreTacticGoodsDisplaySetting()
        {
            lock (objLock)
            {
                foreach (KeyValuePair<string, TradeFormularModel> pair in m_htTradeFormular)
                {// 所有方案遍历
                    if (!m_htCacheTacticGoodsDisplaySetting.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    List<bool> lsDisplaySetting = m_htCacheTacticGoodsDisplaySetting[pair.Key];
                    int n = 0;
                    int n1 = lsDisplaySetting.Count;
                    foreach (CTacticGoods goods in pair.Value.TacticSetting.GoodsCollection.ReadGoodsList())
                    {
                        if (n >= n1)
                        {// 计数过大
                            break;
                        }
                        goods.IsShow = lsDisplaySetting[n++];
                    }
                }// end foreach
                // The cache is emptied afterwards, so each snapshot can be restored only once.
                m_htCacheTacticGoodsDisplaySetting.Clear();
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Builds a standalone trade unit from copies of the settings, goods and formulas; with
        /// onlyUserLayer set, formula-sourced goods are left out.
        /// </summary>
        public TradeUnitModel ConvertToTradeUnit(bool onlyUserLayer = false)
        {
            TradeUnitModel tu = new TradeUnitModel();
            // The copied strategy setting is pointed at the new unit instead of this model.
            tu.StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(StrategyTradeSetting) { TradeUnit = tu };
            tu.ProgramTradeSetting.CopyFrom(ProgramTradeSetting);
            foreach (TradeGoodsModel g in ReadAllTradeGoods())
            {
                if (!onlyUserLayer || g.Source != eTradeGoodsSource.Formular)
                {
                    tu.Goods.Add(new TradeGoodsModel(g));
                }
            }
            foreach (TradeFormularModel f in ReadAllFormular())
            {
                tu.Formulars.Add(new TradeFormularModel(f));
            }

            return tu;
        }

        #endregion

        /// <summary>
        /// Result of RecreateTradeGoods: the number of kept visible user layers, the indices of
        /// removed layers, the kept layers whose instrument or term changed, and the goods created
        /// for new layers.
        /// </summary>
        public class ViewRecreateInfo
        {
            public int UserCount { get; set; }
            public List<int> DelLayerList { get; set; } = new List<int>();
            public List<TradeGoodsModel> UserChangeLayerList { get; set; } = new List<TradeGoodsModel>();
            public List<TradeGoodsModel> AddLayerList { get; set; } = new List<TradeGoodsModel>();
        }
    }
}
