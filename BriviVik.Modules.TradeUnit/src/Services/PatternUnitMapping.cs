/*
 * Keeps a pattern trade unit's data model and its tree view model in step. DataObject holds the
 * goods list and the formula list. Main is the tree root: it shows the first goods' fields itself
 * and shows the other goods as sub nodes, so each add, remove or setting change edits both sides
 * and then refreshes Main's goods count or text. AppendTradeGoods keeps user goods ahead of
 * formula goods in the list, and a GoodsID of -1 on Main means no goods is shown. Native status,
 * account-binding and per-goods quote data come in through the Update methods and are written onto
 * Main, or onto the sub node whose id equals the data's code sequence.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using torsafen;
using ZenleTec.Modules.Interfaces.Sys;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Authen;
using CyvaNix.Common;
using Log = CyvaNix.Log;
namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 用户模式交易单元的数据与界面的映射
    /// </summary>
    public class PatternUnitMapping
    {
        /// <summary>
        /// Builds a Main that starts empty and collapsed, and copies only the unit's group, name,
        /// remark and ID. No goods or formulas from the model are loaded here; they enter through
        /// AppendTradeGoods and AppendTradeFormular.
        /// </summary>
        public PatternUnitMapping(PatternUnitModel tradeunit)
        {
            this.DataObject = tradeunit;

            var main = new PatternTreeUnitModel(tradeunit);
            // -1 is the "no goods on Main" marker. AdjustTradeGoods tests it with < 0, and both
            // UpdateTradeUnitData overloads test it with == -1.
            main.GoodsID = -1;
            main.ID = tradeunit.ID;
            main.Expand = false;
            main.GroupName = tradeunit.GroupName;
            main.UnitName = tradeunit.UnitName;
            main.Remark = tradeunit.Remark;
            // An empty Formular means AppendTradeFormular puts no leading ", " before the first
            // code.
            main.Formular = string.Empty;

            this.Main = main;
        }

        /// <summary>
        /// Tree root bound to the view. Its own goods fields mirror one goods of DataObject.Goods,
        /// and its sub goods hold the rest.
        /// </summary>
        public PatternTreeUnitModel Main { get; private set; }

        /// <summary>
        /// Underlying unit model. Its Goods and Formulars lists are edited in parallel with Main by
        /// every method here.
        /// </summary>
        public PatternUnitModel DataObject { get; private set; }

        /// <summary>
        /// Empties the goods list and the formula list. The formula part also clears the strategy
        /// data held on Main.
        /// </summary>
        public void Clear()
        {
            ClearTradeGoods();
            ClearTradeFormular();
        }

        //添加交易商品
        public TradeGoodsModel AppendTradeGoods(int goodsid, GoodsSettingModel goodssettingmodel)
        {
            // The ID comes from the caller. RecreateTradeGoods passes the layer id, and that same
            // value is later matched against codeSeq in the native data.
            var tradegoodsmodel = new TradeGoodsModel(goodssettingmodel) { ID = goodsid };

            // mainGoodsIndex ends up as the position of the first formula goods, but only when the
            // new goods is user-sourced. In every other case it stays -1, which means "append at
            // the end".
            int mainGoodsIndex = -1;
            if (tradegoodsmodel.Source == eTradeGoodsSource.User)
            {
                mainGoodsIndex = DataObject.Goods.FindIndex(c => c.Source == eTradeGoodsSource.Formular);
            }

            // The new goods takes over Main when the list is empty, or when a user goods arrives
            // and a formula goods sits at position 0. Example: Goods = [F1, F2] and user U is
            // added; the index is 0, F1 is pushed into the tree as sub node 0, Main takes U's
            // fields, and Goods becomes [U, F1, F2].
            if (DataObject.Goods.Count == 0 || mainGoodsIndex == 0)
            {
                if (mainGoodsIndex == 0)
                {
                    // Main was showing Goods[0]. Before Main is overwritten, that goods gets its
                    // own sub node so it stays visible.
                    Main.AddSubGoods(new PatternTreeGoodsModel(DataObject, DataObject.Goods[0]), 0);
                }

                //更改 Main 的属性
                Main.GoodsID = tradegoodsmodel.ID;
                Main.GoodsCode = tradegoodsmodel.Code;
                Main.CodeId = tradegoodsmodel.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.nCodeID;
                Main.GoodsAbbr = tradegoodsmodel.Abbr;
                Main.GoodsCodeType = tradegoodsmodel.CodeType;
                Main.DigitFormat = tradegoodsmodel.DigitFormat;
                Main.GoodsMultiple = tradegoodsmodel.GoodsMultiple;
                Main.TermDesc = tradegoodsmodel.TermDesc;
                Main.RangeDesc = tradegoodsmodel.RangeDesc;
                Main.EnableAlgoDesc = tradegoodsmodel.EnableAlgoDesc;
                Main.Source = goodssettingmodel.Source;
                // Range show values are computed from the new goods' data-range setting with
                // arguments (false, 0). They are passed with false here, unlike the batch and sync
                // paths, which pass true.
                Main.SetRangeShowValues(tradegoodsmodel.GoodsSetting.DataRangeSetting.GetShowValue(false, 0), false);
                
                //End
            }
            else
            {
                // Sub node positions are list positions minus one, because Main stands for list
                // position 0. Example: Goods = [U1, F1] and U2 is added; the index is 1, so U2
                // becomes sub node 0, and Goods becomes [U1, U2, F1]. When no formula goods was
                // found, the value passed is -2.
                Main.AddSubGoods(new PatternTreeGoodsModel(DataObject, tradegoodsmodel), mainGoodsIndex - 1);
            }




            // The data list uses the same index. A user goods goes in just before the first
            // formula goods. Formula goods, and user goods when no formula goods exists, are
            // appended.
            if (mainGoodsIndex < 0 || mainGoodsIndex >= DataObject.Goods.Count)
            {
                DataObject.Goods.Add(tradegoodsmodel);
            }
            else
            {
                DataObject.Goods.Insert(mainGoodsIndex, tradegoodsmodel);
            }
              
            // Refreshes Main's goods count only after both the tree and the list have changed.
            Main.RefreshGoodsCount();
            return tradegoodsmodel;
        }

        /// <summary>
        /// Fills an empty Main by promoting the first sub node: that node is removed from the tree
        /// and its fields, live data included, are copied onto Main. Nothing changes when Main
        /// already shows a goods or when no sub node exists.
        /// </summary>
        public void AdjustTradeGoods()
        {
            if (Main != null && Main.GoodsID < 0 && Main.Goods.Count > 0)
            {
                PatternTreeGoodsModel treeGoodsModel = Main.Goods[0];
                Main.RemoveSubGoods(treeGoodsModel.GoodsID);
                MainCopyFrom(treeGoodsModel);
            }
            var x = Main.Goods.ToList();
        }

        //删除交易商品
        public void RemoveTradeGoods(int goodsid)
        {
            //判断是否是 Main
            if (Main.GoodsID == goodsid)
            {
                // Removing the goods that Main shows first resets Main. The first sub node, if
                // any, is then promoted the same way AdjustTradeGoods does it.
                ClearMainGoodsInfo();
                if (Main.Goods.Count != 0)
                {
                    PatternTreeGoodsModel treeGoodsModel = Main.Goods[0];
                    Main.RemoveSubGoods(treeGoodsModel.GoodsID);
                    MainCopyFrom(treeGoodsModel);
                }
            }
            else
            {
                // Any other id is removed from the tree only. RemoveSubGoods is also called for an
                // id the tree does not hold.
                Main.RemoveSubGoods(goodsid);
            }


            // The data list is searched by ID separately, so an id missing from the list leaves
            // the list untouched.
            int index = DataObject.Goods.FindIndex(c => c.ID == goodsid);
            if (index != -1)
            {
                DataObject.Goods.RemoveAt(index);
            }

            Main.RefreshGoodsCount();

        }

        /// <summary>
        /// Copies the identity, description and live quote/position fields of a sub node onto Main.
        /// A promoted goods therefore shows its last known values at once and does not wait for the
        /// next native update.
        /// </summary>
        private void MainCopyFrom(PatternTreeGoodsModel _TreeGoodsModel)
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
        /// Returns the goods ids in data-list order: user goods first, then formula goods, as
        /// AppendTradeGoods inserts them.
        /// </summary>
        public List<int> ReadAllTradeGoods()
        {
            var list = new List<int>();
            foreach (var tradegoodsmodel in DataObject.Goods)
            {
                list.Add(tradegoodsmodel.ID);
            }
            return list;
        }

        /// <summary>
        /// Removes every user-sourced goods from the list and from the tree. Main is reset if it
        /// showed a user goods, but it is not refilled from a remaining formula goods here;
        /// AdjustTradeGoods does that promotion.
        /// </summary>
        public void ClearUserGoods()
        {
            // The query is copied with ToList before the loop, because removing from
            // DataObject.Goods while enumerating it directly would throw
            // InvalidOperationException.
            foreach (var goodsmodel in DataObject.Goods.Where(c=>c.Source== eTradeGoodsSource.User).ToList())
            {
                DataObject.Goods.Remove(goodsmodel);
                Main.RemoveSubGoods(goodsmodel.ID);
            }
            Main.RefreshGoodsCount();

            if (Main.Source == eTradeGoodsSource.User)
            {
                ClearMainGoodsInfo();
            }
        }

        /// <summary>
        /// The formula-sourced counterpart of ClearUserGoods. It snapshots, removes from both
        /// sides, and resets Main only if Main showed a formula goods.
        /// </summary>
        public void ClearFormulaGoods()
        {
            foreach (var goodsmodel in DataObject.Goods.Where(c => c.Source == eTradeGoodsSource.Formular).ToList())
            {
                DataObject.Goods.Remove(goodsmodel);
                Main.RemoveSubGoods(goodsmodel.ID);
            }
            Main.RefreshGoodsCount();
            if (Main.Source == eTradeGoodsSource.Formular)
            {
                ClearMainGoodsInfo();
            }
        }

        /// <summary>
        /// Drops all goods from both sides and resets Main to the no-goods state.
        /// </summary>
        public void ClearTradeGoods()
        {
            DataObject.Goods.Clear();
            Main.ClearSubGoods();
            Main.RefreshGoodsCount();
            ClearMainGoodsInfo();
        }

        /// <summary>
        /// Rebuilds the goods from a layer list. First every formula goods is dropped. Next, each
        /// non-formula goods whose ID is no longer a non-formula LayerId in listGoods is removed.
        /// Last, user layers have their settings replaced by position and the other layers are
        /// appended as new goods.
        /// </summary>
        public void RecreateTradeGoods(List<LayerGoodsSettingModel> listGoods)
        {
            //1.清空公式产生的交易商品
            ClearFormulaGoods();

            //2.
            Dictionary<int, bool> userManualGoodsIDDic = new Dictionary<int, bool>();
            // Dictionary.Add throws ArgumentException if two remaining goods share an ID.
            foreach (var tradegoodsmodel in DataObject.Goods)
            {
                if (tradegoodsmodel.Source != eTradeGoodsSource.Formular)
                {
                    userManualGoodsIDDic.Add(tradegoodsmodel.ID, true);
                }
            }

            //遍历所有非公式的交易商品，如果userManualGoodsIDDic中存在，则移除

            foreach (var layerGoodsSettingModel in listGoods)
            {
                // A goods that is still named by a non-formula layer is kept. Whatever stays in
                // the dictionary after this loop is removed.
                if (layerGoodsSettingModel.GoodsSetting.Source != eTradeGoodsSource.Formular)
                {
                    if (userManualGoodsIDDic.ContainsKey(layerGoodsSettingModel.LayerId))
                    {
                        userManualGoodsIDDic.Remove(layerGoodsSettingModel.LayerId);
                    }
                }

            }

            // Removing through RemoveTradeGoods keeps the tree in step, and promotes a sub node if
            // Main's goods is the one removed.
            foreach (var goodsSetting in userManualGoodsIDDic)
            {
                RemoveTradeGoods(goodsSetting.Key);
            }

            //3. 添加新的公式交易商品
            Log.Logger.Info(string.Format("PatternUnitMapping {0},根据策略重新构建图层数量:{1} Start...", DataObject.ShowName, listGoods.Count));
            // layerIndex counts every layer, formula layers included, and is used as a position in
            // DataObject.Goods. Example: with layers [U, F, U], the second user layer updates
            // Goods[2].
            int layerIndex = -1;
            foreach (var layerGoodsSettingModel in listGoods)
            {
                layerIndex++;
                if (layerGoodsSettingModel.GoodsSetting.Source == eTradeGoodsSource.User)
                {
                    // A user layer is not re-added. Only its setting is swapped in place at that
                    // list position.
                    UpdateGoodsSetting(layerIndex, layerGoodsSettingModel.GoodsSetting);
                    continue;
                }

                // Each non-user layer becomes a new goods whose ID is the LayerId. A formula goods
                // appended here goes to the end of the list.
                AppendTradeGoods(layerGoodsSettingModel.LayerId, layerGoodsSettingModel.GoodsSetting);

                
            }
            Log.Logger.Info(string.Format("PatternUnitMapping {0},根据策略重新构建图层数量:{1} End.", DataObject.ShowName, listGoods.Count));
        }

        /// <summary>
        /// Replaces settings purely by position. Layer i updates Goods[i], and layers beyond the
        /// list's length are ignored by UpdateGoodsSetting.
        /// </summary>
        public void UpdateTradeGoods(List<LayerGoodsSettingModel> listGoods)
        {
            Log.Logger.Info(string.Format("PatternUnitMapping;{0}({1}) Start...",DataObject.ShowName,listGoods.Count));
            int layerIndex = -1;
            foreach (var layerGoodsSettingModel in listGoods)
            {
                layerIndex++;
                UpdateGoodsSetting(layerIndex, layerGoodsSettingModel.GoodsSetting);
            }
            Log.Logger.Info(string.Format("PatternUnitMapping;{0}({1}) End", DataObject.ShowName,listGoods.Count));

        }

        /// <summary>
        /// Resets every goods field on Main to its empty default. GoodsID -1 marks "no goods", and
        /// Source falls back to User, so a following ClearUserGoods or ClearFormulaGoods check
        /// tests against User.
        /// </summary>
        public void ClearMainGoodsInfo()
        {
            Main.GoodsID = -1;
            Main.GoodsCode = string.Empty;
            Main.CodeId = 0;
            Main.GoodsAbbr = string.Empty;
            Main.GoodsCodeType = string.Empty;
            Main.DigitFormat = "f2";
            Main.GoodsMultiple = 1.0;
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
            Main.ChangeCPercent = 0.0;
            Main.DBaseAccountTotalLong = 0;
            Main.DBaseAccountTotalShort = 0;
            Main.BaseAccountRatio = 0.0;
            Main.LastPrice = 0.0;
            Main.Source = eTradeGoodsSource.User;
        }

        /// <summary>
        /// Returns the setting of the goods with that ID, or null when no goods has it.
        /// </summary>
        public GoodsSettingModel ReadGoodsSetting(int goodsid)
        {
            int index = DataObject.Goods.FindIndex(c => c.ID == goodsid);
            if (index != -1)
            {
                return DataObject.Goods[index].GoodsSetting;
            }

            return null;
        }

        /// <summary>
        /// Out-of-range indexes are ignored without error. After the setting is replaced, only
        /// TermDesc is pushed to the tree node found by goods id; other descriptions on the node
        /// are left as they were.
        /// </summary>
        public void UpdateGoodsSetting(int index, GoodsSettingModel goodsSettingModel)
        {
            if (index >= 0 && index < DataObject.Goods.Count)
            {
                var goodsModel = DataObject.Goods[index];
                goodsModel.GoodsSetting = goodsSettingModel;

                PatternBaseModel treeGoods = Main.ReadGoods(goodsModel.ID);
                if (treeGoods != null)
                {
                   treeGoods.TermDesc = goodsModel.TermDesc;
                }
            }
        }

        /// <summary>
        /// Adds a formula model and appends its code to Main's text. Example: "" becomes "A", then
        /// "A, B". Nothing checks whether the code is already present.
        /// </summary>
        public void AppendTradeFormular(CTacticSetting tacticsetting)
        {
            string spath = string.Empty;
            if (!string.IsNullOrEmpty(Main.Formular))
            {
                spath = ", ";
            }
            //更改 Main 的属性
            Main.Formular += spath + tacticsetting.Master.Code;
            //End
            var tradeformular = new TradeFormularModel(tacticsetting);
            DataObject.Formulars.Add(tradeformular);
        }

        //设置公式交易的参数设置信息（参数入参，该参数取值域，交易，优先设置）
        public void SetFormularParameterSetting(CTacticSetting tacticsetting)
        {
            // Matching uses string.Compare, which is case-sensitive and culture-aware. A code that
            // is not present makes the call a no-op.
            int index = DataObject.Formulars.FindIndex(c => string.Compare(c.Code, tacticsetting.Master.Code) == 0);
            if (index == -1)
            {
                return;
            }
            var models = DataObject.Formulars[index];
            models.TacticSetting = tacticsetting;
        }

        //移除交易公式
        public void RemoveTradeFormular(string tacticcode)
        {
            int index = DataObject.Formulars.FindIndex(c => string.Compare(c.Code, tacticcode) == 0);
            DataObject.Formulars.RemoveAt(index);

            // When the last formula is removed, the text is cleared and Main's strategy data is
            // cleared too.
            if (DataObject.Formulars.Count == 0)
            {
                Main.Formular = string.Empty;
                ClearTradeStrategyDatas();
                return;
            }

            //更改 Main 的属性
            var spath = new List<string>();
            // Otherwise the text is rebuilt from the remaining codes in list order, so the
            // separators stay consistent after a middle entry is removed.
            foreach (var formular in DataObject.Formulars)
            {
                spath.Add(formular.Code);
            }
            Main.Formular = string.Join(", ", spath);
            //End
        }

        /// <summary>
        /// Empties the formula text, the formula list and Main's strategy data together.
        /// </summary>
        public void ClearTradeFormular()
        {
            //更改 Main 的属性
            Main.Formular = string.Empty;
            //End
            DataObject.Formulars.Clear();
            ClearTradeStrategyDatas();
        }

        /// <summary>
        /// Returns the formula codes in list order.
        /// </summary>
        public List<string> ReadAllTradeFormular()
        {
            var list = new List<string>();
            foreach (var tacticsetting in DataObject.Formulars)
            {
                list.Add(tacticsetting.Code);
            }
            return list;
        }

        /// <summary>
        /// Uses the same string.Compare match as SetFormularParameterSetting and
        /// RemoveTradeFormular.
        /// </summary>
        public bool ExistTradeFormular(string tacticcode)
        {
            int index = DataObject.Formulars.FindIndex(c => string.Compare(c.Code, tacticcode) == 0);

            return (index != -1);
        }

        /// <summary>
        /// Writes a native status onto Main. During the three loading states, tradeFlag is shown as
        /// a percentage. In any other state it is read as a bit mask of ignore flags and turned
        /// into letters.
        /// </summary>
        public void UpdateTradeStatus(NativeAutoTradeStatus status)
        {
            // Example: goods loading with tradeFlag 45 gives StatusProcess "45%".
            if(status.loadStatus == NativeLoadStatus.LS_FLAG_GOODS_LOADING 
                || status.loadStatus == NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING
                 || status.loadStatus == NativeLoadStatus.LS_FLAG_FORMULAR_LOADING)
            {
                Main.StatusProcess = string.Format("{0}%", status.tradeFlag);
            }
            else
            {
                var ignoreFlags = (NativeAutoTradeFlag)status.tradeFlag;
                //flag ignore option B S H C     
                if ((ignoreFlags & NativeAutoTradeFlag.AT_FLAG_IGNORE_All) == NativeAutoTradeFlag.AT_FLAG_IGNORE_All)
                {
                    Main.IgnoreOption = "BSHC";
                }
                else
                {
                    // Letters are added in the fixed order B, S, H, C. Example: the buy and sell
                    // bits set give "BH".
                    var option = new List<char>();
                    if ((ignoreFlags & NativeAutoTradeFlag.AT_FLAG_IGNORE_BUY) == NativeAutoTradeFlag.AT_FLAG_IGNORE_BUY)
                    {
                        option.Add('B');
                    }
                    if ((ignoreFlags & NativeAutoTradeFlag.AT_FLAG_IGNORE_SELLSHORT) == NativeAutoTradeFlag.AT_FLAG_IGNORE_SELLSHORT)
                    {
                        option.Add('S');
                    }
                    if ((ignoreFlags & NativeAutoTradeFlag.AT_FLAG_IGNORE_SELL) == NativeAutoTradeFlag.AT_FLAG_IGNORE_SELL)
                    {
                        option.Add('H');
                    }
                    if ((ignoreFlags & NativeAutoTradeFlag.AT_FLAG_IGNORE_BUYTOCOVER) == NativeAutoTradeFlag.AT_FLAG_IGNORE_BUYTOCOVER)
                    {
                        option.Add('C');
                    }

                    Main.IgnoreOption = new string(option.ToArray());
                }
            }
            // UpdateStatus runs after the progress or ignore text is set, whichever branch ran.
            Main.UpdateStatus(status.loadStatus, status.note);
            //尽量减少无谓的同步持仓
            if (Main.DataObject != null && Main.DataObject.IsNeedSysncPosition && Main.DataObject.IsStatuAuto)
            {
                // The unit's flag is cleared before the monitor is asked, so repeated status
                // updates request a position sync check only once until the flag is set again.
                Main.DataObject.IsNeedSysncPosition = false;
                ServiceLocator.Current.GetInstance<IPositionMonitorService>().IsNeedCheckSyncPosition = true;
            }

            // Refreshes the auto-trade status, passing null for the accounts argument.
            Main.RefreshAutoTradeStatusWithAccounts(null);
        }

        /// <summary>
        /// Rebuilds the account binding list from native info. An entry with a null id sets the
        /// base-account rate. The other entries become selected bindings keyed by account id, and a
        /// later duplicate id overwrites an earlier one.
        /// </summary>
        public void UpdateBindAccounts(NativeTradeAccountBindingInfo[] infos)
        {
            var models = new Dictionary<InvestorAccountID, CTradeUnitAccountBinding>();
            if (infos != null)
            {
                foreach (var info in infos)
                {
                    if (info.id == null) //基础账户
                    {
                        DataObject.StrategyTradeSetting.BaseAccountSetting.Rate = info.rate;
                    }
                    else
                    {
                        var aid = new InvestorAccountID(info.id);
                        var model = new CTradeUnitAccountBinding(aid);
                        model.Selected = true;
                        model.Rate = info.rate;

                        models[aid] = model;
                    }

                }
            }

            // Earlier bindings that are missing from the native info are kept but set to
            // unselected, so their settings survive. A null infos argument leaves every earlier
            // binding unselected.
            foreach (var pre in DataObject.StrategyTradeSetting.AccountBindingList)
            {
                if (!models.ContainsKey(pre.AccountID))
                {
                    pre.Selected = false;
                    models[pre.AccountID] = pre;
                }
            }
            // The list is replaced as a whole, and then Main's account description is refreshed
            // from it.
            DataObject.StrategyTradeSetting.AccountBindingList = models.Values.ToList();
            Main.RefreshAccountDesc();
        }

        /// <summary>
        /// Shows a notice for a signal blink on one goods. The time comes from GeneratedTime
        /// through ClientUtils.LongDateToDateTimeWithMS.
        /// </summary>
        public void UpdateSignalBlink(TradeUnitSignalBlink tradeUnitSignalBlink)
        {
            // LayerIndex is compared with goods ids, which RecreateTradeGoods sets from layer ids.
            var codeseq = (int)tradeUnitSignalBlink.LayerIndex;
            string goodsDesc = string.Empty;

            if (Main.GoodsID == codeseq)
            {
                goodsDesc = Main.GoodsCode + "_" + Main.TermDesc;
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Commonly,
                                          string.Format("模式单元: {0}, 合约:{1}, 时间:{2:yyyy/MM/dd HH:mm:ss.fff} 发生信号闪烁！",
                                                        DataObject.ShowName, goodsDesc,
                                                        ClientUtils.LongDateToDateTimeWithMS(
                                                            tradeUnitSignalBlink.GeneratedTime)));
            }
            else
            {
                // For a non-Main id, the sub node supplies the code and term text. An id unknown
                // to the tree produces no message.
                var treegoodsmodel = Main.ReadSubGoods(codeseq);
                if (treegoodsmodel == null)
                {
                    return;
                }
                goodsDesc = treegoodsmodel.GoodsCode + "_" + treegoodsmodel.TermDesc;
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Commonly,
                                          string.Format("模式单元: {0}, 合约:{1}, 时间:{2:yyyy/MM/dd HH:mm:ss.fff} 发生信号闪烁！", DataObject.ShowName, 
                                          goodsDesc, ClientUtils.LongDateToDateTimeWithMS(tradeUnitSignalBlink.GeneratedTime)));
            }

        }

        /// <summary>
        /// Applies one native data snapshot, but only to goods ids listed in goodsidDic. The
        /// unit-level rates are written before the empty-Main check, so they update even when no
        /// goods is shown.
        /// </summary>
        public void UpdateTradeUnitData(NativeTradeUnitData tradeUnitData,Dictionary<int,bool> goodsidDic)
        {
            Main.MaxRetreat = tradeUnitData.maxDrawDownRate;
            Main.PositionProfit = tradeUnitData.positionProfitRate;
            Main.TodayProfit = tradeUnitData.todayProfitRate;
            Main.TotalProfit = tradeUnitData.totalProfitRate;
            int totalGoodsDicCount = goodsidDic.Count;
            int totalMatchCount = 0;

            if (Main.GoodsID == -1)
            {
                Log.Logger.Debug(string.Format("PatternUnitMapping.UpdateTradeUnitDataByGoodsDic, TradeUnit:{0}, MainGoods No Goods, Please Check!", DataObject.ShowName));
                return;
            }
            // Example: goodsidDic {3, 5} and sourceData codeSeq [1, 3, 5, 7]. Entry 1 is skipped,
            // 3 is matched (count 1), 5 is matched (count 2, which reaches 2 and breaks), and 7 is
            // never visited.
            foreach (var sourceTradeUnit in tradeUnitData.sourceData)
            {
                if (goodsidDic.ContainsKey(sourceTradeUnit.codeSeq))
                {
                    totalMatchCount++;
                    if (Main.GoodsID == sourceTradeUnit.codeSeq)
                    {
                        Main.BaseAccountRatio = sourceTradeUnit.ratios;
                        Main.PositionLong = sourceTradeUnit.longPos;
                        Main.PositionShort = sourceTradeUnit.shortPos;
                        Main.DBaseAccountTotalLong = Math.Abs(sourceTradeUnit.longPosValue);
                        Main.DBaseAccountTotalShort = Math.Abs(sourceTradeUnit.shortPosValue);
                        // Maps the native trade status to a per-goods ownership status. Any other
                        // native value leaves the previous status in place.
                        switch (sourceTradeUnit.tradeStatusType)
                        {
                            case NativeTradeStatusType.kNotrade:
                                Main.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.None;
                                break;
                            case NativeTradeStatusType.kCurrentBarTrade:
                                Main.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.CurrentUnitOwner;
                                break;
                            case NativeTradeStatusType.kTodaytrade:
                                Main.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.OtherUnitOwner;
                                break;
                        }
                        UpdateTradeQuote(Main, sourceTradeUnit);
                    }
                    else
                    {
                        // If a listed id has no tree node, the method logs the current mapping,
                        // refreshes the unit-level position status from the full snapshot, and
                        // stops processing.
                        var treeGoodsModel = Main.ReadSubGoods(sourceTradeUnit.codeSeq);
                        if (treeGoodsModel == null)
                        {
                            Log.Logger.Info(string.Format("PatternUnitMapping.UpdateTradeUnitDataByGoodsDic, TradeUnit:{0}, Goods:{1} Not Exist Mapping, Please Check! Now Mapping Goods:{2}", DataObject.ShowName, sourceTradeUnit.codeSeq, Main.ReadAllSubGoodsDebugInfo()));
                            RefreshTradeUnitPositionStatus(tradeUnitData);
                            return;
                        }

                        UpdateTradeQuote(treeGoodsModel, sourceTradeUnit);

                        treeGoodsModel.BaseAccountRatio = sourceTradeUnit.ratios;
                        treeGoodsModel.PositionLong = sourceTradeUnit.longPos;
                        treeGoodsModel.PositionShort = sourceTradeUnit.shortPos;
                        treeGoodsModel.DBaseAccountTotalLong = Math.Abs(sourceTradeUnit.longPosValue);
                        treeGoodsModel.DBaseAccountTotalShort = Math.Abs(sourceTradeUnit.shortPosValue);
                        switch (sourceTradeUnit.tradeStatusType)
                        {
                            case NativeTradeStatusType.kNotrade:
                                treeGoodsModel.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.None;
                                break;
                            case NativeTradeStatusType.kCurrentBarTrade:
                                treeGoodsModel.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.CurrentUnitOwner;
                                break;
                            case NativeTradeStatusType.kTodaytrade:
                                treeGoodsModel.GoodsPostionStatus = EPatternUnitGoodsPostionStatus.OtherUnitOwner;
                                break;
                        }

                        // The match count is checked only after a sub node is updated.
                        if (totalMatchCount >= totalGoodsDicCount)
                        {
                            break;
                        }
                    }
                }
            }
            // The unit-level status is computed from every source entry, not only the matched
            // ones.
            RefreshTradeUnitPositionStatus(tradeUnitData);
        }

        /// <summary>
        /// Sets the unit's position status by priority. Any CurrentBarTrade entry wins, then any
        /// Todaytrade entry, otherwise None. Two separate passes make the higher-priority status
        /// win whatever the entry order.
        /// </summary>
        private void RefreshTradeUnitPositionStatus(NativeTradeUnitData tradeUnitData)
        {
            foreach (var sourceTradeUnit in tradeUnitData.sourceData)
            {
                if (sourceTradeUnit.tradeStatusType == NativeTradeStatusType.kCurrentBarTrade)
                {
                    Main.PatternUnitPostionStatus = EPatternUnitGoodsPostionStatus.CurrentUnitOwner;
                    return;
                }
            }

            foreach (var sourceTradeUnit in tradeUnitData.sourceData)
            {
                if (sourceTradeUnit.tradeStatusType == NativeTradeStatusType.kTodaytrade)
                {
                    Main.PatternUnitPostionStatus = EPatternUnitGoodsPostionStatus.OtherUnitOwner;
                    return;
                }
            }
            Main.PatternUnitPostionStatus = EPatternUnitGoodsPostionStatus.None;
        }


        /// <summary>
        /// Paged variant that updates entries start through start+count-1. Only the first page
        /// (start 0) writes the unit-level rates and tests for an empty Main. It updates positions
        /// and quotes but sets no position statuses.
        /// </summary>
        public void UpdateTradeUnitData(NativeTradeUnitData tradeUnitData, int start, int count)
        {
            if (start == 0)
            {
                Main.MaxRetreat = tradeUnitData.maxDrawDownRate;
                Main.PositionProfit = tradeUnitData.positionProfitRate;
                Main.TodayProfit = tradeUnitData.todayProfitRate;
                Main.TotalProfit = tradeUnitData.totalProfitRate;
                if (Main.GoodsID == -1)
                {
                    Log.Logger.Info(string.Format("PatternUnitMapping.UpdateTradeUnitData, TradeUnit:{0}, MainGoods No Goods, Please Check!", DataObject.ShowName));
                    return;
                }
            }

            int index = start;
            int maxCount = tradeUnitData.sourceData.Count;
            int end = start + count;
            // The range is clamped to the list length. Example: start 10, count 5 and 12 entries
            // give indices 10 and 11.
            for (; index < maxCount && index < end; index++)
            {
                NativeTradeUnitSourceData sourceTradeUnit = tradeUnitData.sourceData[index];

                if (Main.GoodsID == sourceTradeUnit.codeSeq)
                {
                    Main.BaseAccountRatio = sourceTradeUnit.ratios;
                    Main.PositionLong = sourceTradeUnit.longPos;
                    Main.PositionShort = sourceTradeUnit.shortPos;
                    Main.DBaseAccountTotalLong = Math.Abs(sourceTradeUnit.longPosValue);
                    Main.DBaseAccountTotalShort = Math.Abs(sourceTradeUnit.shortPosValue);

                    UpdateTradeQuote(Main, sourceTradeUnit);
                }
                else
                {
                    var treeGoodsModel = Main.ReadSubGoods(sourceTradeUnit.codeSeq);
                    if (treeGoodsModel == null)
                    {
                        Log.Logger.Info(string.Format("PatternUnitMapping.UpdateTradeUnitData, TradeUnit:{0}, Goods:{1} Not Exist Mapping, Please Check! Now Mapping Goods:{2}", DataObject.ShowName, sourceTradeUnit.codeSeq, Main.ReadAllSubGoodsDebugInfo()));
                        // An id with no tree node ends this page after logging. Later entries in
                        // the page are left unprocessed.
                        return;
                    }

                    UpdateTradeQuote(treeGoodsModel, sourceTradeUnit);

                    treeGoodsModel.BaseAccountRatio = sourceTradeUnit.ratios;
                    treeGoodsModel.PositionLong = sourceTradeUnit.longPos;
                    treeGoodsModel.PositionShort = sourceTradeUnit.shortPos;
                    treeGoodsModel.DBaseAccountTotalLong = Math.Abs(sourceTradeUnit.longPosValue);
                    treeGoodsModel.DBaseAccountTotalShort = Math.Abs(sourceTradeUnit.shortPosValue);
                }
            }

        }

        /// <summary>
        /// Copies only the begin, end and update times onto sub nodes for one page. It returns how
        /// many entries in the page have updateTime earlier than endTime, counted whether or not a
        /// node was found.
        /// </summary>
        public int UpdateTradeUnitDataOnlyTime(NativeTradeUnitData tradeUnitData, int start, int count)
        {
            int invalidCount = 0;

            int index = start;
            int maxCount = tradeUnitData.sourceData.Count;
            int end = start + count;
            for (; index < maxCount && index < end; index++)
            {
                NativeTradeUnitSourceData sourceTradeUnit = tradeUnitData.sourceData[index];

                if (sourceTradeUnit.updateTime < sourceTradeUnit.endTime)
                {
                    invalidCount++;
                }

                PatternTreeGoodsModel treeGoodsModel = Main.ReadSubGoods(sourceTradeUnit.codeSeq);

                // Nodes whose sample range was set from the UI keep their own times, the same rule
                // UpdateTradeQuote applies.
                if (treeGoodsModel != null && !treeGoodsModel.IsSampleRangeSetting)
                {
                    treeGoodsModel.BeginTime = sourceTradeUnit.beginTime;
                    treeGoodsModel.EndTime = sourceTradeUnit.endTime;
                    treeGoodsModel.UpdateTime = sourceTradeUnit.updateTime;
                }
            }
            return invalidCount;
        }

        /// <summary>
        /// Writes quote fields onto Main or a sub node. Progress, change percent and last price are
        /// always written. Bar count and times are written only when the range is not a UI-set
        /// sample range.
        /// </summary>
        private void UpdateTradeQuote(PatternBaseModel destModel, NativeTradeUnitSourceData quote)
        {
            destModel.KlineReqProgress = quote.klineReqProgress;
            destModel.ChangeCPercent = quote.changePercentageC;
            if (destModel.IsSampleRangeSetting)
            {
                //由UI界面设置的不能该值
            }
            else
            {
                // barCount is narrowed to int by an explicit cast.
                destModel.BarCount = (int) quote.barCount;
                destModel.BeginTime = quote.beginTime;
                destModel.EndTime = quote.endTime;
                destModel.UpdateTime = quote.updateTime;
            }
           
            destModel.LastPrice = quote.lastPrice;
        }

        /// <summary>
        /// Delegates to Main. Formula removal and formula clearing both call it.
        /// </summary>
        private void ClearTradeStrategyDatas()
        {
            Main.ClearTradeStrategyDatas();          
        }

        /// <summary>
        /// Switches a goods to another contract key. It replaces the trade and delegate settings
        /// with the category defaults, refreshes the model's descriptions, and then copies the
        /// code-related fields onto Main or onto the matching sub node. TermDesc and RangeDesc are
        /// not copied.
        /// </summary>
        public void UpdateGoodsModeCode(TradeGoodsModel model, GoodsKey goodskey, CategoryTradeSetting categoryTradeSetting)
        {
            // A new GoodsKey is built from the argument instead of storing the caller's instance.
            model.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(goodskey);
            model.GoodsSetting.TradeSetting.CopyFrom(categoryTradeSetting.DefaultTradeSetting, true, true, true);
            model.GoodsSetting.DelegateSetting.CopyFrom(categoryTradeSetting.DefaultDelegateSetting);
            model.RefreshDesc();
            if (Main.GoodsID == model.ID)
            {
                //更改 Main 的属性
                Main.GoodsCode = model.Code;
                Main.CodeId = model.GoodsSetting.GoodsKey.nCodeID;
                Main.GoodsAbbr = model.Abbr;
                Main.GoodsCodeType = model.CodeType;
                Main.DigitFormat = model.DigitFormat;
                Main.GoodsMultiple = model.GoodsMultiple;
                //End
            }
            else
            {
                var treegoodsmodel = Main.ReadSubGoods(model.ID);
                if (treegoodsmodel == null)
                {
                    return;
                }
                //更改 SubGoods 的属性
                treegoodsmodel.GoodsCode = model.Code;
                treegoodsmodel.CodeId = model.GoodsSetting.GoodsKey.nCodeID;
                treegoodsmodel.GoodsAbbr = model.Abbr;
                treegoodsmodel.GoodsCodeType = model.CodeType;
                treegoodsmodel.DigitFormat = model.DigitFormat;
                treegoodsmodel.GoodsMultiple = model.GoodsMultiple;
                //End
            }

        }

        //Add 2014/08/13 
        public void UpdateAlgoTemplateSetting(List<int> opgoodsidlist, CAlgorithmTradeTemplate setting)
        {
            // Applies the template to each goods that ReadSelectedGoodsList returns for the given
            // ids.
            foreach (var goodsmodel in DataObject.ReadSelectedGoodsList(opgoodsidlist))
            {
                goodsmodel.GoodsSetting.AlgoTradeSetting.UpdateTemplateSetting(setting);
            }
        }

        /// <summary>
        /// Copies a batch of settings onto the selected goods, with each part gated by its enable
        /// flag. Unit-level settings are applied first. Then each goods receives data, trade,
        /// chart, mapping, delegate, aim and algo settings and is mirrored onto its tree node.
        /// </summary>
        public void UpdateBatchSetting(List<int> opgoodsidlist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting setting)
        {
            if (enablesetting.EnableIgnore)
            {
                DataObject.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting.IgnoreSetting);
                Main.RefreshStatusEx();
            }
            if (enablesetting.EnableConfirm)
            {
                DataObject.ProgramTradeSetting.ExSetting.OrderUserConfirm =
                    setting.ExSetting.OrderUserConfirm;
            }

            if (enablesetting.EnableStrategyShowDialog)
            {
                DataObject.ProgramTradeSetting.ExSetting.StrategyShowDialog = setting.ExSetting.StrategyShowDialog;
            }
            if (enablesetting.EnableInitCapital)
            {
                DataObject.ProgramTradeSetting.UnitSetting.CopyFrom(setting.UnitSetting);
            }

            #region Check

            // Collects a description of each selected bound account that lacks algo-trade
            // privilege, without duplicates. This is checked only when algo settings are being
            // applied and switched on.
            var unselectedAccountList = new List<string>();

            if (enablesetting.EnableAlgo && goodssetting.AlgoTradeSetting.EnableAlgo)
            {
                foreach (var accountBindingModel in Main.DataObject.StrategyTradeSetting.AccountBindingList)
                {
                    if (accountBindingModel.Selected && accountBindingModel.AccountID != null)
                    {
                        if (!AuthenService.Instance.QryTradeAccountPrivilege(accountBindingModel.AccountID.Code,
                            (int)accountBindingModel.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false).Enable)
                        {
                            string desc = accountBindingModel.AccountID.Desc;
                            if (!unselectedAccountList.Exists(c => string.Compare(c, desc) == 0))
                                unselectedAccountList.Add(desc);
                        }
                    }
                }
            }

            #endregion

            // The range show values are computed once from the source setting and reused for every
            // goods. They stay null when only trade settings are copied or when the range is not
            // enabled.
            DataRangeShowValue rangeshowvalue = null;
            if (!enablesetting.OnlyTrade && enablesetting.EnableRange)
            {
                rangeshowvalue = goodssetting.DataRangeSetting.GetShowValue(false, 0);
            }

            // One account without privilege turns algo off for every selected goods in this batch.
            var algoNoPrevilige = unselectedAccountList.Count > 0;

            CAlgorithmTradeTemplate defaultAlgoTradeTemplate = null; //默认算法交易设置

            foreach (var goodsmodel in DataObject.ReadSelectedGoodsList(opgoodsidlist))
            {
                // With OnlyTrade set, the data, trade, chart, mapping, delegate and aim settings
                // are all skipped. The trade setting is otherwise always copied, with its own
                // three enable flags passed through.
                if (!enablesetting.OnlyTrade)
                {
                    //数据设置
                    if (enablesetting.EnableTerm)
                    {
                        goodsmodel.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                    }
                    if (enablesetting.EnableRange)
                    {
                        goodsmodel.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(goodssetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                    }
                    //交易设置
                    goodsmodel.GoodsSetting.TradeSetting.CopyFrom(goodssetting.TradeSetting, enablesetting.EnablePercent, enablesetting.EnableService,enablesetting.EnableSlipPoint);
                    //图形设置
                    if (enablesetting.EnableFormerRights)
                    {
                        goodsmodel.GoodsSetting.KChartGoodsDataSetting.FormerRights = goodssetting.KChartGoodsDataSetting.FormerRights;
                    }
                    if (enablesetting.EnableKChartData)
                    {
                        goodsmodel.GoodsSetting.KChartGoodsDataSetting.eKChartDataRange =
                            goodssetting.KChartGoodsDataSetting.eKChartDataRange;
                    }
                    if (enablesetting.EnableCCSetting)
                    {
                        goodsmodel.GoodsSetting.KChartGoodsDataSetting.EnableCC =
                            goodssetting.KChartGoodsDataSetting.EnableCC;
                    }
                    if (enablesetting.EnableKCutSetting)
                    {
                        goodsmodel.GoodsSetting.KChartGoodsDataSetting.CopyKCutSetting(
                            goodssetting.KChartGoodsDataSetting);
                    }


                    //联动设置
                    if (enablesetting.EnableMapping)
                    {
                        // Each previously mapped goods key is passed to
                        // DeleteTradeUnitAlgoTemplateInfo before the mapping setting is replaced.
                        foreach (var mappingGoodsSetting in goodsmodel.GoodsSetting.MappingSetting.MappingGoods)
                        {
                            DeleteTradeUnitAlgoTemplateInfo(DataObject, mappingGoodsSetting.GoodsKey);
                        }
                        goodsmodel.GoodsSetting.MappingSetting.CopyFrom(goodssetting.MappingSetting);
                    }

                    //单笔设置
                    if (enablesetting.EnableDelegate)
                    {
                        goodsmodel.GoodsSetting.DelegateSetting.CopyFrom(goodssetting.DelegateSetting);
                    }

                    //止盈止损
                    if (enablesetting.EnableAim)
                    {
                        goodsmodel.GoodsSetting.AimSetting.CopyFrom(goodssetting.AimSetting);
                    }
                }

                //算法设置
                if (enablesetting.EnableAlgo)
                {
                    // The algo setting is copied with false as the second argument, and then
                    // EnableAlgo is decided from privilege and the source flag.
                    goodsmodel.GoodsSetting.AlgoTradeSetting.CopyFrom(goodssetting.AlgoTradeSetting, false);
                    goodsmodel.GoodsSetting.AlgoTradeSetting.EnableAlgo = !algoNoPrevilige && goodssetting.AlgoTradeSetting.EnableAlgo;
                    if (goodsmodel.GoodsSetting.AlgoTradeSetting.EnableAlgo && !goodsmodel.GoodsSetting.AlgoTradeSetting.HaveInited)
                    {
                        // The system default template is fetched from the service locator at most
                        // once per batch, and only for a goods that has algo enabled but not
                        // initialized.
                        if (defaultAlgoTradeTemplate == null)
                        {
                            defaultAlgoTradeTemplate =
                                 ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.AlgoCenterSetting
                                    .GetDefaultTemplateSetting().AlgorithmTradeTemplate;
                        }
                        goodsmodel.GoodsSetting.AlgoTradeSetting.UpdateTemplateSetting(defaultAlgoTradeTemplate);
                    }

                }
                goodsmodel.GoodsSetting = goodsmodel.GoodsSetting;  //强制更新

                // Main copies its display fields from the goods, while a sub node gets the whole
                // goods model assigned. When range values exist, both call SetRangeShowValues with
                // true.
                if (Main.GoodsID == goodsmodel.ID)
                {
                    //更改 Main 的属性
                    Main.GoodsID = goodsmodel.ID;
                    Main.GoodsCode = goodsmodel.Code;
                    Main.CodeId = goodsmodel.GoodsSetting.GoodsKey.nCodeID;
                    Main.GoodsAbbr = goodsmodel.Abbr;
                    Main.GoodsCodeType = goodsmodel.CodeType;
                    Main.DigitFormat = goodsmodel.DigitFormat;
                    Main.GoodsMultiple = goodsmodel.GoodsMultiple;
                    Main.TermDesc = goodsmodel.TermDesc;
                    Main.RangeDesc = goodsmodel.RangeDesc;
                    Main.EnableAlgoDesc = goodsmodel.EnableAlgoDesc;
                    if (rangeshowvalue != null)
                    {
                        Main.SetRangeShowValues(rangeshowvalue, true);
                    }
                    //End
                }
                else
                {
                    var treegoodsmodel = Main.ReadSubGoods(goodsmodel.ID);
                    if (treegoodsmodel == null)
                    {
                        return;
                    }
                    treegoodsmodel.GoodsModel = goodsmodel;
                    if (rangeshowvalue != null)
                    {
                        treegoodsmodel.SetRangeShowValues(rangeshowvalue, true);
                    }
                }
            }

            // Runs after the loop and names every account without privilege in one notice.
            if (algoNoPrevilige)
            {
                ClientMessage.ShowMessage("无算法交易权限", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Commonly, string.Format("模式单元{0}绑定的交易账户:{1} 没有算法交易权限，启动失败!", Main.FileName, string.Join(",", unselectedAccountList)));

            }
        }

        //同步按照周期时长
        public Dictionary<int, NativeDataRange> SyncByMainRange(List<int> opgoodsidlist)
        {
            // Copies the range of the first goods in the list onto the other selected user goods.
            // It returns the native range of each goods whose range actually changed, keyed by
            // goods id, and returns an empty dictionary when there are no goods.
            var changedRanges = new Dictionary<int, NativeDataRange>();
            TradeGoodsModel mgoodsmodel = DataObject.Goods.FirstOrDefault();
            if (mgoodsmodel == null)
            {
                return changedRanges;
            }
            var mdatarange = mgoodsmodel.GoodsSetting.DataRangeSetting.DataRange;

            // The reference goods' sample settings are refreshed first, so the show values
            // computed next match its current range.
            mgoodsmodel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();      //更新Main的样本数
            var rangeshowvalue = mgoodsmodel.GoodsSetting.DataRangeSetting.GetShowValue(false, 0); //为了更新 PatternTreeUnitModel 的 BarCount

            foreach (var goodsmodel in DataObject.ReadSelectedGoodsList(opgoodsidlist))
            {
                // The reference goods itself and all formula goods are skipped. Goods whose range
                // already matches are skipped by CheckChange.
                if (mgoodsmodel == goodsmodel || goodsmodel.Source == eTradeGoodsSource.Formular)
                    continue;//Processd
                if (!goodsmodel.GoodsSetting.DataRangeSetting.DataRange.CheckChange(mdatarange, EDataRangeCopyFlag.Range))
                    continue;


                goodsmodel.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(mdatarange, EDataRangeCopyFlag.Range);
                 goodsmodel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();      //更改Sample数
                 goodsmodel.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

                 // Dictionary.Add throws if the same id appears twice among the selected goods.
                 changedRanges.Add(goodsmodel.ID, goodsmodel.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(goodsmodel.GoodsSetting.KChartGoodsDataSetting, false, true));

                goodsmodel.RangeDesc = goodsmodel.GoodsSetting.DataRangeSetting.DataRange.RangeDesc;

                // The reference goods' show values are applied to the tree with true, on Main or
                // on the matching sub node. The sub node is skipped if it is missing.
                if (Main.GoodsID == goodsmodel.ID)
                {
                    Main.RangeDesc = goodsmodel.RangeDesc;
                    if (rangeshowvalue != null)
                    {
                        Main.SetRangeShowValues(rangeshowvalue, true);
                    }
                }
                else
                {
                    var treegoodsmodel = Main.ReadSubGoods(goodsmodel.ID);
                    if (treegoodsmodel != null)
                    {
                        treegoodsmodel.RangeDesc = goodsmodel.RangeDesc;
                        if (rangeshowvalue != null)
                        {
                            treegoodsmodel.SetRangeShowValues(rangeshowvalue, true);
                        }
                    }
                }
            }

            return changedRanges;
        }

        //当添加一个Alog Template 对应的交易策略，需要把全部的算法交易状态置为 False
        //因为添加基于阿尔法策略的模式单元需要重启模式所有交易单元
        public void SetAllGoodsAlgoDescFalse()
        {
            // Builds the text for a false flag and lets Main put it on every goods it shows.
            var enablealgostr = NormalCommon.GetBoolFlagString(false);
            Main.SetAllGoodsAlgoDescFalse(enablealgostr);
        }

        /// <summary>
        /// Called from UpdateBatchSetting with the unit and each previously mapped goods key,
        /// before the mapping setting is replaced.
        /// </summary>
        public void DeleteTradeUnitAlgoTemplateInfo(PatternUnitModel tradeUnit, GoodsKey goodsKey)
        {
        }

    }
}
