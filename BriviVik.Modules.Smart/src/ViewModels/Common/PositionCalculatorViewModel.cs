/*
 * Works out position figures for one contract from its properties and latest tick price: market
 * value, leverage and number of contracts. Every formula starts from the same unit value,
 * FBigPointValue × NContractUnit × Last. The constructor and each linked CodeID message go through
 * InitData, which reloads both entities, re-subscribes to deep-level data changes, resets capital
 * and number, and then computes. Data-change events only reload the entities. NumToLeverCmd
 * switches mode, resets the inputs and recomputes market value alone. Cleanup removes the event
 * subscription.
 */
using DevExpress.Mvvm;
using System.Linq;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Interface;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.ViewModels.Common
{
    public class PositionCalculatorViewModel : BaseGangedViewModel
    {
        private TickDeepLevelEntity currentTickEntity;
        public TickDeepLevelEntity CurrentTickEntity
        {
            get { return currentTickEntity; }
            set
            {
                currentTickEntity = value;
                RaisePropertyChanged("CurrentTickEntity");
            }
        }

        private ContractPropertyEntity currentCpe;
        public ContractPropertyEntity CurrentCpe
        {
            get { return currentCpe; }
            set
            {
                currentCpe = value;
                RaisePropertyChanged("CurrentCpe");
            }
        }      

        private CalculatorEntity calcEntity = new CalculatorEntity();
        public CalculatorEntity CalculatorEntity
        {
            get { return calcEntity; }
            set
            {
                calcEntity = value;
                RaisePropertyChanged("CalculatorEntity");
            }
        }

        private DelegateCommand<CalculatorRule> numToLeverCmd;
        public DelegateCommand<CalculatorRule> NumToLeverCmd
        {
            get { return numToLeverCmd ?? (numToLeverCmd = new DelegateCommand<CalculatorRule>(NumToLeverCmdExecute)); }
        }

        /// <summary>
        /// Chooses InitData's direction: LeverToNum derives Number from Capital and Lever; any
        /// other value derives Lever from Number.
        /// </summary>
        public CalculatorRule CurrentPlaceOrderRule;

        /// <summary>
        /// The contract the data-change handler reads; InitData replaces it on each linked message.
        /// </summary>
        torsafen.NativeCodeID codeId;

        public PositionCalculatorViewModel(IPositionCalculator view,torsafen.NativeCodeID codeId)
            :base(view)
        {
            InitData(codeId);
        }

        private void InitData(torsafen.NativeCodeID codeId)
        {
            this.codeId = codeId;
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();
            CurrentCpe = codeId.GetContractPropertyEntity();

            // Removing before adding keeps a single subscription when InitData runs again for a
            // new contract.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -=
                MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged +=
                MarketDataDeepLevelData_DataDeepLevelDataChanged;

            // Capital and Number are reset on every InitData, including linked messages; Lever
            // keeps its previous value, which CalcNumberValue uses in LeverToNum mode.
            CalculatorEntity.Capital = 1000000;
            CalculatorEntity.Number = 1;

            if (CurrentPlaceOrderRule == CalculatorRule.LeverToNum)
            {
                CalcNumberValue();
            }
            else
            {
                CalcLeverValue();
            }
            CalcMarketValue();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Unsubscribing here stops the data center from calling this view model after cleanup.
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= 
                MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Messages of any other GangedType are ignored.
            if (gangedMsg.GangedType == GangedType.CodeID)
            {
                InitData(gangedMsg.ContractCodeId);
            }
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            // Uses the stored codeId and ignores the event args, so every change event reloads
            // both entities; the calculator values are not recomputed here.
            CurrentTickEntity = codeId.GetTickDeepLevelEntity();
            CurrentCpe = codeId.GetContractPropertyEntity();
        }

        private void NumToLeverCmdExecute(CalculatorRule optType)
        {
            CurrentPlaceOrderRule = optType;
            switch (optType)
            {
                // Each mode clears the value it will derive and sets the other input to 1; only
                // market value is recomputed here.
                case CalculatorRule.NumToLever:
                    CalculatorEntity.Lever = 0;
                    CalculatorEntity.Number = 1;
                    break;
                case CalculatorRule.LeverToNum:
                    CalculatorEntity.Number = 0;
                    CalculatorEntity.Lever = 1;
                    break;
                default:
                    break;
            }
            CalcMarketValue();
        }

        #region private method

        /// <summary>
        /// Example: FBigPointValue 10, NContractUnit 1, Last 3500, Number 2 gives 10 × 1 × 3500 × 2
        /// = 70000; a null Number sets MarketValue to null.
        /// </summary>
        public void CalcMarketValue()
        {
            if (CurrentCpe == null)
                return;

            double? marketV = null;
            if (CalculatorEntity.Number.HasValue)
            {
                marketV = CurrentCpe.FBigPointValue * CurrentCpe.NContractUnit * CurrentTickEntity.Last *
                    CalculatorEntity.Number.Value;
            }

            CalculatorEntity.MarketValue = marketV;
        }

        public void CalcLeverValue()
        {
            if (CurrentCpe == null)
                return;          

            // Lever starts at 0, so a null or zero Capital leaves it at 0 and avoids dividing by
            // zero.
            CalculatorEntity.Lever = 0;
            if (CalculatorEntity.Capital != null && !CalculatorEntity.Capital.Value.DoubleEquals(0))
            {
                // Example: unit value 35000, Number 2, Capital 1000000 gives 70000 / 1000000 =
                // 0.07; a null Number gives a null Lever through nullable arithmetic.
                CalculatorEntity.Lever =((CurrentCpe.FBigPointValue * CurrentCpe.NContractUnit * CurrentTickEntity.Last) * CalculatorEntity.Number) / CalculatorEntity.Capital;
            }
        }

        public void CalcNumberValue()
        {
            if (CurrentCpe == null)
                return;
            CalculatorEntity.Number = 0;
            var unitLast = CurrentCpe.FBigPointValue * CurrentCpe.NContractUnit * CurrentTickEntity.Last;
            if (!unitLast.DoubleEquals(0))
            {
                // Example: Capital 1000000, Lever 1, unit value 35000 gives about 28.57, which is
                // not rounded; a zero unit value leaves Number at 0.
                CalculatorEntity.Number = (CalculatorEntity.Capital * CalculatorEntity.Lever) / unitLast;
            }
        }
        #endregion
    }
}
