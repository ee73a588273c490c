/*
 * Gives the quote settings page its bindable values, all read from and written to the
 * QuoteSettings object held in QuoteSetting. That object must be assigned before any binding reads
 * these properties, because every getter except UseRefreshInterval reads it without a null check.
 * RefreshIntervalData supplies a fixed list of three refresh choices. UseRefreshInterval turns
 * RefreshSortInterval on or off. Two groups of five booleans present the FQSelectedSizeType and
 * FQSelectedSizeTypeT enums as one-of-five choices. ShowColorFontSettings opens the color and font
 * page as a modal dialog through the module service.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    public class QuoteSettingsViewModel : ViewModelCore
    {
        /// <summary>
        /// Built on first read of RefreshIntervalData and reused after that.
        /// </summary>
        private ItemEntity[] refreshIntervalData;
        private bool useRefreshInterval;

        public BriviVik.Modules.Model.Settings.QuoteSettings QuoteSetting { get; set; }

        /// <summary>
        /// Each entry's Value is in seconds, matching its minute label: 10*60 = 600, 5*60 = 300 and
        /// 1*60 = 60.
        /// </summary>
        public ItemEntity[] RefreshIntervalData
        {
            get
            {
                if (refreshIntervalData == null)
                {
                    refreshIntervalData = new ItemEntity[]
                        {
                            new ItemEntity(){Text = "10分钟", Value = 10*60},
                            new ItemEntity(){Text = "5分钟", Value = 5*60},
                            new ItemEntity(){Text = "1分钟", Value = 1*60}
                        };
                }
                return refreshIntervalData;
            }
        }

        public bool UseRefreshInterval
        {
            // The result is true if the flag was set through this property or if the loaded
            // setting already has a positive interval. When QuoteSetting is null, the lifted
            // comparison null > 0 is false, so the result falls back to the field alone.
            get { return useRefreshInterval || (QuoteSetting?.RefreshSortInterval > 0) ; }
            set
            {
                useRefreshInterval = value;
                // Turning the flag on always stores 300 seconds, the same as the 5-minute entry in
                // RefreshIntervalData. Turning it off stores 0, so the getter's second test also
                // becomes false.
                QuoteSetting.RefreshSortInterval = useRefreshInterval?300:0;
                // Notification is raised after both writes, so a binding that reads either value
                // sees the new state.
                RaisePropertiesChanged();
            }
        }
        /// <summary>
        /// Maps to TBFontSize.Maximum in FQSelectedSizeType. The setter ignores false because, when
        /// another choice in the group is picked, the button being unchecked pushes false here.
        /// Writing on false would overwrite the new selection. With IsMiddle set to true, a later
        /// false for IsMaximum leaves Middle in place.
        /// </summary>
        public bool IsMaximum
        {
            get
            {
                return QuoteSetting.FQSelectedSizeType == TBFontSize.Maximum;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeType = TBFontSize.Maximum;
                }
            }
        }

        public bool IsMore
        {
            get
            {
                return QuoteSetting.FQSelectedSizeType == TBFontSize.More;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeType = TBFontSize.More;
                }
            }
        }

        public bool IsMiddle
        {
            get
            {
                return QuoteSetting.FQSelectedSizeType == TBFontSize.Middle;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeType = TBFontSize.Middle;
                }
            }
        }

        public bool IsLess
        {
            get
            {
                return QuoteSetting.FQSelectedSizeType == TBFontSize.Less;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeType = TBFontSize.Less;
                }
            }
        }

        public bool IsMinimum
        {
            get
            {
                return QuoteSetting.FQSelectedSizeType == TBFontSize.Minimum;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeType = TBFontSize.Minimum;
                }
            }
        }

        /// <summary>
        /// This group repeats the five choices for FQSelectedSizeTypeT. That is a separate field,
        /// so the two groups can hold different sizes at once.
        /// </summary>
        public bool IsMaximumT
        {
            get
            {
                return QuoteSetting.FQSelectedSizeTypeT == TBFontSize.Maximum;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeTypeT = TBFontSize.Maximum;
                }
            }
        }

        public bool IsMoreT
        {
            get
            {
                return QuoteSetting.FQSelectedSizeTypeT == TBFontSize.More;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeTypeT = TBFontSize.More;
                }
            }
        }

        public bool IsMiddleT
        {
            get
            {
                return QuoteSetting.FQSelectedSizeTypeT == TBFontSize.Middle;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeTypeT = TBFontSize.Middle;
                }
            }
        }

        public bool IsLessT
        {
            get
            {
                return QuoteSetting.FQSelectedSizeTypeT == TBFontSize.Less;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeTypeT = TBFontSize.Less;
                }
            }
        }

        public bool IsMinimumT
        {
            get
            {
                return QuoteSetting.FQSelectedSizeTypeT == TBFontSize.Minimum;
            }
            set
            {
                if (value)
                {
                    QuoteSetting.FQSelectedSizeTypeT = TBFontSize.Minimum;
                }
            }
        }

        public QuoteSettingsViewModel()
        {
        }

        public void ShowColorFontSettings()
        {
            ColorFontSettingsUC settingUC = new ColorFontSettingsUC();
            // The dialog is shown by the IModuleService resolved from the global service locator,
            // not by this view model.
            var container = ServiceLocator.Current.GetInstance<IModuleService>();
            // The dialog takes its title from the control's Text and its size from the control's
            // Size. It is modal, centered on the screen, and has no maximize or minimize box.
            FormOptions options = new FormOptions(settingUC.Text)
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen,
                FormSize = settingUC.Size
            };

            container.DialogUserControl(settingUC, options);
        }
    }
}
