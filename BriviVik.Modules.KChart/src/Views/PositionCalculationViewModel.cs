/*
 * Runs a position and profit calculation through an injected IPositionCalculationService on one
 * PositionCalculation held as Calculation. Loading asks the service to reset it. Editing Fund,
 * CalculationMode or LotsOrLeverage writes the value into Calculation and has the service
 * recompute it with Lots_Leverage_Co_Transform. The calculation command has the service work out
 * the profit, after which ProfitDesc shows it.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.KChart;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    [Export(typeof(PositionCalculationViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionCalculationViewModel : LanroVik.TBViewModel, IDocumentContent
    {
        private IPositionCalculationService m_service;

        /// <summary>
        /// MEF supplies the service; a null one throws ArgumentNullException at construction.
        /// </summary>
        [ImportingConstructor]
        public PositionCalculationViewModel(IPositionCalculationService PositionCalculationService)
        {
            if (PositionCalculationService == null)
            {
                throw new ArgumentNullException("PositionCalculationService");
            }
            this.m_service = PositionCalculationService;
            Calculation = new PositionCalculation();
            CalculationCommand = new DelegateCommand(Calculation_Executed);
            CloseCommand = new DelegateCommand(Close_Executed);
            LoadedCommand = new DelegateCommand(Loaded_Executed);
        }

        public PositionCalculation Calculation { get { return GetProperty(() => Calculation); } set { SetProperty(() => Calculation, value); } }

        /// <summary>
        /// False until the first calculation, which keeps ProfitDesc empty before any profit has
        /// been worked out.
        /// </summary>
        private bool workOut = false;

        public DelegateCommand LoadedCommand { get; set; }

        public DelegateCommand CalculationCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public void Loaded_Executed()
        {
            // An empty or null string from the reset counts as success and refreshes the bindings
            // on Calculation; any other string leaves the view unchanged.
            string result = m_service.ResetPositionCalculation(Calculation);
            if (string.IsNullOrEmpty(result))
            {
                RaisePropertyChanged(() => Calculation);
            }
        }

        public void Calculation_Executed()
        {
            m_service.WorkOutProfit(Calculation);
            workOut = true;
            RaisePropertyChanged(() => ProfitDesc);
        }

        /// <summary>
        /// Either owner may be absent; each one present is asked to close, the document owner
        /// first.
        /// </summary>
        public void Close_Executed()
        {
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
            if (ViewOwner != null)
            {
                ViewOwner.InvokeClose();
            }
        }

        /// <summary>
        /// Each read builds a new list from the enum through NormalCommon.ToList.
        /// </summary>
        public IList<KeyValuePair<Enum, string>> CalculationModes
        {
            get { return NormalCommon.ToList(typeof(ECalculationMode)); }
        }

        public IList<KeyValuePair<Enum, string>> Sales
        {
            get { return NormalCommon.ToList(typeof(ESaleType)); }
        }

        public string ProfitDesc
        {
            get
            {
                // With a culture using two decimal digits, a profit of 12.5 shows as "盈亏:12.50".
                return workOut ? string.Format("盈亏:{0:F}", Calculation.profit) : string.Empty;
            }
        }

        public double Fund
        {
            get { return Calculation.Fund; }
            // The change is raised before the service recomputes, so any other values the service
            // changes are not announced here.
            set
            {
                Calculation.Fund = value;
                RaisePropertyChanged(() => Fund);
                m_service.Lots_Leverage_Co_Transform(Calculation);
            }
        }

        public ECalculationMode CalculationMode
        {
            get { return Calculation.CalculationMode; }
            set
            {
                Calculation.CalculationMode = value;
                RaisePropertyChanged(() => CalculationMode);
                m_service.Lots_Leverage_Co_Transform(Calculation);
            }
        }

        public double LotsOrLeverage
        {
            get { return Calculation.LotsOrLeverage; }
            set
            {
                // Rounded to two decimals before storing, so 1.234 becomes 1.23 before the service
                // recomputes.
                Calculation.LotsOrLeverage = System.Math.Round(value, 2);
                RaisePropertyChanged(() => LotsOrLeverage);
                m_service.Lots_Leverage_Co_Transform(Calculation);
            }
        }
        /// <summary>
        /// 文档所有者
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        public object Title { get; private set; }

        public object ViewOwner;
    }
}
