/*
 * Holds the current pattern trade unit. Each time it is set, the unit's goods are looked up and
 * the goods code ID is sent through the base SendCodeId. Any failure is logged and swallowed.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    public class PatternHighFreqCurrentTradeUint : BaseDocumentGangedViewModel
    {
        #region 属性
        /// <summary>
        /// 多交易单元
        /// </summary>
        public PatternBaseModel CurrentTradeUnit
        {
            get { return GetProperty(() => CurrentTradeUnit); }
            set
            {
                SetProperty(() => CurrentTradeUnit, value);
                // Runs after SetProperty, so the lookup reads the new value. It runs on every set.
                SendCodeId();
            }
        }
        #endregion

        #region 方法
        private void SendCodeId()
        {
            try
            {
                ZenleTec.Services.Model.GoodsProperty.GoodsKey goodsKey = null;
                // This requires a loaded data object and a GoodsID of at least zero. Otherwise
                // goodsKey stays null and nothing is sent.
                if (CurrentTradeUnit != null && CurrentTradeUnit.DataObject.Loaded && CurrentTradeUnit.GoodsID >= 0)
                {
                    TradeGoodsModel goodsModel = CurrentTradeUnit.DataObject.Goods.Find(c => c.ID == CurrentTradeUnit.GoodsID);
                    if (goodsModel == null)
                    {
                        return;
                    }

                    goodsKey = goodsModel.GoodsSetting.GoodsKey;
                }

                //传递codeId
                if (goodsKey == null)
                {
                    return;
                }

                base.SendCodeId(goodsKey.ConvertToCodeID(), false, null);
            }
            catch (Exception exp)
            {
                // Exceptions are not rethrown, so the setter has already stored the value when
                // this path is reached.
                CyvaNix.Log.Logger.Error("模式运行发生异常", exp);
            }
        }
        #endregion
    }
}
