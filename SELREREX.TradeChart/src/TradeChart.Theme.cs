/*
 * Applies the light colour scheme to the chart's text and line styles, and refreshes
 * theme-dependent state on the TradeChart control. SetWhiteChartTheme walks a fixed list of keys
 * in LineTextStyles and DisplayStyles. It gives each one a colour from ChartColorProvider or a
 * literal RGB value, but only when the key is missing or the entry is still flagged
 * IsDefaultColor. The colours for Line2, Line3 and Line4 depend on whether ChartType is
 * TimeSharing. UpdateThemeInfo separately resets the scale style, takes EqualColor from the
 * provider and reapplies fonts to every chart division. The static scale lengths are computed
 * once, through DPIHelper, when the type is initialised.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using BriviVik.Entities.Enums;
using CyvaNix;

namespace SELREREX.TradeChart
{
	public partial class TradeChart : Control
	{
		/// <summary>
		/// Each block below follows one pattern: look the key up, then assign the colour when the
		/// lookup fails or the found entry reports IsDefaultColor. An entry whose IsDefaultColor is
		/// false keeps its current colour. For example, if a Description2 entry is present with
		/// IsDefaultColor false, TryGetValue returns true and the else-if test is false, so neither
		/// assignment runs. Keys not listed in this method are left unchanged by it.
		/// </summary>
		private void SetWhiteChartTheme()
		{
			TitleStruct titleStruct;
			if (!LineTextStyles.TryGetValue(ELineTextField.Time, out titleStruct))
			{
				// Both branches write the same value. For Time it is the fill colour, not the
				// title colour, that is set, and it comes from the provider's BackColor rather
				// than ForeColor.
				this.LineTextStyles[ELineTextField.Time].FillColor = new Color?(this.ChartColorProvider.BackColor);
			}
			else if (titleStruct.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Time].FillColor = new Color?(this.ChartColorProvider.BackColor);
			}
			TitleStruct titleStruct2;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Description1, out titleStruct2))
			{
				this.LineTextStyles[ELineTextField.Description1].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			else if (titleStruct2.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Description1].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			TitleStruct titleStruct3;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Description2, out titleStruct3))
			{
				// Description2 uses a literal colour instead of a provider colour, so it does not
				// follow ChartColorProvider. The three-argument FromArgb gives an alpha of 255.
				this.LineTextStyles[ELineTextField.Description2].TitleColor = new Color?(Color.FromArgb(254, 143, 0));
			}
			else if (titleStruct3.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Description2].TitleColor = new Color?(Color.FromArgb(254, 143, 0));
			}
			TitleStruct titleStruct4;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.DescriptionOther, out titleStruct4))
			{
				this.LineTextStyles[ELineTextField.DescriptionOther].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			else if (titleStruct4.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.DescriptionOther].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			// Only Line2, Line3 and Line4 vary by chart type. A TimeSharing chart gets fixed RGB
			// line colours, while any other type takes Line2 and Line3 from the provider's
			// GrayColor10 and GrayColor7.
			if (this.ChartType == TradeChartType.TimeSharing)
			{
				TitleStruct titleStruct5;
				if (!this.LineTextStyles.TryGetValue(ELineTextField.Line2, out titleStruct5))
				{
					this.LineTextStyles[ELineTextField.Line2].LineColor = Color.FromArgb(212, 212, 212);
				}
				else if (titleStruct5.IsDefaultColor)
				{
					this.LineTextStyles[ELineTextField.Line2].LineColor = Color.FromArgb(212, 212, 212);
				}
				TitleStruct titleStruct6;
				if (!this.LineTextStyles.TryGetValue(ELineTextField.Line4, out titleStruct6))
				{
					this.LineTextStyles[ELineTextField.Line4].LineColor = Color.FromArgb(60, 90, 90);
				}
				else if (titleStruct6.IsDefaultColor)
				{
					this.LineTextStyles[ELineTextField.Line4].LineColor = Color.FromArgb(60, 90, 90);
				}
				TitleStruct titleStruct7;
				if (!this.LineTextStyles.TryGetValue(ELineTextField.Line3, out titleStruct7))
				{
					this.LineTextStyles[ELineTextField.Line3].LineColor = Color.FromArgb(212, 212, 212);
				}
				else if (titleStruct7.IsDefaultColor)
				{
					this.LineTextStyles[ELineTextField.Line3].LineColor = Color.FromArgb(212, 212, 212);
				}
			}
			else
			{
				TitleStruct titleStruct8;
				if (!this.LineTextStyles.TryGetValue(ELineTextField.Line2, out titleStruct8))
				{
					this.LineTextStyles[ELineTextField.Line2].LineColor = this.ChartColorProvider.GrayColor10;
				}
				else if (titleStruct8.IsDefaultColor)
				{
					this.LineTextStyles[ELineTextField.Line2].LineColor = this.ChartColorProvider.GrayColor10;
				}
				TitleStruct titleStruct9;
				if (!this.LineTextStyles.TryGetValue(ELineTextField.Line4, out titleStruct9))
				{
					// Line4 gets a fixed opaque colour in both branches, but with a different
					// value in each. The leading 255 here is the alpha.
					this.LineTextStyles[ELineTextField.Line4].LineColor = Color.FromArgb(255, 0, 0, 0);
				}
				else if (titleStruct9.IsDefaultColor)
				{
					this.LineTextStyles[ELineTextField.Line4].LineColor = Color.FromArgb(255, 0, 0, 0);
				}
				TitleStruct titleStruct10;
				if (!this.LineTextStyles.TryGetValue(ELineTextField.Line3, out titleStruct10))
				{
					this.LineTextStyles[ELineTextField.Line3].LineColor = this.ChartColorProvider.GrayColor7;
				}
				else if (titleStruct10.IsDefaultColor)
				{
					this.LineTextStyles[ELineTextField.Line3].LineColor = this.ChartColorProvider.GrayColor7;
				}
			}
			// From here on the colours apply to every chart type again. Line5 and Line9 share one
			// literal value.
			TitleStruct titleStruct11;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Line5, out titleStruct11))
			{
				this.LineTextStyles[ELineTextField.Line5].LineColor = Color.FromArgb(200, 200, 200);
			}
			else if (titleStruct11.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Line5].LineColor = Color.FromArgb(200, 200, 200);
			}
			TitleStruct titleStruct12;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Line9, out titleStruct12))
			{
				this.LineTextStyles[ELineTextField.Line9].LineColor = Color.FromArgb(200, 200, 200);
			}
			else if (titleStruct12.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Line9].LineColor = Color.FromArgb(200, 200, 200);
			}
			TitleStruct titleStruct13;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Line6, out titleStruct13))
			{
				this.LineTextStyles[ELineTextField.Line6].LineColor = Color.FromArgb(255, 255, 0, 0);
			}
			else if (titleStruct13.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Line6].LineColor = Color.FromArgb(255, 255, 0, 0);
			}
			TitleStruct titleStruct14;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Line8, out titleStruct14))
			{
				this.LineTextStyles[ELineTextField.Line8].LineColor = Color.FromArgb(255, 0, 255, 255);
			}
			else if (titleStruct14.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Line8].LineColor = Color.FromArgb(255, 0, 255, 255);
			}
			TitleStruct titleStruct15;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Line10, out titleStruct15))
			{
				this.LineTextStyles[ELineTextField.Line10].LineColor = Color.FromArgb(255, 0, 255, 0);
			}
			else if (titleStruct15.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Line10].LineColor = Color.FromArgb(255, 0, 255, 0);
			}
			TitleStruct titleStruct16;
			if (!this.LineTextStyles.TryGetValue(ELineTextField.Line11, out titleStruct16))
			{
				this.LineTextStyles[ELineTextField.Line11].LineColor = Color.FromArgb(255, 0, 0, 255);
			}
			else if (titleStruct16.IsDefaultColor)
			{
				this.LineTextStyles[ELineTextField.Line11].LineColor = Color.FromArgb(255, 0, 0, 255);
			}
			// The remaining blocks work on DisplayStyles instead of LineTextStyles. They again set
			// TitleColor, and again only for entries that are missing or still default.
			TitleStruct titleStruct17;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.CurrClose, out titleStruct17))
			{
				this.DisplayStyles[EDisplayField.CurrClose].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			else if (titleStruct17.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.CurrClose].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			TitleStruct titleStruct18;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.CurrVol, out titleStruct18))
			{
				this.DisplayStyles[EDisplayField.CurrVol].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			else if (titleStruct18.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.CurrVol].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			TitleStruct titleStruct19;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.AvgPrice, out titleStruct19))
			{
				// AvgPrice uses the same RGB components as Description2 above, written here with
				// an explicit alpha of 255, so both get the same ARGB value.
				this.DisplayStyles[EDisplayField.AvgPrice].TitleColor = new Color?(Color.FromArgb(255, 254, 143, 0));
			}
			else if (titleStruct19.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.AvgPrice].TitleColor = new Color?(Color.FromArgb(255, 254, 143, 0));
			}
			TitleStruct titleStruct20;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.Price, out titleStruct20))
			{
				this.DisplayStyles[EDisplayField.Price].TitleColor = new Color?(Color.FromArgb(24, 183, 202));
			}
			else if (titleStruct20.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.Price].TitleColor = new Color?(Color.FromArgb(24, 183, 202));
			}
			TitleStruct titleStruct21;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.CurrAmount, out titleStruct21))
			{
				this.DisplayStyles[EDisplayField.CurrAmount].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			else if (titleStruct21.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.CurrAmount].TitleColor = new Color?(this.ChartColorProvider.ForeColor);
			}
			TitleStruct titleStruct22;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.DayHighPrice, out titleStruct22))
			{
				// DayHighPrice and DayLowPrice share one literal colour, while DayClose, set
				// between them, gets its own.
				this.DisplayStyles[EDisplayField.DayHighPrice].TitleColor = new Color?(Color.FromArgb(255, 51, 51, 51));
			}
			else if (titleStruct22.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.DayHighPrice].TitleColor = new Color?(Color.FromArgb(255, 51, 51, 51));
			}
			TitleStruct titleStruct23;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.DayClose, out titleStruct23))
			{
				this.DisplayStyles[EDisplayField.DayClose].TitleColor = new Color?(Color.FromArgb(255, 255, 52, 62));
			}
			else if (titleStruct23.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.DayClose].TitleColor = new Color?(Color.FromArgb(255, 255, 52, 62));
			}
			TitleStruct titleStruct24;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.DayLowPrice, out titleStruct24))
			{
				this.DisplayStyles[EDisplayField.DayLowPrice].TitleColor = new Color?(Color.FromArgb(255, 51, 51, 51));
			}
			else if (titleStruct24.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.DayLowPrice].TitleColor = new Color?(Color.FromArgb(255, 51, 51, 51));
			}
			TitleStruct titleStruct25;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.LastTime, out titleStruct25))
			{
				// LastTime and CALL_INFO take BackColor as their title colour, as the Time fill
				// does above.
				this.DisplayStyles[EDisplayField.LastTime].TitleColor = new Color?(this.ChartColorProvider.BackColor);
			}
			else if (titleStruct25.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.LastTime].TitleColor = new Color?(this.ChartColorProvider.BackColor);
			}
			TitleStruct titleStruct26;
			if (!this.DisplayStyles.TryGetValue(EDisplayField.CALL_INFO, out titleStruct26))
			{
				this.DisplayStyles[EDisplayField.CALL_INFO].TitleColor = new Color?(this.ChartColorProvider.BackColor);
				// This return is the last statement the method would reach anyway, so the
				// missing-entry path and the default-colour path finish the same way.
				return;
			}
			else if (titleStruct26.IsDefaultColor)
			{
				this.DisplayStyles[EDisplayField.CALL_INFO].TitleColor = new Color?(this.ChartColorProvider.BackColor);
			}
		}

		/// <summary>
		/// Refreshes theme-dependent state without touching LineTextStyles or DisplayStyles; those
		/// colour assignments happen only in SetWhiteChartTheme.
		/// </summary>
		public void UpdateThemeInfo()
		{
			this.ScaleProvider.ResetStyle();
			// EqualColor is re-read from the provider's current ForeColor each time this method
			// runs, so it follows the provider rather than keeping an earlier value.
			this.EqualColor = this.ChartColorProvider.ForeColor;
			// InitChartDivFont runs for every ChartDiv held as a value in DicChartDiv. With an
			// empty dictionary, no division is re-initialised.
			this.DicChartDiv.Values.ForEach(delegate(ChartDiv x)
			{
				this.InitChartDivFont(x);
			});
		}

		/// <summary>
		/// Being static readonly, this DPI-scaled size is computed once at type initialisation and
		/// is not recomputed afterwards.
		/// </summary>
		private static readonly float DefaultXScaleSize = DPIHelper.DpiX(7f);

		/// <summary>
		/// Scaled through DpiY, unlike DefaultXScaleSize, which uses DpiX. Both tick lengths are
		/// integers and, like that field, are fixed once per type initialisation.
		/// </summary>
		public static readonly int MajorScaleLength = DPIHelper.DpiY(2);

		public static readonly int MinorScaleLength = DPIHelper.DpiY(1);

		private delegate void DrawGraphDelegate();
	}
}
