/*
 * Keeps a trade unit's data model and its display tree in step. DataObject holds the goods list
 * and the formula list. Main is the tree node: its own goods fields show one goods, normally the
 * first entry of DataObject.Goods, and every other goods sits in it as a sub node. Editing methods
 * change both sides together and then refresh Main's goods count. When Main's goods leaves, it is
 * either reset to the empty state (GoodsID -1) or the first sub node is promoted into it. Update
 * methods take status, account binding, position, quote and time data and write it onto Main or
 * onto the matching sub node, found by goods ID (codeSeq).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using BriviVik.Common;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Interfaces.Sys;
using CyvaNix.Log;
using CyvaNix.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Services.Authen;
using ZenleTec.Modules.Interfaces.Trade;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// Pairs one TradeUnitModel (DataObject) with the TradeTreeUnitModel built from it (Main).
    /// Main.GoodsID == -1 is the marker for "no goods shown on the top node", and several update
    /// methods return early on it.
    /// </summary>
    public class TradeUnitMapping
    {
        /// <summary>
        /// 主策略组
        /// </summary>
        public TradeTreeUnitModel Main { get; private set; }

        /// <summary>
        /// 数据对象
        /// </summary>
        public TradeUnitModel DataObject { get; private set; }

        /// <summary>
        /// Builds the tree node from the unit's ID, group, name and remark only; goods and formulas
        /// are added later through AppendTradeGoods and AppendTradeFormular.
        /// </summary>
        public TradeUnitMapping(TradeUnitModel tradeunit)
        {
            DataObject = tradeunit;

            TradeTreeUnitModel tradeTreeUnitModel = new TradeTreeUnitModel(tradeunit);
            // -1 marks the top node as holding no goods; ClearMainGoodsInfo resets to the same
            // value and AdjustTradeGoods tests for GoodsID < 0.
            tradeTreeUnitModel.GoodsID = -1;//从模型数据来的
            tradeTreeUnitModel.ID = tradeunit.ID;
            tradeTreeUnitModel.Expand = false;
            tradeTreeUnitModel.GroupName = tradeunit.GroupName;
            tradeTreeUnitModel.UnitName = tradeunit.UnitName;
            tradeTreeUnitModel.Remark = tradeunit.Remark;

            // Starting empty matters because AppendTradeFormular adds the ", " separator only when
            // Formular is non-empty.
            tradeTreeUnitModel.Formular = string.Empty;

            Main = tradeTreeUnitModel;
        }

        /// <summary>
        /// Goods are cleared first and formulas second; the formula step also clears the strategy
        /// data on Main.
        /// </summary>
        public void Clear()
        {
            ClearTradeGoods();
            ClearTradeFormular();
        }

        /// <summary>
        /// 追加策略单元所属Symbol
        /// </summary>
        public TradeGoodsModel AppendTradeGoods(int goodsid, GoodsSettingModel goodssettingmodel)
        {
            // Wraps the setting in a new goods model with the caller's ID, places it in
            // DataObject.Goods and in the tree, and returns it. User-chosen goods go before the
            // first formula goods; any other source is appended at the end.
            TradeGoodsModel newModel = new TradeGoodsModel(goodssettingmodel)
            { ID = goodsid };

            int index = -1;//只有当 策略 没有code时候  会成立 现在 策略 Code是 主策略 不存在 DataObject.Goods 中
            // Only user goods look for a formula goods. If none is found, or the goods is not a
            // user goods, index stays -1 and the goods is appended to the end.
            if (newModel.Source == eTradeGoodsSource.User)
            {
                index = DataObject.Goods.FindIndex(
                    delegate(TradeGoodsModel c)
                    {
                        return c.Source == eTradeGoodsSource.Formular;
                    });//用户选择的品种插入到公式品种之前
            }

            //如果 数据模型的 goods数据 为0 或者 已经插入到 goods list index == 0;
            if (DataObject.Goods.Count == 0 || (index == 0))
            {
                //插入 品种 到子树中
                if (index == 0)
                {
                    // index == 0 means a formula goods is currently first in the list. It is
                    // pushed down as the first sub node, because the new user goods takes over the
                    // top node and will sit at list position 0.
                    Main.AddSubGoods(new TradeTreeGoodsModel(DataObject, DataObject.Goods[0]), 0);
                }

                //更改主树 主树 隐藏 
                Main.GoodsID = newModel.ID;
                // The top node takes the new goods' display fields when the list was empty or when
                // the new goods becomes the new first entry.
                Main.GoodsCode = newModel.Code;
                Main.CodeId = newModel.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.nCodeID;
                Main.GoodsAbbr = newModel.Abbr;
                Main.GoodsCodeType = newModel.CodeType;
                Main.DigitFormat = newModel.DigitFormat;
                Main.GoodsMultiple = newModel.GoodsMultiple;
                Main.TermDesc = newModel.TermDesc;
                Main.RangeDesc = newModel.RangeDesc;
                Main.EnableAlgoDesc = newModel.EnableAlgoDesc;

                Main.Source = goodssettingmodel.Source;

                // Range display values are taken from the new goods' data range setting; no other
                // goods is touched here.
                Main.SetRangeShowValues(newModel.GoodsSetting.DataRangeSetting.GetShowValue(false), false);
            }
            else
            {
                //插入 程式化分类的数据 到子树中
                Main.AddSubGoods(new TradeTreeGoodsModel(DataObject, newModel), index - 1);
            }

            // Sub node positions run one behind list positions, because list entry 0 is shown on
            // Main itself. Example: Goods [U1, F1, F2] plus user goods U2 gives index 1, so the
            // sub node goes in at 0 and the list becomes [U1, U2, F1, F2]. An index of -1 or one
            // past the end appends instead.
            if (index < 0 || index >= DataObject.Goods.Count)
            {
                DataObject.Goods.Add(newModel);
            }
            else
            {
                DataObject.Goods.Insert(index, newModel);
            }

            // Called after both the tree and the list have changed, so the count reflects the
            // final state.
            Main.RefreshGoodsCount();
            return newModel;

        }

        /// <summary>
        /// 调整策略数据的 品种， 如果 品种 treemodel 为空，把 goods 中的第一个数据，移动到外层
        /// </summary>
        public void AdjustTradeGoods()
        {
            // Promotes the first sub node into the top node when the top node is empty but sub
            // nodes remain. This can be needed after ClearUserGoods or ClearFormulaGoods, which
            // reset Main without promoting anything.
            if (Main != null && Main.GoodsID < 0 && Main.Goods.Count > 0)
            {
                TradeTreeGoodsModel subtreenode = Main.Goods[0];
                Main.RemoveSubGoods(subtreenode.GoodsID);
                MainCopyFrom(subtreenode);
            }

            List<TradeTreeGoodsModel> template = Main.Goods.ToList();
        }

        /// <summary>
        /// 提出策略单元所带的Symbol
        /// </summary>
        public void RemoveTradeGoods(int goodsid)
        {
            // When the removed goods is the one shown on Main, Main is reset and then refilled
            // from the first sub node, if there is one. Otherwise only the matching sub node is
            // removed.
            if (Main.GoodsID == goodsid)
            {
                ClearMainGoodsInfo();

                if (Main.Goods.Count != 0)
                {
                    // The sub node is taken out of the tree before its values are copied up, so
                    // the same goods does not appear both on Main and as a child.
                    TradeTreeGoodsModel subtreenode = Main.Goods[0];
                    Main.RemoveSubGoods(subtreenode.GoodsID);
                    MainCopyFrom(subtreenode);
                }
            }
            else
            {
                Main.RemoveSubGoods(goodsid);
            }

            // The data list is searched separately by ID. An ID that is not in the list leaves it
            // unchanged and only the tree side is affected.
            int idx = DataObject.Goods.FindIndex(
                delegate(TradeGoodsModel c)
                {
                    return c.ID == goodsid;
                });

            if (idx != -1)
            {
                DataObject.Goods.RemoveAt(idx);
            }

            Main.RefreshGoodsCount();
        }

        /// <summary>
        /// Copies display, quote, position, time and source values from a sub node onto Main. It
        /// does not copy range show values or GoodsPostionStatus.
        /// </summary>
        private void MainCopyFrom(TradeTreeGoodsModel _TreeGoodsModel)
        {
            Main.GoodsID = _TreeGoodsModel.GoodsID;
            Main.GoodsCode = _TreeGoodsModel.GoodsCode;
            Main.CodeId = _TreeGoodsModel.CodeId;
            Main.GoodsAbbr = _TreeGoodsModel.GoodsAbbr;
            Main.GoodsCodeType = _TreeGoodsModel.GoodsCodeType;
            Main.DigitFormat = _TreeGoodsModel.DigitFormat;
            Main.GoodsMultiple = _TreeGoodsModel.GoodsMultiple;
            Main.TermDesc = _TreeGoodsModel.TermDesc;
            Main.RangeDesc = _TreeGoodsModel.RangeDesc;
            Main.EnableAlgoDesc = _TreeGoodsModel.EnableAlgoDesc;
            Main.BarCount = _TreeGoodsModel.BarCount;
            Main.Progress = _TreeGoodsModel.Progress;
            Main.PositionLong = _TreeGoodsModel.PositionLong;
            Main.PositionShort = _TreeGoodsModel.PositionShort;
            Main.ChangeCPercent = _TreeGoodsModel.ChangeCPercent;
            Main.BeginTime = _TreeGoodsModel.BeginTime;
            Main.EndTime = _TreeGoodsModel.EndTime;
            Main.UpdateTime = _TreeGoodsModel.UpdateTime;
            Main.DBaseAccountTotalLong = _TreeGoodsModel.DBaseAccountTotalLong;
            Main.DBaseAccountTotalShort = _TreeGoodsModel.DBaseAccountTotalShort;
            Main.BaseAccountRatio = _TreeGoodsModel.BaseAccountRatio;
            Main.LastPrice = _TreeGoodsModel.LastPrice;
            Main.Source = _TreeGoodsModel.Source;
        }

        /// <summary>
        /// 取出策略单元所带的Symbol
        /// </summary>
        public List<int> ReadAllTradeGoods()
        {
            // Returns goods IDs in list order; the first ID is the one shown on Main when the tree
            // follows AppendTradeGoods.
            List<int> dataList = new List<int>();
            foreach (TradeGoodsModel model in DataObject.Goods)
            {
                dataList.Add(model.ID);
            }
            return dataList;
        }

        public void ClearUserGoods()
        {
            // ToList takes a snapshot, so items can be removed from DataObject.Goods while looping
            // without invalidating the enumerator.
            foreach (TradeGoodsModel model in DataObject.Goods.Where(c => c.Source == eTradeGoodsSource.User).ToList())
            {
                DataObject.Goods.Remove(model);
                Main.RemoveSubGoods(model.ID);
            }
            Main.RefreshGoodsCount();
            // When the top node held a user goods, it is only reset here; no sub node is promoted
            // into it.
            if (Main.Source == eTradeGoodsSource.User)
            {
                    ClearMainGoodsInfo();
            }
        }

        public void ClearFormulaGoods()
        {
            // Same flow as ClearUserGoods, but for formula goods. RecreateTradeGoods calls this
            // first, so formula goods are always rebuilt from the incoming list.
            foreach (TradeGoodsModel model in DataObject.Goods.Where(c => c.Source == eTradeGoodsSource.Formular).ToList())
            {
                DataObject.Goods.Remove(model);
                Main.RemoveSubGoods(model.ID);
            }
            Main.RefreshGoodsCount();
            // ClearMainGoodsInfo sets Source to User. After this reset, a later ClearUserGoods
            // will also match the empty top node.
            if (Main.Source == eTradeGoodsSource.Formular)
            {
                ClearMainGoodsInfo();
            }
        }

        public void ClearTradeGoods()
        {
            // Empties the list and every sub node, then resets Main, leaving GoodsID at -1.
            DataObject.Goods.Clear();
            Main.ClearSubGoods();
            Main.RefreshGoodsCount();
            ClearMainGoodsInfo();
        }

        public void ClearBarCount()
        {
            Main.ClearBarCount();
        }

        public void RecreateTradeGoods(List<LayerGoodsSettingModel> listGoods)
        {
            // Rebuilds the goods from a layer list. Formula goods are dropped and appended again;
            // user goods whose LayerId is no longer listed are removed; user goods still listed
            // get their settings replaced by position. Each incoming model is released to
            // ObjectManager after use.
            Logger.Info(string.Format("TradeUnitMapping.RecreateTradeGoods;{0}:{1}({2}) Start",
                DataObject.ID, DataObject.ShowName, listGoods.Count));

            // The data list holds no formula goods after this call, so the scan below sees only
            // non-formula IDs.
            ClearFormulaGoods();//主策略持有，公式类型的合约全部都清空，重新处理

            // Dictionary used as a set of current non-formula IDs. A duplicate ID in
            // DataObject.Goods would make Add throw.
            Dictionary<int, bool> listOldGoodsID = new Dictionary<int, bool>();
            foreach (TradeGoodsModel model in DataObject.Goods)
            {
                if (model.Source == eTradeGoodsSource.Formular)
                    continue;

                listOldGoodsID.Add(model.ID, true);
            }
            // Any ID that still appears as a non-formula layer in the new list is kept; what
            // remains in the set afterwards is stale.
            foreach (LayerGoodsSettingModel model in listGoods)
            {
                if (model.GoodsSetting.Source == eTradeGoodsSource.Formular)
                    continue;

                if (listOldGoodsID.ContainsKey(model.LayerId))
                {
                    listOldGoodsID.Remove(model.LayerId);
                }
            }

            // Removal goes through RemoveTradeGoods, so a stale goods shown on Main causes a sub
            // node to be promoted.
            foreach (var pair in listOldGoodsID)
            {
                RemoveTradeGoods(pair.Key);
            }

            int index = -1;
            foreach (LayerGoodsSettingModel model in listGoods)
            {
                // index counts every incoming entry, formula entries included, and is used as a
                // position in DataObject.Goods. Example: [User id 5, Formular id 9] updates list
                // entry 0, then appends goods 9.
                index++;

                if (model.GoodsSetting.Source == eTradeGoodsSource.User)//如果策略自己选择了 品种的类型，再次加载的创建数据时候，需要安装内容设定
                {
                    // Matching is by list position, not by ID, so this relies on the user entries
                    // coming first and in the same order as DataObject.Goods. An index past the
                    // end makes UpdateGoodsSetting return false and nothing changes.
                    UpdateGoodsSetting(index, model.GoodsSetting);
                }
                else
                    AppendTradeGoods(model.LayerId, model.GoodsSetting);

                // Released after both branches. The GoodsSetting it holds has already been handed
                // to a goods model, either through UpdateGoodsSetting or through AppendTradeGoods.
                ObjectManager.Instance.ReleaseLayerGoodsSettingModel(model);
            }

            Logger.Info(string.Format("TradeUnitMapping.RecreateTradeGoods;{0}:{1}({2}), GoodsCount:{3} End",
                DataObject.ID, DataObject.ShowName, listGoods.Count, DataObject.Goods.Count));
        }

        public void UpdateTradeGoods(List<LayerGoodsSettingModel> listGoods)
        {
            Logger.Info(string.Format("TradeUnitMapping.UpdateTradeGoods;{0}:{1}({2}) Start",
                DataObject.ID, DataObject.ShowName, listGoods.Count));
            // Replaces each goods setting by list position only. Nothing is added or removed, and
            // entries beyond the current goods count are ignored by UpdateGoodsSetting.
            int index = -1;
            foreach (LayerGoodsSettingModel model in listGoods)
            {
                index++;
                UpdateGoodsSetting(index, model.GoodsSetting);
            }

            Logger.Info(string.Format("TradeUnitMapping.UpdateTradeGoods;{0}:{1}({2}), GoodsCount:{3} End",
                DataObject.ID, DataObject.ShowName, listGoods.Count, DataObject.Goods.Count));
        }
        public void ClearMainGoodsInfo()
        {
            // Resets the top node to its empty state. GoodsID -1 is the marker other methods test;
            // DigitFormat falls back to "f2" and GoodsMultiple to 1.
            Main.GoodsID = -1;
            Main.GoodsCode = string.Empty;
            Main.CodeId = 0;
            Main.GoodsAbbr = string.Empty;
            Main.GoodsCodeType = string.Empty;
            Main.DigitFormat = "f2";
            Main.GoodsMultiple = 1;
            Main.TermDesc = string.Empty;
            Main.RangeDesc = string.Empty;
            Main.EnableAlgoDesc = string.Empty;

            Main.BeginTime = 0;
            Main.EndTime = 0;
            Main.UpdateTime = 0;

            Main.BarCount = 0;
            Main.Progress = string.Empty;
            Main.PositionLong = 0;
            Main.PositionShort = 0;
            Main.ChangeCPercent = 0;
            Main.DBaseAccountTotalLong = 0;
            Main.DBaseAccountTotalShort = 0;
            Main.BaseAccountRatio = 0;
            Main.LastPrice = 0;
            // Source goes back to User even when the cleared goods was a formula goods.
            Main.Source = eTradeGoodsSource.User;
        }

        public GoodsSettingModel ReadGoodsSetting(int goodsid)
        {
            // Returns the stored setting object itself, or null when no goods has this ID.
            int index = DataObject.Goods.FindIndex(
                delegate (TradeGoodsModel c)
                {
                    return c.ID == goodsid;
                });

            if (index != -1)
            {
                return DataObject.Goods[index].GoodsSetting;
            }
            return null;
        }

        public bool UpdateGoodsSetting(int index, GoodsSettingModel goodsSettingModel)
        {
            // Returns false and leaves everything unchanged when index is outside the goods list.
            if (index >= 0 && index < DataObject.Goods.Count)
            {
                TradeGoodsModel goods = DataObject.Goods[index];
                // The old setting is handed back to ObjectManager before the new one is assigned,
                // so the goods model owns goodsSettingModel after this call.
                ObjectManager.Instance.ReleaseGoodsSettingModel(goods.GoodsSetting);
                goods.GoodsSetting = goodsSettingModel;

                // Only TermDesc is pushed to the tree node here; other display fields keep their
                // values.
                TradeBaseModel submodel = Main.ReadGoods(goods.ID);
                if (submodel != null)
                {
                    submodel.TermDesc = goods.TermDesc;
                }

                return true;
            }
            return false;
        }

        public void AppendTradeFormular(CTacticSetting tacticsetting)
        {
            // Adds the formula code to the comma list on Main and a model to DataObject.Formulars.
            // Example: Formular "A" plus code "B" gives "A, B". Duplicates are not checked, so
            // callers can use ExistTradeFormular first.
            string tempstring = string.Empty;
            if (string.IsNullOrEmpty(Main.Formular) == false)
            {
                tempstring = ", ";
            }
            Main.Formular += tempstring + tacticsetting.Master.Code;

            TradeFormularModel model = new TradeFormularModel(tacticsetting);
            DataObject.Formulars.Add(model);
        }

        public void SetFormularParameterSetting(CTacticSetting tacticsetting)
        {
            // Finds the formula by code with string.Compare, which is culture-aware and
            // case-sensitive. An unknown code is ignored silently.
            int index = DataObject.Formulars.FindIndex(
                delegate (TradeFormularModel c)
                {
                    return string.Compare(c.Code, tacticsetting.Master.Code) == 0;
                });
            if (index == -1)
            {
                return;
            }
            DataObject.Formulars[index].TacticSetting = tacticsetting;
        }
        public List<string> ReadAllTradeFormular()
        {
            // Returns the formula codes in the order they were added.
            List<string> dataList = new List<string>();
            foreach (TradeFormularModel model in DataObject.Formulars)
            {
                dataList.Add(model.Code);
            }
            return dataList;
        }

        public void RemoveTradeFormular(string tacticcode)
        {
            // Removes only the first formula with this code, then rebuilds Main.Formular from what
            // is left.
            int index = DataObject.Formulars.FindIndex(
                delegate (TradeFormularModel c)
                {
                    return string.Compare(c.Code, tacticcode) == 0;
                });
            if (index == -1)
            {
                return;
            }

            DataObject.Formulars.RemoveAt(index);

            // Removing the last formula also clears the strategy data on Main, as
            // ClearTradeFormular does.
            if (DataObject.Formulars.Count == 0)
            {
                Main.Formular = string.Empty;
                ClearTradeStrategyDatas();
            }
            else
            {
                List<string> listFormularCode = new List<string>();
                foreach (TradeFormularModel model in DataObject.Formulars)
                {
                    listFormularCode.Add(model.Code);
                }

                // The list is joined again with the same ", " separator AppendTradeFormular uses.
                // Example: [A, B, C] minus B gives "A, C".
                Main.Formular = string.Join(", ", listFormularCode);
            }
        }

        public void ClearTradeFormular()
        {
            // Drops every formula and clears Main's strategy data; the goods are not touched.
            Main.Formular = string.Empty;
            DataObject.Formulars.Clear();
            ClearTradeStrategyDatas();
        }
        public bool ExistTradeFormular(string tacticcode)
        {
            // Uses the same code comparison as RemoveTradeFormular, so the two agree on what
            // counts as a match.
            int index = DataObject.Formulars.FindIndex(
                delegate (TradeFormularModel c)
                {
                    return string.Compare(c.Code, tacticcode) == 0;
                });
            return index != -1;
        }
        public void UpdateTradeStatus(torsafen.NativeAutoTradeStatus status)
        {
            // During the three loading states, tradeFlag carries a percentage. Example: queuePos 3
            // with tradeFlag 0 shows "排队3"; tradeFlag 40 shows "40%" whatever the queue position.
            if (status.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_GOODS_LOADING
                || status.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING
                || status.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_FORMULAR_LOADING)//处理进度展示
            {
                if (status.queuePos != 0)
                {
                    if (status.tradeFlag == 0)
                    {
                        Main.StatusProcess = string.Format("排队{0}", status.queuePos);
                    }
                    else
                    {
                        Main.StatusProcess = string.Format("{0}%", status.tradeFlag);
                    }
                }
                else
                {
                    Main.StatusProcess = string.Format("{0}%", status.tradeFlag);
                }
            }
            else
            {
                // Outside loading, tradeFlag is read as a bit set of ignored operations and turned
                // into letters on IgnoreOption.
                torsafen.NativeAutoTradeFlag flags = (torsafen.NativeAutoTradeFlag)status.tradeFlag;
                // When every bit of AT_FLAG_IGNORE_All is set, the full string is written directly
                // and the single-flag checks are skipped.
                if ((flags & torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_All) == torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_All)
                {
                    Main.IgnoreOption = "BSHC";
                }
                else
                {
                    // Letters are added in the fixed order B, S, H, C. Example: IGNORE_BUY plus
                    // IGNORE_SELL gives "BH"; no ignore bits give an empty string.
                    List<char> ignoreOp = new List<char>();
                    if ((flags & torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_BUY) == torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_BUY)
                    {
                        ignoreOp.Add('B');
                    }
                    if ((flags & torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_SELLSHORT) == torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_SELLSHORT)
                    {
                        ignoreOp.Add('S');
                    }
                    if ((flags & torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_SELL) == torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_SELL)
                    {
                        ignoreOp.Add('H');
                    }
                    if ((flags & torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_BUYTOCOVER) == torsafen.NativeAutoTradeFlag.AT_FLAG_IGNORE_BUYTOCOVER)
                    {
                        ignoreOp.Add('C');
                    }
                    Main.IgnoreOption = new string(ignoreOp.ToArray());
                }
            }

            // Status, its description and the note are written in every case, after the progress
            // or ignore text.
            Main.AutoTradeStatus = status.loadStatus;
            Main.AutoTradeStatusNote = torsafen.CNativeEnumConvert.ConvertToDescription(status.loadStatus);
            Main.AutoTradeStatusDesc = status.note;

            // One-shot handoff. The unit's flag is cleared and the position monitor is asked to
            // check sync, which happens only while the unit is in auto state.
            if (Main.DataObject != null && Main.DataObject.IsNeedSysncPosition && Main.DataObject.IsStatuAuto)
            {
                Main.DataObject.IsNeedSysncPosition = false;
                ServiceLocator.Current.GetInstance<IPositionMonitorService>().IsNeedCheckSyncPosition = true;
            }

            //策略单元策略状态变化，都通知关联账户，可以优化
            Main.RefreshAutoTradeStatusWithAccounts(null);
        }
        public void UpdateBindAccounts(torsafen.NativeTradeAccountBindingInfo[] infos)
        {
            // Rebuilds the account binding list from engine data. Entries with an ID become
            // selected bindings with the new rate; earlier bindings that are missing are kept but
            // marked unselected. Example: old {A, B} and new {B, C} give B and C selected and A
            // unselected.
            Dictionary<InvestorAccountID, CTradeUnitAccountBinding> tempDict = new Dictionary<InvestorAccountID, CTradeUnitAccountBinding>();
            if (infos != null)
            {
                foreach (torsafen.NativeTradeAccountBindingInfo info in infos)
                {
                    // An entry without an investor ID only sets the base account rate; it adds no
                    // binding.
                    if (info.id == null)
                    {
                        //量仓模型中的 投资者ID 为空的话，这个就是系统设置的基金
                        //里面的情况：
                        //投资者ID为空，权重存下来
                        DataObject.StrategyTradeSetting.BaseAccountSetting.Rate = info.rate;
                    }
                    else
                    {
                        //具体的资金账户，则处理绑定关系的转换
                        InvestorAccountID accountid = new InvestorAccountID(info.id);
                        // A fresh binding object replaces any earlier one for the same account, so
                        // only ID, Selected and Rate come from this data. If an ID repeats, the
                        // later entry wins.
                        CTradeUnitAccountBinding bindingmodel = new CTradeUnitAccountBinding(accountid);
                        bindingmodel.Selected = true;//CTradeUnitAccountBinding 处理资金账户绑定关系中，这个是默认true,表明是绑定的，所以只输出绑定的，
                        bindingmodel.Rate = info.rate;
                        tempDict[accountid] = bindingmodel;
                    }
                }
            }

            //解绑被设置为 Selected  = false 输出来
            foreach (var bindingmodel in DataObject.StrategyTradeSetting.AccountBindingList)
            {
                // Earlier bindings are added only when the new data did not bind that account, so
                // a binding that is still live is never overwritten as unselected.
                if (!tempDict.ContainsKey(bindingmodel.AccountID))
                {
                    bindingmodel.Selected = false;
                    tempDict[bindingmodel.AccountID] = bindingmodel;
                }
            }


            // The whole list is replaced; the order of entries follows the dictionary's
            // enumeration.
            DataObject.StrategyTradeSetting.AccountBindingList = tempDict.Values.ToList();
        }
        public void UpdateSignalBlink(TradeUnitSignalBlink tradeUnitSignalBlink)
        {
            // LayerIndex is compared with goods IDs: first with Main's goods, then with the sub
            // nodes. When neither matches, no message is shown.
            int layerindex = (int)tradeUnitSignalBlink.LayerIndex;
            string goodsname = string.Empty;
            if (Main.GoodsID == layerindex)
            {
                goodsname = string.Format("{0}_{1}", Main.GoodsCode, Main.TermDesc);
                ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_PROGRAM_TRADE, torsafen.ENotifyMsgLevel.Info,
                    string.Format("策略单元: {0}, 合约:{1}, 时间:{2:yyyy/MM/dd HH:mm:ss.fff} 发生信号闪烁！", DataObject.ShowName, goodsname,
                    ClientUtils.LongDateToDateTimeWithMS(tradeUnitSignalBlink.GeneratedTime)));
                return;
            }

            // Reached only when the top node does not hold this goods.
            TradeTreeGoodsModel tradeTreeGoodsModel = Main.ReadSubGoods(layerindex);

            if (tradeTreeGoodsModel == null)
            {
                return;
            }
            goodsname = string.Format("{0}_{1}", tradeTreeGoodsModel.GoodsCode, tradeTreeGoodsModel.TermDesc);
            ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_PROGRAM_TRADE, torsafen.ENotifyMsgLevel.Info,
                string.Format("策略单元: {0}, 合约:{1}, 时间:{2:yyyy/MM/dd HH:mm:ss.fff} 发生信号闪烁！", DataObject.ShowName, goodsname,
                ClientUtils.LongDateToDateTimeWithMS(tradeUnitSignalBlink.GeneratedTime)));
        }
        
        public void UpdateTradeUnitData(ProgramUnitData tradeUnitData, Dictionary<int, bool> goodsidDic)
        {
            // Applies one engine snapshot, filtered to the goods IDs in goodsidDic. Unit-level
            // profit and drawdown rates are always written; per-goods data stops early when the
            // top node is empty.
            DataObject.TradingDay = tradeUnitData.TradingDay;
            if (tradeUnitData.TradingDay == 0)
            {
                Main.TradingDay = string.Empty;
            }
            else
            {
                // TradingDay is read as yyyymmdd. Example: last four digits 0506 give month 5 and
                // day 6, printed as "05/06" after the year part.
                int date = tradeUnitData.TradingDay % 10000;
                int month = date / 100;
                int day = date % 100;

                Main.TradingDay = string.Format("{0}/{1:D2}/{2:D2}", tradeUnitData.TradingDay / 10000, month, day);
            }

            Main.MaxRetreat = tradeUnitData.MaxDrawDownRate;
            Main.PositionProfit = tradeUnitData.PositionProfitRate;
            Main.TodayProfit = tradeUnitData.TodayProfitRate;
            Main.TotalProfit = tradeUnitData.TotalProfitRate;

            // goodOkCnt counts matched entries, so the loop can stop once every requested ID has
            // been seen.
            int goodCnt = goodsidDic.Count;
            int goodOkCnt = 0;
            // With no goods on the top node, the method returns before the per-goods loop and
            // before RefreshTradeUnitPositionStatus runs.
            if (Main.GoodsID == -1)
            {
                Logger.Debug(string.Format("TradeUnitMapping.UpdateTradeUnitDataByGoodsDic, TradeUnit:{0}, MainGoods No Goods, Please Check!",
                    DataObject.ShowName));
                return;
            }

            foreach (torsafen.NativeTradeUnitSourceData tu_data in tradeUnitData.sourceData)
            {
                // Entries whose codeSeq is not in goodsidDic are skipped and do not count toward
                // goodOkCnt.
                if (!goodsidDic.ContainsKey(tu_data.codeSeq))
                    continue;

                goodOkCnt++;

                if (Main.GoodsID == tu_data.codeSeq)
                {
                    Main.BaseAccountRatio = tu_data.ratios;
                    Main.PositionLong = tu_data.longPos;
                    Main.PositionShort = tu_data.shortPos;
                    Main.DBaseAccountTotalLong = Math.Abs(tu_data.longPosValue);
                    Main.DBaseAccountTotalShort = Math.Abs(tu_data.shortPosValue);

                    // Any tradeStatusType other than the three listed leaves the previous
                    // GoodsPostionStatus in place.
                    switch (tu_data.tradeStatusType)
                    {
                        case torsafen.NativeTradeStatusType.kNotrade:
                            Main.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.None;
                            break;
                        case torsafen.NativeTradeStatusType.kCurrentBarTrade:
                            Main.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.CurrentUnitOwner;
                            break;
                        case torsafen.NativeTradeStatusType.kTodaytrade:
                            Main.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.OtherUnitOwner;
                            break;
                    }

                    UpdateTradeQuote(Main, tu_data);
                }
                else
                {
                    // Entries that are not the top node's goods are matched to sub nodes by
                    // codeSeq.
                    TradeTreeGoodsModel subModel = Main.ReadSubGoods(tu_data.codeSeq);
                    if (subModel == null)
                    {
                        Logger.Info(string.Format("TradeUnitMapping.UpdateTradeUnitDataByGoodsDic, TradeUnit:{0}, Goods:{1} Not Exist Mapping, Please Check! Now Mapping Goods:{2}",
                            DataObject.ShowName, tu_data.codeSeq, Main.ReadAllSubGoodsDebugInfo()));
                        // When a sub node is missing, the unit-level position status is still
                        // refreshed before returning, but the remaining entries are not applied.
                        RefreshTradeUnitPositionStatus(tradeUnitData);

                        return;
                    }

                    UpdateTradeQuote(subModel, tu_data);
                    subModel.BaseAccountRatio = tu_data.ratios;
                    subModel.PositionLong = tu_data.longPos;
                    subModel.PositionShort = tu_data.shortPos;
                    subModel.DBaseAccountTotalLong = Math.Abs(tu_data.longPosValue);
                    subModel.DBaseAccountTotalShort = Math.Abs(tu_data.shortPosValue);

                    switch (tu_data.tradeStatusType)
                    {
                        case torsafen.NativeTradeStatusType.kNotrade:
                            subModel.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.None;
                            break;
                        case torsafen.NativeTradeStatusType.kCurrentBarTrade:
                            subModel.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.CurrentUnitOwner;
                            break;
                        case torsafen.NativeTradeStatusType.kTodaytrade:
                            subModel.GoodsPostionStatus = ETradeUnitGoodsPostionStatus.OtherUnitOwner;
                            break;
                    }

                    // The count check is made only after a sub node update, so it ends the loop
                    // once the last requested ID has been matched.
                    if (goodOkCnt >= goodCnt)
                        break;
                }
            }
            // The unit status is computed from every entry in sourceData, not only from the
            // filtered ones.
            RefreshTradeUnitPositionStatus(tradeUnitData);
        }

        void RefreshTradeUnitPositionStatus(ProgramUnitData tradeUnitData)
        {
            // Priority order: any current-bar trade wins; failing that, any today trade; otherwise
            // None. Two passes keep that order whatever order the entries arrive in.
            foreach (torsafen.NativeTradeUnitSourceData tu_data in tradeUnitData.sourceData)
            {
                if (tu_data.tradeStatusType == torsafen.NativeTradeStatusType.kCurrentBarTrade)
                {
                    Main.TradeUnitPostionStatus = ETradeUnitGoodsPostionStatus.CurrentUnitOwner;
                    return;
                }
            }

            foreach (torsafen.NativeTradeUnitSourceData tu_data in tradeUnitData.sourceData)
            {
                if (tu_data.tradeStatusType == torsafen.NativeTradeStatusType.kTodaytrade)
                {
                    Main.TradeUnitPostionStatus = ETradeUnitGoodsPostionStatus.OtherUnitOwner;
                    return;
                }
            }

            // Also reached when sourceData is empty.
            Main.TradeUnitPostionStatus = ETradeUnitGoodsPostionStatus.None;
        }

        /// <summary>
        /// 更新策略数据单元
        /// </summary>
        public void UpdateTradeUnitData(ProgramUnitData tradeUnitData, int start, int count)
        {
            // Batch form of the update. Unit metrics are written only for the first batch (start
            // == 0), and only that batch checks for an empty top node. Unlike the dictionary
            // version, GoodsPostionStatus and unit position status are not set here.
            if (start == 0)
            {
                //更新策略单元指标
                Main.MaxRetreat = tradeUnitData.MaxDrawDownRate;
                Main.PositionProfit = tradeUnitData.PositionProfitRate;
                Main.TodayProfit = tradeUnitData.TodayProfitRate;
                Main.TotalProfit = tradeUnitData.TotalProfitRate;
                if (Main.GoodsID == -1)
                {
                    Logger.Info(string.Format("TradeUnitMapping.UpdateTradeUnitData, TradeUnit:{0}, MainGoods No Goods, Please Check!",
                        DataObject.ShowName));
                    return;
                }
            }

            IList<torsafen.NativeTradeUnitSourceData> listSource = tradeUnitData.sourceData;

            // Processes entries start to start + count - 1, cut off at the list end. Example:
            // start 10, count 10, 15 entries handles 10 to 14.
            for (int i = start, imax = listSource.Count, iend = (start + count); i < imax && i < iend; i++)
            {
                var tu_data = listSource[i];

                if (Main.GoodsID == tu_data.codeSeq)
                {
                    Main.BaseAccountRatio = tu_data.ratios;
                    Main.PositionLong = tu_data.longPos;
                    Main.PositionShort = tu_data.shortPos;
                    Main.DBaseAccountTotalLong = Math.Abs(tu_data.longPosValue);
                    Main.DBaseAccountTotalShort = Math.Abs(tu_data.shortPosValue);

                    UpdateTradeQuote(Main, tu_data);
                }
                else
                {
                    TradeTreeGoodsModel subModel = Main.ReadSubGoods(tu_data.codeSeq);
                    if (subModel == null)
                    {
                        Logger.Info(string.Format("TradeUnitMapping.UpdateTradeUnitData, TradeUnit:{0}, Goods:{1} Not Exist Mapping, Please Check! Now Mapping Goods:{2}",
                            DataObject.ShowName, tu_data.codeSeq, Main.ReadAllSubGoodsDebugInfo()));
                        // A missing sub node ends this batch; later entries in the window stay
                        // unapplied.
                        return;
                    }

                    UpdateTradeQuote(subModel, tu_data);

                    subModel.BaseAccountRatio = tu_data.ratios;
                    subModel.PositionLong = tu_data.longPos;
                    subModel.PositionShort = tu_data.shortPos;
                    subModel.DBaseAccountTotalLong = Math.Abs(tu_data.longPosValue);
                    subModel.DBaseAccountTotalShort = Math.Abs(tu_data.shortPosValue);
                }
            }
        }

        /// <summary>
        /// 更新策略数据单元中Symbol的时间
        /// </summary>
        /// <returns>返回未完成的次数，为0表示全部完成</returns>
        public int UpdateTradeUnitDataOnlyTime(ProgramUnitData tradeUnitData, int start, int count)
        {
            // Copies begin, end and update times into the window's sub nodes and counts entries
            // still updating (updateTime < endTime). A result of 0 means every entry in the window
            // has caught up.
            int rtn = 0;

            IList<torsafen.NativeTradeUnitSourceData> listSource = tradeUnitData.sourceData;

            for (int i = start, imax = listSource.Count, iend = (start + count); i < imax && i < iend; i++)
            {
                var tu_data = listSource[i];
                // Counted before the sub node lookup, so entries with no sub node still count as
                // unfinished.
                if (tu_data.updateTime < tu_data.endTime)
                {
                    rtn++;
                }

                TradeTreeGoodsModel subModel = Main.ReadSubGoods(tu_data.codeSeq);
                // Nodes whose range is set by the user on the goods screen keep their own times.
                if (subModel != null && !subModel.IsSampleRangeSetting)
                {
                    subModel.BeginTime = tu_data.beginTime;
                    subModel.EndTime = tu_data.endTime;
                    subModel.UpdateTime = tu_data.updateTime;
                }
            }

            return rtn;
        }

        void UpdateTradeQuote(TradeBaseModel destModel, torsafen.NativeTradeUnitSourceData quote)
        {
            // Progress, change percent and last price are always copied. Bar count and times are
            // copied only for nodes without a user-set sample range.
            destModel.KlineReqProgress = quote.klineReqProgress;
            destModel.ChangeCPercent = quote.changePercentageC;

            if (!destModel.IsSampleRangeSetting)//用户 在 品种界面 设置K线时候，不需要用引擎来的K线来更新
            {
                // barCount is narrowed to int before it is stored.
                int barCount = (int)quote.barCount;
                destModel.BarCount = barCount;
                destModel.BeginTime = quote.beginTime;
                destModel.EndTime = quote.endTime;
                destModel.UpdateTime = quote.updateTime;
            }

            destModel.LastPrice = quote.lastPrice;
        }

        private void ClearTradeStrategyDatas()
        {
            //策略公式 全部移除时候，状态啥的清除，进度词表进度啥的
            Main.ClearTradeStrategyDatas();
        }

        public void UpdateGoodsModeCode(TradeGoodsModel model, GoodsKey goodskey, CategoryTradeSetting categoryTradeSetting)
        {
            // Points the goods at a new instrument key and resets its trade and delegate settings
            // to the category defaults. RefreshDesc runs before the display values are copied, so
            // Code, Abbr and the other fields copied below reflect the new key.
            model.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(goodskey);
            //品种的默认K线设置
            model.GoodsSetting.TradeSetting.CopyFrom(categoryTradeSetting.DefaultTradeSetting, true, true, true);
            //品种的默认交易方式
            model.GoodsSetting.DelegateSetting.CopyFrom(categoryTradeSetting.DefaultDelegateSetting);
            model.RefreshDesc();

            // Only code-related display fields are pushed to the tree. Term and range descriptions
            // are not updated here.
            if (Main.GoodsID == model.ID)
            {
                Main.GoodsCode = model.Code;
                Main.CodeId = model.GoodsSetting.GoodsKey.nCodeID;
                Main.GoodsAbbr = model.Abbr;
                Main.GoodsCodeType = model.CodeType;
                Main.DigitFormat = model.DigitFormat;
                Main.GoodsMultiple = model.GoodsMultiple;
            }
            else
            {
                TradeTreeGoodsModel subModel = Main.ReadSubGoods(model.ID);
                if (subModel == null)
                {
                    return;
                }
                subModel.GoodsCode = model.Code;
                subModel.CodeId = model.GoodsSetting.GoodsKey.nCodeID;
                subModel.GoodsAbbr = model.Abbr;
                subModel.GoodsCodeType = model.CodeType;
                subModel.DigitFormat = model.DigitFormat;
                subModel.GoodsMultiple = model.GoodsMultiple;
            }

        }

        public void UpdateAlgoTemplateSetting(List<int> opgoodsidlist, CAlgorithmTradeTemplate setting)
        {
            // Applies the algo template to each goods selected by ID.
            var list = DataObject.ReadSelectedGoodsList(opgoodsidlist);
            foreach (var model in list)
            {
                model.GoodsSetting.AlgoTradeSetting.UpdateTemplateSetting(setting);
            }
        }

        /// <summary>
        /// 批量处理 设置内容到选择的品种(手动修改)
        /// </summary>
        public void UpdateBatchSetting(List<int> opgoodsidlist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting setting)
        {
            // Copies the fields flagged in enablesetting onto the unit and onto each selected
            // goods. Unit-wide settings are done first. Then every selected goods gets the enabled
            // data settings (unless OnlyTrade is set) and the algo settings, and its tree node is
            // refreshed.
            if (enablesetting.EnableIgnore)
            {
                DataObject.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting.IgnoreSetting);
                Main.RefreshStatusEx();
            }

            if (enablesetting.EnableConfirm)
            {
                DataObject.ProgramTradeSetting.ExSetting.OrderUserConfirm = setting.ExSetting.OrderUserConfirm;
            }

            if (enablesetting.EnableStrategyShowDialog)
            {
                DataObject.ProgramTradeSetting.ExSetting.StrategyShowDialog = setting.ExSetting.StrategyShowDialog;
            }

            if (enablesetting.EnableInitCapital)
            {
                DataObject.ProgramTradeSetting.UnitSetting.CopyFrom(setting.UnitSetting);
            }

            //批量 算法模板处理
            List<string> noAlgoAccountDescList = new List<string>();
            // Bound, selected accounts are checked for algo permission only when algo is both
            // enabled for the batch and switched on in the source setting.
            if (enablesetting.EnableAlgo && goodssetting.AlgoTradeSetting.EnableAlgo)
            {
                //策略 单元绑定资金账户，是否有算法交易权限
                foreach (var binding in Main.DataObject.StrategyTradeSetting.AccountBindingList)
                {
                    if (binding.Selected && binding.AccountID != null)
                    {
                        if (AuthenService.Instance.QryTradeAccountPrivilege(binding.AccountID.Code, (int)binding.AccountID.BrokeID.ID, torsafen.NativePrivilegeType.PTA_ALGOTRADE, false).Enable == false)
                        {
                            string groupdesc = binding.AccountID.Desc;
                            // Descriptions are kept unique, so an account group appears once in
                            // the error message.
                            if (!noAlgoAccountDescList.Exists(c => string.Compare(c, groupdesc) == 0))
                            {
                                noAlgoAccountDescList.Add(groupdesc);
                            }
                        }
                    }
                }
            }

            // Range show values are computed once from the source setting and reused for every
            // node. They stay null when OnlyTrade is set or the range is not enabled.
            var showvalue = !enablesetting.OnlyTrade && enablesetting.EnableRange ? goodssetting.DataRangeSetting.GetShowValue(false) : null;   //这里，因为K线范围变化需要，不存储到磁盘相关,特殊处理
            // A single account without permission turns algo off for every goods in this batch.
            bool noAlgoAccount = (noAlgoAccountDescList.Count > 0);
            CAlgorithmTradeTemplate tempAlgoTradeSetting = null;

            var list = DataObject.ReadSelectedGoodsList(opgoodsidlist);
            foreach (var model in list)
            {
                // OnlyTrade skips all data, range and trade settings; only the algo part below
                // still applies.
                if (!enablesetting.OnlyTrade)//逻辑设置里面 单独处理 算法交易属性
                {
                    if (enablesetting.EnableTerm)
                    {
                        model.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                    }

                    if (enablesetting.EnableRange)
                    {
                        model.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                    }

                    // TradeSetting is always copied in this branch; its three flags choose which
                    // parts are taken.
                    model.GoodsSetting.TradeSetting.CopyFrom(goodssetting.TradeSetting, enablesetting.EnablePercent, enablesetting.EnableService, enablesetting.EnableSlipPoint);

                    if (enablesetting.EnableFormerRights)
                    {
                        model.GoodsSetting.KChartGoodsDataSetting.FormerRights = goodssetting.KChartGoodsDataSetting.FormerRights;
                    }

                    if (enablesetting.EnableKChartData)
                    {
                        model.GoodsSetting.KChartGoodsDataSetting.eKChartDataRange = goodssetting.KChartGoodsDataSetting.eKChartDataRange;
                    }
                    if (enablesetting.EnableCCSetting)
                    {
                        model.GoodsSetting.KChartGoodsDataSetting.EnableCC = goodssetting.KChartGoodsDataSetting.EnableCC;
                    }
                    if (enablesetting.EnableKCutSetting)
                    {
                        model.GoodsSetting.KChartGoodsDataSetting.CopyKCutSetting(goodssetting.KChartGoodsDataSetting);
                    }


                    if (enablesetting.EnableMapping)
                    {
                        // Before the mapping is replaced, each old mapped key is passed to
                        // DeleteTradeUnitAlgoTemplateInfo.
                        foreach (var mappingmodel in model.GoodsSetting.MappingSetting.MappingGoods)
                        {
                            DeleteTradeUnitAlgoTemplateInfo(DataObject, mappingmodel.GoodsKey);
                        }
                        model.GoodsSetting.MappingSetting.CopyFrom(goodssetting.MappingSetting);
                    }
                    if (enablesetting.EnableDelegate)
                    {
                        model.GoodsSetting.DelegateSetting.CopyFrom(goodssetting.DelegateSetting);
                    }

                    if (enablesetting.EnableAim)
                    {
                        model.GoodsSetting.AimSetting.CopyFrom(goodssetting.AimSetting);
                    }
                }
                if (enablesetting.EnableAlgo)
                {
                    model.GoodsSetting.AlgoTradeSetting.CopyFrom(goodssetting.AlgoTradeSetting, false);
                    // EnableAlgo is forced to false for every goods when any bound account lacks
                    // permission, whatever the source setting says.
                    model.GoodsSetting.AlgoTradeSetting.EnableAlgo = (noAlgoAccount != true) && goodssetting.AlgoTradeSetting.EnableAlgo;
                    //初始化默认算法模板参数
                    if (model.GoodsSetting.AlgoTradeSetting.EnableAlgo && !model.GoodsSetting.AlgoTradeSetting.HaveInited)
                    {
                        // The system default template is fetched at most once per call and shared
                        // by all goods that need it.
                        if (tempAlgoTradeSetting == null)
                        {
                            tempAlgoTradeSetting = ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate;
                        }

                        model.GoodsSetting.AlgoTradeSetting.UpdateTemplateSetting(tempAlgoTradeSetting);
                    }
                }
                model.GoodsSetting = model.GoodsSetting;//更新下GoodsSetting


                // Main and sub nodes get the same refreshed values. Main copies individual fields;
                // a sub node is given the goods model itself.
                if (Main.GoodsID == model.ID)
                {
                    Main.GoodsID = model.ID;
                    Main.GoodsCode = model.Code;
                    Main.CodeId = model.GoodsSetting.GoodsKey.nCodeID;
                    Main.GoodsAbbr = model.Abbr;
                    Main.GoodsCodeType = model.CodeType;
                    Main.DigitFormat = model.DigitFormat;
                    Main.GoodsMultiple = model.GoodsMultiple;

                    Main.TermDesc = model.TermDesc;
                    Main.RangeDesc = model.RangeDesc;
                    Main.EnableAlgoDesc = model.EnableAlgoDesc;//逻辑设置里面 单独处理 算法交易属性

                    if (showvalue != null)
                    {
                        Main.SetRangeShowValues(showvalue, true);
                    }
                }
                else
                {
                    TradeTreeGoodsModel subModel = Main.ReadSubGoods(model.ID);
                    if (subModel == null)
                    {
                        // A selected goods with no sub node ends the whole method, so later goods
                        // and the missing-permission message are skipped.
                        return;
                    }
                    subModel.GoodsModel = model;
                    if (showvalue != null)
                    {
                        subModel.SetRangeShowValues(showvalue, true);
                    }
                }
            }

            // The message lists the account descriptions collected above. Settings have already
            // been applied, with algo switched off.
            if (noAlgoAccount)
            {
                ClientMessage.ShowMessage("无算法交易权限", torsafen.ENotifyMsgType.G_MSG_PROGRAM_TRADE, torsafen.ENotifyMsgLevel.Error, string.Format("策略单元{0}绑定的交易账户:{1} 没有算法交易权限，启动失败!", Main.FileName, string.Join(",", noAlgoAccountDescList)));
            }


        }

        /// <summary>
        /// 恢复分类默认配置
        /// </summary>
        public List<TradeGoodsModel> RestoreCategorySettings(List<int> opgoodsidlist)
        {
            // Resets the trade settings of each selected goods to its category defaults and
            // returns the goods that were changed.
            var watchListTradeGoodsModels = DataObject.ReadSelectedGoodsList(opgoodsidlist);
            foreach (var model in watchListTradeGoodsModels)
            {
                CategoryTradeSetting goodsSysSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetGoodsDefaultTradeSetting(model.GoodsSetting.GoodsKey);
                model.GoodsSetting.TradeSetting.CopyFrom(goodsSysSetting.DefaultTradeSetting, true, true, true);
                // CurrentPercent comes from the global default trade setting, not from the
                // category setting copied on the line before.
                model.GoodsSetting.TradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
            }
            return watchListTradeGoodsModels;
        }

        /// <summary>
        /// 同步K线
        /// </summary>
        public Dictionary<int, torsafen.NativeDataRange> SyncByMainRange(List<int> opgoodsidlist)
        {
            // Copies the first goods' K-line range onto the selected goods and returns the new
            // native ranges, keyed by goods ID. Only goods whose range actually changed appear in
            // the result.
            Dictionary<int, torsafen.NativeDataRange> tempDict = new Dictionary<int, torsafen.NativeDataRange>();

            // The first list entry is the reference; with no goods, an empty dictionary is
            // returned.
            TradeGoodsModel _tempTradeGoodsModel = DataObject.Goods.FirstOrDefault();
            if (_tempTradeGoodsModel == null)
            {
                return tempDict;
            }

            DataRange _tempDataRange = _tempTradeGoodsModel.GoodsSetting.DataRangeSetting.DataRange;

            // The reference goods' sample setting is refreshed from its range first, so the show
            // values below match it.
            _tempTradeGoodsModel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();

            //策略原始采样配置数据，不随着 销售 周期变化
            var showvalue = _tempTradeGoodsModel.GoodsSetting.DataRangeSetting.GetShowValue(false);   //这里，因为K线范围变化需要，不存储到磁盘相关,特殊处理

            var list = DataObject.ReadSelectedGoodsList(opgoodsidlist);
            foreach (var model in list)
            {
                // The reference goods and formula goods are skipped, as are goods whose range
                // already matches.
                if (_tempTradeGoodsModel == model) continue;
                if (model.Source == eTradeGoodsSource.Formular) continue;
                if (!model.GoodsSetting.DataRangeSetting.DataRange.CheckChange(_tempDataRange, EDataRangeCopyFlag.Range))
                {
                    continue;
                }

                model.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(_tempDataRange, EDataRangeCopyFlag.Range);

                model.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();

                model.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

                // The native range is built after the sample refresh, so the engine receives the
                // copied range.
                tempDict.Add(model.ID, model.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(model.GoodsSetting.KChartGoodsDataSetting, false, true));//模拟回测模式的时候，是策略单元 销售那边关联，需要调用引擎内部相关方法

                model.RangeDesc = model.GoodsSetting.DataRangeSetting.DataRange.RangeDesc;
                // The range description and show values go to whichever tree node shows this
                // goods; a missing sub node is skipped without stopping the loop.
                if (Main.GoodsID == model.ID)
                {
                    //设置K线范围描述
                    Main.RangeDesc = model.RangeDesc;
                    if (showvalue != null)
                        Main.SetRangeShowValues(showvalue, true);
                }
                else
                {
                    //设置K线范围描述
                    TradeTreeGoodsModel subModel = Main.ReadSubGoods(model.ID);
                    if (subModel != null)
                    {
                        subModel.RangeDesc = model.RangeDesc;
                        if (showvalue != null)
                        {
                            subModel.SetRangeShowValues(showvalue, true);
                        }
                    }
                }
            }

            return tempDict;
        }

        public void SetAllGoodsAlgoDescFalse()
        {
            // The "false" flag string is built once and handed to Main, which applies it to its
            // goods.
            string strflag = NormalCommon.GetBoolFlagString(false);

            Main.SetAllGoodsAlgoDescFalse(strflag);
        }

        public void DeleteTradeUnitAlgoTemplateInfo(TradeUnitModel tradeUnit, GoodsKey goodsKey)
        {
        }

    }
}
