/*
 * Bindable entry for one cloud backup file: Name is a plain property, while Selected raises change
 * notifications and is left out of XML serialization.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    public class BackupFileItem : ViewModelBase
    {
        public string Name { get; set; }
        [XmlIgnore]
        public bool Selected
        {
            get { return this.GetProperty(() => this.Selected); }
            set { this.SetProperty(() => this.Selected, value); }
        }
    }
}
