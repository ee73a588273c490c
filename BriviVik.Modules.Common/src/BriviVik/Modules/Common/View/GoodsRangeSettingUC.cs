/*
 * Lets the user pick how much goods data to take (a sample count, a span of units back in time, or
 * a start date with an optional end date) and binds those inputs to the view model's
 * DataRangeSetting through a BindingSource. The radio buttons write RangeType into the setting,
 * and ResetRadioButtons reads it back to check the matching button. The view model calls back
 * through DataChangedAction and RadioChangedAction, and m_loaded stops those callbacks and radio
 * events from feeding each other. ViewModel must be set before Load, and everything is detached
 * when the form closes.
 */
using System;
using System.Windows.Forms;

using BriviVik.Modules.Common.ViewModels;
using tbnative = torsafen;

namespace BriviVik.Modules.Common.View
{
	public partial class GoodsRangeSettingUC : UserControl
	{
		public GoodsRangeSettingViewModel ViewModel
		{
			get;
			set;
		}

		/// <summary>
		/// True only after bindings exist and outside a callback's resync, so radio events write
		/// RangeType back only for user clicks.
		/// </summary>
		private bool m_loaded;
		private BindingSource m_bs = new BindingSource();

		public GoodsRangeSettingUC()
		{
			InitializeComponent();

			Height += 6;

			Load += UserControl_Load;
		}

		private void UserControl_Load(object sender, EventArgs e)
		{
			// Unhooked at once so the bindings are added a single time even if Load fires again.
			Load -= UserControl_Load;
			if (ViewModel == null)
				return;

			ViewModel.DataChangedAction = OnDataChanged;
			ViewModel.RadioChangedAction = OnRadioChanged;
			// Needs the control to sit on a form by Load time, or FindForm returns null here.
			FindForm().FormClosed += GoodsRangeSettingUC_FormClosed;

			m_bs.DataSource = ViewModel.DataRangeSetting;

			nudSample.DataBindings.Add("Value", m_bs, "SampleValue", false, DataSourceUpdateMode.OnPropertyChanged);
			// Each input's Enabled follows its radio with Never, so only the chosen mode's inputs
			// are editable.
			nudSample.DataBindings.Add("Enabled", rbSample, "Checked", false, DataSourceUpdateMode.Never);
			if (ViewModel.DetailSettingVisible)
			{
				nudSampleUnitValue.DataBindings.Add("Value", m_bs, "SampleUnitValue", false, DataSourceUpdateMode.OnPropertyChanged);
				nudSampleUnitValue.DataBindings.Add("Enabled", rbSince, "Checked", false, DataSourceUpdateMode.Never);
				cmbSampleRangeUnit.DataSource = ViewModel.RangeUnits;
				cmbSampleRangeUnit.DataBindings.Add("SelectedValue", m_bs, "SampleRangeUnit", false, DataSourceUpdateMode.OnPropertyChanged);
				cmbSampleRangeUnit.DataBindings.Add("Enabled", rbSince, "Checked", false, DataSourceUpdateMode.Never);
			}
			else
			{
				// Without detail settings the since row is hidden and left unbound.
				nudSampleUnitValue.Visible = cmbSampleRangeUnit.Visible = rbSince.Visible = false;
			}
			dtpStartDate.DataBindings.Add("Value", m_bs, "SampleStartDate", false, DataSourceUpdateMode.OnPropertyChanged);
			dtpStartDate.DataBindings.Add("Enabled", rbDate, "Checked", false, DataSourceUpdateMode.Never);
			ckbEnableEnd.DataBindings.Add("Checked", m_bs, "EnableSampleEndDate", false, DataSourceUpdateMode.OnPropertyChanged);
			ckbEnableEnd.DataBindings.Add("Enabled", rbDate, "Checked", false, DataSourceUpdateMode.Never);
			dtpEndDate.DataBindings.Add("Value", m_bs, "SampleEndDate", false, DataSourceUpdateMode.OnPropertyChanged);
			dtpEndDate.DataBindings.Add("Enabled", m_bs, "IsEndDate", false, DataSourceUpdateMode.Never);

			// Runs while m_loaded is still false, so checking a radio here does not write
			// RangeType back.
			ResetRadioButtons();
			m_loaded = true;
		}

		private void GoodsRangeSettingUC_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (ViewModel == null)
				return;

			ViewModel.DataChangedAction = null;
			ViewModel.RadioChangedAction = null;
			ViewModel = null;

			m_bs.Dispose();
			m_bs = null;
		}

		private void OnDataChanged()
		{
			if (ViewModel == null || !m_loaded)
				return;

			m_loaded = false;
			// Rebinds to the setting object the view model now holds.
			m_bs.DataSource = ViewModel.DataRangeSetting;
			m_loaded = true;
		}

		private void OnRadioChanged()
		{
			if (!m_loaded)
				return;

			// Checking one radio unchecks another, firing two CheckedChanged events; with m_loaded
			// cleared both return early.
			m_loaded = false;
			ResetRadioButtons();
			m_loaded = true;
		}

		private void ResetRadioButtons()
		{
			switch (ViewModel.DataRangeSetting.RangeType)
			{
				case tbnative.NativeDataRangeType.SAMPLESIZE:
					rbSample.Checked = true;
					break;
				case tbnative.NativeDataRangeType.SPECIALCYCLE:
					rbSince.Checked = true;
					break;
				// Any RangeType besides SAMPLESIZE and SPECIALCYCLE shows as the date range.
				default:
					rbDate.Checked = true;
					break;
			}
		}

		private void rbRanges_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_loaded)
				return;

			RadioButton rb = sender as RadioButton;
			// Unchecked radios are skipped: switching from rbSample to rbDate fires twice, and
			// only rbDate's event sets BEGINEND.
			if (rb == null || !rb.Checked)
				return;

			// Matched by control Name, so renaming a radio in the designer silently drops its
			// case.
			switch (rb.Name)
			{
				case "rbSample":
					ViewModel.DataRangeSetting.RangeType = tbnative.NativeDataRangeType.SAMPLESIZE;
					break;
				case "rbSince":
					ViewModel.DataRangeSetting.RangeType = tbnative.NativeDataRangeType.SPECIALCYCLE;
					break;
				case "rbDate":
					ViewModel.DataRangeSetting.RangeType = tbnative.NativeDataRangeType.BEGINEND;
					break;
			}
		}
	}
}
