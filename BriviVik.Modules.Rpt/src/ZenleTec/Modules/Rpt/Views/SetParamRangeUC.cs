/*
 * Edits one parameter's optimisation settings through data bindings to a SetParamRangeViewModel.
 * The sequence type chosen in the combo box decides, through the view model's visibility
 * properties, which of the arithmetic, geometric, Fibonacci, custom-list or progressive panels is
 * shown. BindData wires every editor once, when the control loads, so ViewModel must be assigned
 * and a form must host the control by then. The OK, Cancel and Restore buttons only execute
 * view-model commands and, for OK and Cancel, set the hosting form's DialogResult. When that form
 * closes, the control detaches its mouse handlers and drops its ViewModel reference.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class SetParamRangeUC : UserControl
    {
        /// <summary>
        /// Holds the spin editor the pointer most recently entered, or null once a mouse-up has
        /// consumed it. It is static, so every instance of this control shares this one slot.
        /// </summary>
        private static object lastSpinEdit = null;

        /// <summary>
        /// Must be set before the control loads, because BindData reads it in OnLoad. The
        /// form-closed handler sets it back to null.
        /// </summary>
        public SetParamRangeViewModel ViewModel
        {
            get;
            set;
        }

        public SetParamRangeUC()
        {
            // Creates the designer fields. EnableAutoSelectAllOnFirstMouseUp subscribes to those
            // editors, so it has to run after this call.
            InitializeComponent();
            EnableAutoSelectAllOnFirstMouseUp();
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
        }

        /// <summary>
        /// Bindings are added here rather than in the constructor, so a ViewModel assigned after
        /// construction but before load is the one that gets bound.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BindData();

            // FindForm is dereferenced directly, so the control must already sit inside a form at
            // load time. The handler unsubscribes itself when that form closes.
            FindForm().FormClosed += SetParamRangeUC_FormClosed;
        }

        /// <summary>
        /// Runs once per load. It removes the handlers the constructor attached and releases the
        /// view model, so the editors stop referencing this control's methods.
        /// </summary>
        private void SetParamRangeUC_FormClosed(object sender, FormClosedEventArgs e)
        {
            (sender as Form).FormClosed -= SetParamRangeUC_FormClosed;
            DisableAutoSelectAllOnFirstMouseUp();
            ViewModel = null;
        }

        #region 当鼠标点击时即选中文本
        /// <summary>
        /// Every spin editor here gets the same pair of handlers. An editor added in the designer
        /// also has to be listed here and in DisableAutoSelectAllOnFirstMouseUp, or clicking it
        /// will not select its text.
        /// </summary>
        private void EnableAutoSelectAllOnFirstMouseUp()
        {
            edtOrignal.MouseEnter += EdtOrignal_MouseEnter;
            edtOrignal.MouseUp += EdtOrignal_MouseUp;
            edtMin.MouseEnter += EdtOrignal_MouseEnter;
            edtMin.MouseUp += EdtOrignal_MouseUp;
            edtMax.MouseEnter += EdtOrignal_MouseEnter;
            edtMax.MouseUp += EdtOrignal_MouseUp;
            edtStep.MouseEnter += EdtOrignal_MouseEnter;
            edtStep.MouseUp += EdtOrignal_MouseUp;

            edtGEOMETRICBeginSeq.MouseEnter += EdtOrignal_MouseEnter;
            edtGEOMETRICBeginSeq.MouseUp += EdtOrignal_MouseUp;
            edtGEOMETRICEndSeq.MouseEnter += EdtOrignal_MouseEnter;
            edtGEOMETRICEndSeq.MouseUp += EdtOrignal_MouseUp;
            edtGEOMETRICFirst.MouseEnter += EdtOrignal_MouseEnter;
            edtGEOMETRICFirst.MouseUp += EdtOrignal_MouseUp;
            edtGEOMETRICRate.MouseEnter += EdtOrignal_MouseEnter;
            edtGEOMETRICRate.MouseUp += EdtOrignal_MouseUp;

            edtFIBONACCIBeginSeq.MouseEnter += EdtOrignal_MouseEnter;
            edtFIBONACCIBeginSeq.MouseUp += EdtOrignal_MouseUp;
            edtFIBONACCIEndSeq.MouseEnter += EdtOrignal_MouseEnter;
            edtFIBONACCIEndSeq.MouseUp += EdtOrignal_MouseUp;
            edtFIBONACCIRate.MouseEnter += EdtOrignal_MouseEnter;
            edtFIBONACCIRate.MouseUp += EdtOrignal_MouseUp;

            edtProgressiveDiffBaseValue.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffBaseValue.MouseUp += EdtOrignal_MouseUp;
            edtProgressiveDiffRate.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffRate.MouseUp += EdtOrignal_MouseUp;
            edtProgressiveDiffSample.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffSample.MouseUp += EdtOrignal_MouseUp;
            edtProgressiveDiffDigit.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffDigit.MouseUp += EdtOrignal_MouseUp;
            edtProgressiveDiffMin.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffMin.MouseUp += EdtOrignal_MouseUp;
            edtProgressiveDiffMax.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffMax.MouseUp += EdtOrignal_MouseUp;
            edtProgressiveDiffStep.MouseEnter += EdtOrignal_MouseEnter;
            edtProgressiveDiffStep.MouseUp += EdtOrignal_MouseUp;
        }

        private void DisableAutoSelectAllOnFirstMouseUp()
        {
            edtOrignal.MouseEnter -= EdtOrignal_MouseEnter;
            edtOrignal.MouseUp -= EdtOrignal_MouseUp;
            edtMin.MouseEnter -= EdtOrignal_MouseEnter;
            edtMin.MouseUp -= EdtOrignal_MouseUp;
            edtMax.MouseEnter -= EdtOrignal_MouseEnter;
            edtMax.MouseUp -= EdtOrignal_MouseUp;
            edtStep.MouseEnter -= EdtOrignal_MouseEnter;
            edtStep.MouseUp -= EdtOrignal_MouseUp;

            edtGEOMETRICBeginSeq.MouseEnter -= EdtOrignal_MouseEnter;
            edtGEOMETRICBeginSeq.MouseUp -= EdtOrignal_MouseUp;
            edtGEOMETRICEndSeq.MouseEnter -= EdtOrignal_MouseEnter;
            edtGEOMETRICEndSeq.MouseUp -= EdtOrignal_MouseUp;
            edtGEOMETRICFirst.MouseEnter -= EdtOrignal_MouseEnter;
            edtGEOMETRICFirst.MouseUp -= EdtOrignal_MouseUp;
            edtGEOMETRICRate.MouseEnter -= EdtOrignal_MouseEnter;
            edtGEOMETRICRate.MouseUp -= EdtOrignal_MouseUp;

            edtFIBONACCIBeginSeq.MouseEnter -= EdtOrignal_MouseEnter;
            edtFIBONACCIBeginSeq.MouseUp -= EdtOrignal_MouseUp;
            edtFIBONACCIEndSeq.MouseEnter -= EdtOrignal_MouseEnter;
            edtFIBONACCIEndSeq.MouseUp -= EdtOrignal_MouseUp;
            edtFIBONACCIRate.MouseEnter -= EdtOrignal_MouseEnter;
            edtFIBONACCIRate.MouseUp -= EdtOrignal_MouseUp;

            edtProgressiveDiffBaseValue.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffBaseValue.MouseUp -= EdtOrignal_MouseUp;
            edtProgressiveDiffRate.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffRate.MouseUp -= EdtOrignal_MouseUp;
            edtProgressiveDiffSample.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffSample.MouseUp -= EdtOrignal_MouseUp;
            edtProgressiveDiffDigit.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffDigit.MouseUp -= EdtOrignal_MouseUp;
            edtProgressiveDiffMin.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffMin.MouseUp -= EdtOrignal_MouseUp;
            edtProgressiveDiffMax.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffMax.MouseUp -= EdtOrignal_MouseUp;
            edtProgressiveDiffStep.MouseEnter -= EdtOrignal_MouseEnter;
            edtProgressiveDiffStep.MouseUp -= EdtOrignal_MouseUp;
        }

        /// <summary>
        /// Records the editor the pointer just entered, replacing any earlier one.
        /// </summary>
        private void EdtOrignal_MouseEnter(object sender, EventArgs e)
        {
            lastSpinEdit = sender;
        }

        /// <summary>
        /// Example: the pointer enters edtMin and the user clicks, so the mouse-up matches and
        /// selects all text, then the slot is cleared. A second click without leaving edtMin finds
        /// null and leaves the caret where the user clicked.
        /// </summary>
        private void EdtOrignal_MouseUp(object sender, MouseEventArgs e)
        {
            if (lastSpinEdit == sender)
            {
                (sender as SpinEdit).SelectAll();
            }

            // Cleared on every mouse-up, matching or not, so text is selected at most once per
            // entry into an editor.
            lastSpinEdit = null;
        }
        #endregion

        #region 数据绑定
        private void BindData()
        {
            #region 初始值设置
            // The checkbox writes EnableOrignal back on each change. edtOrignal's Enabled binding
            // below reads the same property, so ticking the box enables the initial-value editor.
            chkEnableOrignal.DataBindings.Add("Checked", ViewModel, "EnableOrignal", false, DataSourceUpdateMode.OnPropertyChanged);

            // 初值设置
            edtOrignal.Properties.MinValue = decimal.MinValue;
            // The range is unbounded in both directions and decimals are allowed. These limits are
            // set before the Value binding is added.
            edtOrignal.Properties.MaxValue = decimal.MaxValue;
            edtOrignal.Properties.IsFloatValue = true;
            edtOrignal.DataBindings.Add("Value", ViewModel, "Orignal", false, DataSourceUpdateMode.OnPropertyChanged);
            // The editor only follows EnableOrignal and never pushes its own Enabled state back
            // into it.
            edtOrignal.DataBindings.Add("Enabled", ViewModel, "EnableOrignal", false, DataSourceUpdateMode.Never);

            // 优化设置是算术或者是第几项到第几项等时进行可用性不可用性设置
            // Enabled is only shown, never written back: Mono disables the form while a message box is open,
            // which would otherwise clear EnableRange and leave the range fields disabled.
            tlpRange.DataBindings.Add("Enabled", ViewModel, "EnableRange", false, DataSourceUpdateMode.Never);
            #endregion


            #region 算法类型和参数
            // These members are set before the DataSource binding, so each list item's Key becomes
            // the selected value and its Value becomes the text shown.
            cmbSequenceType.ValueMember = "Key";
            cmbSequenceType.DisplayMember = "Value";
            cmbSequenceType.DataBindings.Add("DataSource", ViewModel, "SequenceTypeList", false, DataSourceUpdateMode.OnPropertyChanged);

            // Added after the DataSource binding, so the list is already in place when the view
            // model's SequenceType is applied as the selection. Changing the selection writes
            // SequenceType back at once.
            cmbSequenceType.DataBindings.Add("SelectedValue", ViewModel, "SequenceType", false, DataSourceUpdateMode.OnPropertyChanged);

            // The example label and the custom text box below both follow CUSTOMVisibility, so
            // they appear and disappear together.
            lblSample.DataBindings.Add("Visible", ViewModel, "CUSTOMVisibility", false, DataSourceUpdateMode.OnPropertyChanged);

            // 没有这个可见性也要设置，否则选中非算法自定义类型后就会变成可用
            btnRestore.DataBindings.Add("Visible", ViewModel, "ARITHMETICVisibility", false, DataSourceUpdateMode.OnPropertyChanged);

            // 算术
            flpARITHMETIC.DataBindings.Add("Visible", ViewModel, "ARITHMETICVisibility", false, DataSourceUpdateMode.OnPropertyChanged);
            edtMin.Properties.MinValue = decimal.MinValue;
            edtMin.Properties.MaxValue = decimal.MaxValue;
            edtMin.Properties.IsFloatValue = true;
            edtMin.DataBindings.Add("Value", ViewModel, "Min", false, DataSourceUpdateMode.OnPropertyChanged);

            edtMax.Properties.MinValue = decimal.MinValue;
            edtMax.Properties.MaxValue = decimal.MaxValue;
            edtMax.Properties.IsFloatValue = true;
            edtMax.DataBindings.Add("Value", ViewModel, "Max", false, DataSourceUpdateMode.OnPropertyChanged);

            // Step accepts decimals but not negatives. Unlike Min and Max, its lower bound is 0.
            edtStep.Properties.MinValue = 0;
            edtStep.Properties.MaxValue = decimal.MaxValue;
            edtStep.Properties.IsFloatValue = true;
            edtStep.DataBindings.Add("Value", ViewModel, "Step", false, DataSourceUpdateMode.OnPropertyChanged);

            // 等比例
            tlpGEOMETRIC.DataBindings.Add("Visible", ViewModel, "GEOMETRICVisibility", false, DataSourceUpdateMode.OnPropertyChanged);
            // Term positions accept integers only. The begin position starts at 1 and the end
            // position at 2.
            edtGEOMETRICBeginSeq.Properties.MinValue = 1;
            edtGEOMETRICBeginSeq.Properties.MaxValue = decimal.MaxValue;
            edtGEOMETRICBeginSeq.Properties.IsFloatValue = false;
            edtGEOMETRICBeginSeq.DataBindings.Add("Value", ViewModel, "GEOMETRICBeginSeq", false, DataSourceUpdateMode.OnPropertyChanged);

            edtGEOMETRICEndSeq.Properties.MinValue = 2;
            edtGEOMETRICEndSeq.Properties.MaxValue = decimal.MaxValue;
            edtGEOMETRICEndSeq.Properties.IsFloatValue = false;
            edtGEOMETRICEndSeq.DataBindings.Add("Value", ViewModel, "GEOMETRICEndSeq", false, DataSourceUpdateMode.OnPropertyChanged);

            // The first term and the rate are unbounded decimals, unlike the two integer position
            // fields above.
            edtGEOMETRICFirst.Properties.MinValue = decimal.MinValue;
            edtGEOMETRICFirst.Properties.MaxValue = decimal.MaxValue;
            edtGEOMETRICFirst.Properties.IsFloatValue = true;
            edtGEOMETRICFirst.DataBindings.Add("Value", ViewModel, "GEOMETRICFirst", false, DataSourceUpdateMode.OnPropertyChanged);

            edtGEOMETRICRate.Properties.MinValue = decimal.MinValue;
            edtGEOMETRICRate.Properties.MaxValue = decimal.MaxValue;
            edtGEOMETRICRate.Properties.IsFloatValue = true;
            edtGEOMETRICRate.DataBindings.Add("Value", ViewModel, "GEOMETRICRate", false, DataSourceUpdateMode.OnPropertyChanged);

            // 斐波那切数列
            flpFIBONACCI.DataBindings.Add("Visible", ViewModel, "FIBONACCIVisibility", false, DataSourceUpdateMode.OnPropertyChanged);
            // Integer positions: begin is limited to 2 through 92 and end to 3 through 93. Each
            // end bound is one above the matching begin bound.
            edtFIBONACCIBeginSeq.Properties.MinValue = 2;
            edtFIBONACCIBeginSeq.Properties.MaxValue = 92;
            edtFIBONACCIBeginSeq.Properties.IsFloatValue = false;
            edtFIBONACCIBeginSeq.DataBindings.Add("Value", ViewModel, "FIBONACCIBeginSeq", false, DataSourceUpdateMode.OnPropertyChanged);

            edtFIBONACCIEndSeq.Properties.MinValue = 3;
            edtFIBONACCIEndSeq.Properties.MaxValue = 93;
            edtFIBONACCIEndSeq.Properties.IsFloatValue = false;
            edtFIBONACCIEndSeq.DataBindings.Add("Value", ViewModel, "FIBONACCIEndSeq", false, DataSourceUpdateMode.OnPropertyChanged);

            // The scale factor is an unbounded decimal, in contrast to the capped integer
            // positions.
            edtFIBONACCIRate.Properties.MinValue = decimal.MinValue;
            edtFIBONACCIRate.Properties.MaxValue = decimal.MaxValue;
            edtFIBONACCIRate.Properties.IsFloatValue = true;
            edtFIBONACCIRate.DataBindings.Add("Value", ViewModel, "FIBONACCIRate", false, DataSourceUpdateMode.OnPropertyChanged);

            // 自定义
            txtStrArrayNums.DataBindings.Add("Visible", ViewModel, "CUSTOMVisibility", false, DataSourceUpdateMode.OnPropertyChanged);
            // Free text is written back on every keystroke. Any splitting or parsing of it is left
            // to the view model.
            txtStrArrayNums.DataBindings.Add("Text", ViewModel, "StrArrayNums", false, DataSourceUpdateMode.OnPropertyChanged);

            // 进退式
            tlpProgressiveDiff.DataBindings.Add("Visible", ViewModel, "ProgressiveDiffVisibility", false, DataSourceUpdateMode.OnPropertyChanged);

            // The base value is an unbounded decimal.
            edtProgressiveDiffBaseValue.Properties.MinValue = decimal.MinValue;
            edtProgressiveDiffBaseValue.Properties.MaxValue = decimal.MaxValue;
            edtProgressiveDiffBaseValue.Properties.IsFloatValue = true;
            edtProgressiveDiffBaseValue.DataBindings.Add("Value", ViewModel, "ProgressiveDiffBaseValue", false, DataSourceUpdateMode.OnPropertyChanged);

            // The float ratio accepts decimals from 1 upward.
            edtProgressiveDiffRate.Properties.MinValue = 1;
            edtProgressiveDiffRate.Properties.MaxValue = decimal.MaxValue;
            edtProgressiveDiffRate.Properties.IsFloatValue = true;
            edtProgressiveDiffRate.DataBindings.Add("Value", ViewModel, "ProgressiveDiffRate", false, DataSourceUpdateMode.OnPropertyChanged);

            // The sample count must be a whole number of at least 2.
            edtProgressiveDiffSample.Properties.MinValue = 2;
            edtProgressiveDiffSample.Properties.MaxValue = decimal.MaxValue;
            edtProgressiveDiffSample.Properties.IsFloatValue = false;
            edtProgressiveDiffSample.DataBindings.Add("Value", ViewModel, "ProgressiveDiffSample", false, DataSourceUpdateMode.OnPropertyChanged);

            // The number of decimal places is limited to whole numbers from 0 through 6.
            edtProgressiveDiffDigit.Properties.MinValue = 0;
            edtProgressiveDiffDigit.Properties.MaxValue = 6;
            edtProgressiveDiffDigit.Properties.IsFloatValue = false;
            edtProgressiveDiffDigit.DataBindings.Add("Value", ViewModel, "ProgressiveDiffDigit", false, DataSourceUpdateMode.OnPropertyChanged);

            // Min and Max stay unbounded decimals. Nothing here ties one to the other.
            edtProgressiveDiffMin.Properties.MinValue = decimal.MinValue;
            edtProgressiveDiffMin.Properties.MaxValue = decimal.MaxValue;
            edtProgressiveDiffMin.Properties.IsFloatValue = true;
            edtProgressiveDiffMin.DataBindings.Add("Value", ViewModel, "ProgressiveDiffMin", false, DataSourceUpdateMode.OnPropertyChanged);

            edtProgressiveDiffMax.Properties.MinValue = decimal.MinValue;
            edtProgressiveDiffMax.Properties.MaxValue = decimal.MaxValue;
            edtProgressiveDiffMax.Properties.IsFloatValue = true;
            edtProgressiveDiffMax.DataBindings.Add("Value", ViewModel, "ProgressiveDiffMax", false, DataSourceUpdateMode.OnPropertyChanged);

            // Like edtStep, the progressive step cannot go below 0.
            edtProgressiveDiffStep.Properties.MinValue = 0;
            edtProgressiveDiffStep.Properties.MaxValue = decimal.MaxValue;
            edtProgressiveDiffStep.Properties.IsFloatValue = true;
            edtProgressiveDiffStep.DataBindings.Add("Value", ViewModel, "ProgressiveDiffStep", false, DataSourceUpdateMode.OnPropertyChanged);
            #endregion
        }
        #endregion
        #region 按钮点击事件
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The command decides whether the settings succeed and reports that through bResultOK.
            // If it is false, DialogResult stays unset and the form remains open so the values can
            // be corrected.
            ViewModel.OKCommand.Execute(null);

            if (ViewModel.bResultOK)
            {
                // Setting DialogResult on a modally shown form closes it with that result.
                FindForm().DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ViewModel.CancelCommand.Execute(null);

            // Cancel closes the form every time, after the command has run.
            FindForm().DialogResult = DialogResult.Cancel;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            // Only runs the command: no DialogResult is set, so the form stays open. The button is
            // visible only while ARITHMETICVisibility is true.
            ViewModel.RestoreCommand.Execute(null);
        }
        #endregion
    }
}
