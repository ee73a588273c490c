/*
 * A WinForms user control that edits the TimeScreenModel of a view model resolved from the service
 * locator. The constructor builds the controls, resolves the view model and binds the check boxes,
 * date, term, mark and quote title to the model in both directions. The two radio groups are not
 * bound: OnLoad sets them from the model, and their CheckedChanged handlers write enum values back
 * to it. OK and Cancel set the DialogResult of the hosting form.
 */
using DevExpress.Mvvm;
using System;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.StockUnit;

namespace BriviVik.Modules.TradeUnit.Views.ScreenGoodsSubItems
{
	using Microsoft.Practices.ServiceLocation;
    using ZenleTec.Modules.Entities.TradeUnit;

    public partial class ScreenGoodsTimeSettingUC : UserControl
    {
        public ScreenGoodsTimeSettingViewModel ControlMode { get; private set; }

        public ScreenGoodsTimeSettingUC()
        {
            this.InitializeComponent();
            // The order matters: InitializeComponent must create the controls and the view model
            // must exist before BindData reads ControlMode.TimeScreenModel.
            this.ControlMode = ServiceLocator.Current.GetInstance<ScreenGoodsTimeSettingViewModel>();
            this.BindData();

            ControlAppearance.ControlAutoSize(this, false, false, true, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Setting Checked here raises the CheckedChanged handlers below, which write the
            // matching value back to the model. An unrecognised end type falls back to the first
            // button (ApplyTime).
            switch (this.ControlMode.TimeScreenModel.TimeEndType)
            {
                case EScreenGoodsTimeEndType.ApplyTime:
                    this.timeradioBtn1.Checked = true;
                    break;
                case EScreenGoodsTimeEndType.WholeTime:
                    this.timeradioBtn2.Checked = true;
                    break;
                case EScreenGoodsTimeEndType.HalfTime:
                    this.timeradioBtn3.Checked = true;
                    break;
                default:
                    this.timeradioBtn1.Checked = true;
                    break;
            }

            // Cover selects the replace button, and Append or any other value selects append.
            switch (this.ControlMode.TimeScreenModel.CustQuoteDataAddMode)
			{
                case ScreenResultCustQuoteDataAddMode.Cover:
                    this.radioBtnReplace.Checked = true;
                    break;
                case ScreenResultCustQuoteDataAddMode.Append:
                    this.radioBtnAppend.Checked = true;
                    break;
                default:
                    this.radioBtnAppend.Checked = true;
                    break;
            }
        }

        private void BindData()
        {
            // OnPropertyChanged pushes each edit to the model as soon as the control property
            // changes, rather than waiting for validation.
            this.enableTimeCheckBox.DataBindings.Add("Checked", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.EnableTime), false, DataSourceUpdateMode.OnPropertyChanged);
            // The whole time-setting grid is enabled only while the check box is ticked, and Never
            // keeps the grid from writing back to the check box.
            this.tplTimeSetting.DataBindings.Add("Enabled", this.enableTimeCheckBox, "Checked", false, DataSourceUpdateMode.Never);

            this.edtStartTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            // CustomFormat only takes effect once Format is Custom, and it shows seconds as well
            // as the date.
            this.edtStartTime.Format = DateTimePickerFormat.Custom;
            this.edtStartTime.DataBindings.Add("Value", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.StartTime), false, DataSourceUpdateMode.OnPropertyChanged);
            // The designer sets no Minimum or Maximum on edtTerm, so the NumericUpDown default
            // range of 0 to 100 applies.
            this.edtTerm.DataBindings.Add("Value", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.TermMin), false, DataSourceUpdateMode.OnPropertyChanged);

            // Display and value members are set before DataSource, so the list binds showing each
            // item's Value and selecting by its Key, which maps to RemarkID.
            this.cmbMark.DisplayMember = "Value";
            this.cmbMark.ValueMember = "Key";
            this.cmbMark.DataSource = this.ControlMode.CodeMarkIDList;
            // DropDownList stops the user typing in the combo box, and free text goes to txtMark,
            // which is bound to RemarkDesc.
            this.cmbMark.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMark.DataBindings.Add("SelectedValue", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.RemarkID), false, DataSourceUpdateMode.OnPropertyChanged);
            this.txtMark.DataBindings.Add("Text", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.RemarkDesc), false, DataSourceUpdateMode.OnPropertyChanged);

            // The designer makes this text box read-only, so the title shown changes only through
            // the model.
            this.textBoxTargetQuotesType.DataBindings.Add("Text", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.SelectedCustQuoteTitle), false, DataSourceUpdateMode.OnPropertyChanged);
            this.chkPushMobile.DataBindings.Add("Checked", this.ControlMode.TimeScreenModel, nameof(this.ControlMode.TimeScreenModel.IsPushMobile), false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void btnCustomBlocks_Click(object sender, EventArgs e)
        {
            // The null-conditional guards only ControlMode, not the command itself.
            this.ControlMode?.SelectQuotesTypeCmd.Execute(null);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown modally closes it with this result.
            this.FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.FindForm().DialogResult = DialogResult.Cancel;
        }

        private void radioBtnAppend_CheckedChanged(object sender, EventArgs e)
        {
            this.ControlMode.TimeScreenModel.CustQuoteDataAddMode = ScreenResultCustQuoteDataAddMode.Append;
        }

        private void radioBtnReplace_CheckedChanged(object sender, EventArgs e)
        {
            this.ControlMode.TimeScreenModel.CustQuoteDataAddMode = ScreenResultCustQuoteDataAddMode.Cover;
        }

        private void timeradioBtn1_CheckedChanged(object sender, EventArgs e)
        {
            this.ControlMode.TimeScreenModel.TimeEndType = EScreenGoodsTimeEndType.ApplyTime;
        }

        private void timeradioBtn2_CheckedChanged(object sender, EventArgs e)
        {
            this.ControlMode.TimeScreenModel.TimeEndType = EScreenGoodsTimeEndType.WholeTime;
        }

        private void timeradioBtn3_CheckedChanged(object sender, EventArgs e)
        {
            this.ControlMode.TimeScreenModel.TimeEndType = EScreenGoodsTimeEndType.HalfTime;
        }
    }
}
