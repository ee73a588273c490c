/*
 * A WinForms dialog body and its view model let the user pick trade units from a read-only grid
 * and, optionally, choose whether they cover, append to or delete from the target. A caller fills
 * the view model through Reset before the control loads. On load the grid is bound to
 * ViewModel.TradeUnits and the radio buttons are set from AddType. OK writes the grid selection
 * back as bSelected flags, stores the chosen AddType and closes the host form with
 * DialogResult.OK. Cancel only sets DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities;
using System.Collections.ObjectModel;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Entities.TradeUnit;
using TradeUnit = ZenleTec.Modules.Entities.TradeUnit;
using System.Linq.Expressions;

namespace BriviVik.Modules.KChart.Views
{

    public partial class ApplyToTradeUnitsUC : UserControl
    {
        public ApplyToTradeUnitsViewModel ViewModel { get; private set; } = new ApplyToTradeUnitsViewModel();

        public ApplyToTradeUnitsUC()
        {
            InitializeComponent();
            this.Load += new EventHandler(this.UserControl_Load);

            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        private void UserControl_Load(object sender, EventArgs e)
        {
            // Detaching the handler keeps this setup from running a second time.
            this.Load -= new EventHandler(this.UserControl_Load);

            // InfoHeader is read only here, so Reset must run before the control loads for the
            // caption to change.
            colInfo.Caption = ViewModel.InfoHeader;


            BriviVik.Modules.Common.DevWfHelper.InitGridControl(gcDatas, false, "", "", false, true);

            gvDatas.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvDatas.OptionsView.ShowFooter = false;
            gvDatas.OptionsView.ColumnAutoWidth = true;
            gcDatas.DataSource = ViewModel.TradeUnits;
            // No row starts selected, because OK treats exactly the selected rows as chosen.
            gvDatas.ClearSelection();


            if (ViewModel.AddTypeVisible)
            {
                switch (ViewModel.AddType)
                {
                    case TradeUnit.EAddType.Cover:
                        rbCover.Checked = true;
                        break;
                    case TradeUnit.EAddType.Delete:
                        rbRemove.Checked = true;
                        break;
                    // For Add, the append button keeps the checked state the designer gives it.
                    default:
                        break;
                }
            }
            else
            {
                rbAppend.Visible = rbRemove.Visible = rbCover.Visible = false;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Every flag is reset first, so a unit not selected now ends up false even if it was
            // true before.
            foreach (TradeUnitIDNamePair pair in ViewModel.TradeUnits)
            {
                pair.bSelected = false;
            }

            foreach (int rowHandle in gvDatas.GetSelectedRows())
            {
                TradeUnitIDNamePair pair = gvDatas.GetRow(rowHandle) as TradeUnitIDNamePair;
                // The `as` cast yields null for any row that is not a TradeUnitIDNamePair, and
                // such rows are skipped.
                if (pair != null)
                {
                    pair.bSelected = true;
                }
            }

            // With the buttons hidden, AddType keeps the value passed to Reset.
            if (ViewModel.AddTypeVisible)
            {
                if (rbCover.Checked)
                {
                    ViewModel.AddType = TradeUnit.EAddType.Cover;
                }
                else if (rbRemove.Checked)
                {
                    ViewModel.AddType = TradeUnit.EAddType.Delete;
                }
                else
                {
                    ViewModel.AddType = TradeUnit.EAddType.Add;
                }
            }

            FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            FindForm().DialogResult = DialogResult.Cancel;
        }

    }



    #region ViewModel
    [Export(typeof(ApplyToTradeUnitsViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class ApplyToTradeUnitsViewModel : DocumentModuleViewModel
    {
        [ImportingConstructor]
        public ApplyToTradeUnitsViewModel()
        {
            TradeUnits = new ObservableCollection<TradeUnitIDNamePair>();
            AddTypeVisible = true;
            EnableSetTrade = false;
        }

        public void Reset(List<TradeUnitIDNamePair> lsPairs, bool bTactic,
            TradeUnit.EAddType addType = TradeUnit.EAddType.Add, bool bAddVisible = true)
        {
            AddType = addType;
            AddTypeVisible = bAddVisible;
            // For example, Reset(list, true) gives the caption "公式应用列表", and false keeps "商品信息".
            InfoHeader = bTactic ? "公式应用列表" : "商品信息";
            TradeUnits.Clear();
            foreach (TradeUnitIDNamePair pair in lsPairs)
            {
                // Each entry is a new instance built from the caller's pair, so flags set by OK
                // land on these copies rather than on the objects in lsPairs.
                TradeUnits.Add(new TradeUnitIDNamePair(pair));
            }
        }

        public ObservableCollection<TradeUnitIDNamePair> TradeUnits { get; private set; }

        public TradeUnit.EAddType AddType
        {
            get { return GetProperty(() => AddType); }
            set { SetProperty(() => AddType, value); }
        }

        public string InfoHeader
        {
            get { return GetProperty(() => InfoHeader); }
            set { SetProperty(() => InfoHeader, value); }
        }

        public bool EnableSetTrade
        {
            get { return GetProperty(() => EnableSetTrade); }
            set { SetProperty(() => EnableSetTrade, value); }
        }

        public bool AddTypeVisible
        {
            get { return GetProperty(() => AddTypeVisible); }
            set { SetProperty(() => AddTypeVisible, value); }
        }
    }
    #endregion

}
