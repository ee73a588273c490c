/*
 * Binds the term combo box and the N value box straight to the view model's CurrentTerm,
 * CurrentNValue and EnableNValue once the control loads, with the combo listing ViewModel.Terms.
 */
using System;
using System.Windows.Forms;

using BriviVik.Modules.Common.ViewModels;

namespace BriviVik.Modules.Common.View
{
	public partial class GoodsTermSettingUC : UserControl
	{
		public GoodsTermSettingViewModel ViewModel
		{
			get;
			set;
		}

		public GoodsTermSettingUC()
		{
			InitializeComponent();

			Load += UserControl_Load;
		}

		/// <summary>
		/// Keeps the rest of the layout's width: widening the combo from 100 to 150 also widens the
		/// control by 50.
		/// </summary>
		public void ResetTermWidth(int width)
		{
			Width += width - cmbTerm.Width;
			cmbTerm.Width = width;
		}

		private void UserControl_Load(object sender, EventArgs e)
		{
			Load -= UserControl_Load;
			if (ViewModel == null)
				return;

			cmbTerm.DataSource = ViewModel.Terms;

			cmbTerm.DataBindings.Add("SelectedValue", ViewModel, "CurrentTerm", false, DataSourceUpdateMode.OnPropertyChanged);
			nudNValue.DataBindings.Add("Value", ViewModel, "CurrentNValue", false, DataSourceUpdateMode.OnPropertyChanged);
			// Enabled is read-only from EnableNValue.
			nudNValue.DataBindings.Add("Enabled", ViewModel, "EnableNValue", false, DataSourceUpdateMode.Never);
		}
	}
}
