using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Utils;
using System.ComponentModel.Composition;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using DevExpress.XtraGrid.Columns;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using BriviVik.Modules.TradeUnit.Resources;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using BriviVik.Common.Services;
using BriviVik.Modules.Entities;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;


namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {

        public List<GoodsKey> ReadSelectedGoodsList()
        {
            // Only loaded trading units are considered. A null return, rather than an empty list,
            // tells the caller that the user has already been told nothing was selected.
            List<CTradeUnitSelectedGoods> selectedGoodsList = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList<CTradeUnitSelectedGoods>();
            if (selectedGoodsList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return null;
            }
            // The dictionary serves as a set, so an instrument chosen in several units appears
            // once, in first-seen order.
            Dictionary<GoodsKey, bool> allGoodsKeyDic = new Dictionary<GoodsKey, bool>();
            foreach (CTradeUnitSelectedGoods selectedGoods in selectedGoodsList)
            {
                Dictionary<int, GoodsKey> goodsKeyDic = ReadGoodsKeyDicOnTradeUnit(selectedGoods.PatternUnit);
                foreach (int goodsId in selectedGoods.SelectedGoodsIDList)
                {
                    // Selected IDs that no longer match any goods in the unit are skipped
                    // silently.
                    if (!goodsKeyDic.ContainsKey(goodsId))
                    {
                        continue;
                    }
                    GoodsKey key = goodsKeyDic[goodsId];
                    if (!allGoodsKeyDic.ContainsKey(key))
                    {
                        allGoodsKeyDic.Add(key, true);
                    }
                }
            }
            return allGoodsKeyDic.Keys.ToList();
        }

        private Dictionary<int, GoodsKey> ReadGoodsKeyDicOnTradeUnit(PatternUnitModel tradeUnit)
        {
            Dictionary<int, GoodsKey> goodsKeyDic = new Dictionary<int, GoodsKey>();
            foreach (TradeGoodsModel goodsModelItem in tradeUnit.Goods)
            {
                // If a unit lists the same goods ID twice, the first entry's key wins.
                if (!goodsKeyDic.ContainsKey(goodsModelItem.ID))
                {
                    goodsKeyDic.Add(goodsModelItem.ID, goodsModelItem.GoodsSetting.GoodsKey);
                }
            }
            return goodsKeyDic;
        }

        /// <summary>
        /// Adds the instruments to the custom watch list, then puts the trading-unit note into mark
        /// slot 1 of each instrument's comment.
        /// </summary>
        public void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            List<NativeCodeID> listCodeId = new List<NativeCodeID>();
            List<long> listNCodeId = new List<long>();
            Dictionary<long, string> dic = new Dictionary<long, string>();
            foreach (var item in listGoods)
            {
                listCodeId.Add(item.ConvertToCodeID());
                listNCodeId.Add(item.nCodeID);
                // Add throws on a repeated code ID, so listGoods must hold no duplicate
                // instruments; the output of ReadSelectedGoodsList meets this.
                dic.Add(item.nCodeID, "交易单元");
            }
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, listCodeId);
            List<CodeCommentEntity> lstComment = CodeMarkHelper.GetCodeComments(listNCodeId);
            foreach (CodeCommentEntity item in lstComment)
            {
                // Only comments for the instruments just added get the mark. Other returned
                // comments are saved unchanged.
                if (dic.ContainsKey(item.CodeID))
                    item.SetMark(1, dic[item.CodeID]);
            }
            CodeMarkHelper.SaveCodeComments(lstComment);
        }
        
        #region private method


        private void SetExpandImage(bool expand)
        {
            if (expand)
            {
                ExpandImage = TradeUnitConst.ExpandImage;
            }
            else
            {
                ExpandImage = TradeUnitConst.CollapseImage;
            }
        }
        
        #endregion
        
        #region Command Methods

        private void MaxWindow_Executed()
        {
        }

        private void OpenSummaryRpt_Executed()
        {
        }

        private void TimerOptimizeTaskSetting_Executed()
        {
            ShowTimerOptimizeTaskSetting();
        }

        private void ShowTimerOptimizeTaskSetting()
        {
        }

        private void AppendTimerOptimizeTask_Executed()
        {

        }




        #endregion



        #region use tactic

        private bool CheckExistsTacticInTradeUnit(PatternUnitModel item,List<string> tacticCodes)
        {
            if (!item.Loaded)
            {
                return false;
            }
            foreach (TradeFormularModel formularModelItem in item.Formulars)
            {
                if (tacticCodes.Exists(c => { return c.Equals(formularModelItem.Code); }))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Answers whether any loaded unit uses one of the asked strategy codes. A positive answer
        /// already set by another handler is left as it is.
        /// </summary>
        private void HandleAskLoadedTactics(object sender, AskLoadedTacticEventArgs arg)
        {
            if (arg.bLoaded || arg.TacticCodes == null || arg.TacticCodes.Count < 1)
            {
                return;
            }
            foreach (PatternTreeUnitModel item in TradeUnits)
            {
                if (item.DataObject.Loaded && CheckExistsTacticInTradeUnit(item.DataObject, arg.TacticCodes))
                {
                    arg.bLoaded = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Reloads or removes the changed strategies in every loaded trading unit that uses one of
        /// them, then restarts auto trading on the affected units that were auto-starting.
        /// </summary>
        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {

            if (arg.Tactics == null || arg.Tactics.Count < 1)
            {
                return;
            }
            #region 查找交易单元

            // The caller may pass its own unit list; if it is not a List of tree units, every
            // loaded unit on this screen is used instead.
            List<PatternTreeUnitModel> allExistsUnits = arg.AllUnits as List<PatternTreeUnitModel>;
            if (allExistsUnits == null)
            {
                allExistsUnits = TradeUnits.Where(c => c.DataObject.Loaded).ToList();
            }
            if (allExistsUnits.Count < 1)
            {
                return;
            }
             

            #endregion

            List<string> existsCodes = arg.Tactics.Select(c => c.Code).ToList();
            List<PatternUnitModel> startingUnitList = new List<PatternUnitModel>();
            List<CTacticSetting> toExchangeTacticFormulars = new List<CTacticSetting>();
            #region 替换交易单元中对应的公式
            foreach (PatternTreeUnitModel patternTreeItem in allExistsUnits)
            {
                if (!CheckExistsTacticInTradeUnit(patternTreeItem.DataObject, existsCodes))
                {
                    continue;
                }
                // Units are recorded for restart before any removal or replacement, so a unit that
                // loses its strategy still gets restarted.
                if (patternTreeItem.AutoStarting)
                {
                    startingUnitList.Add(patternTreeItem.DataObject);
                }

                #region 如果是移除模式
                // In remove mode every given code is removed from the unit and the replacement
                // step is skipped.
                if (arg.IsRemove)
                {
                    foreach (string code in existsCodes)
                    {
                        PatternHighFreqService.RemoveTradeFormular(patternTreeItem.DataObject, code);
                    }
                    continue;
                }
                #endregion
                #region

                // The list is reused for each unit, so it must be cleared here or the previous
                // unit's settings would be written into this one.
                toExchangeTacticFormulars.Clear();
                foreach (TradeFormularModel tacticItem in patternTreeItem.DataObject.Formulars)
                {
                    // Formulas whose code is not among the changed strategies keep their current
                    // setting, so the cover call rewrites the full formula list in its original
                    // order.
                    CFuncModel funcModel = arg.Tactics.Find(c => { return string.Compare(c.Code, tacticItem.Code) == 0; });
                    if (funcModel == null)
                    {
                        toExchangeTacticFormulars.Add(tacticItem.TacticSetting);
                        continue;
                    }
                    // A fresh default setting is built from the new definition, and only
                    // parameters whose names still exist keep their old values. Renamed or new
                    // parameters take the defaults, and dropped ones are discarded.
                    CTacticSetting defSetting = new CTacticSetting(funcModel, true);
                    foreach (CTacticsParameter param in defSetting.Parameters)
                    {
                        CTacticsParameter findParam = tacticItem.TacticSetting.Parameters.Find(c => { return string.Compare(c.Name, param.Name) == 0; });
                        if (findParam != null)
                        {
                            param.Value = findParam.Value;
                        }
                    }
                    toExchangeTacticFormulars.Add(defSetting);
                }
                PatternHighFreqService.CoverTradeFormular(patternTreeItem.DataObject, toExchangeTacticFormulars);
                #endregion
            }
            #endregion
            // Restart runs once, after all units have been updated, and only when at least one
            // affected unit was auto-starting.
            if (startingUnitList.Count > 0)
            {
                PatternHighFreqService.StartAutoTrade(startingUnitList,true);
            }

        }

        #endregion

        #region Auto Trade Order Confirm


        private void ProgramTradeService_OrderConfirm(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAutoTradeOrderConfirmView();
        }
        #endregion
    }
}
