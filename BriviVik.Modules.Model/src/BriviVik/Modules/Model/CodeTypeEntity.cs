/*
 * Holds a code type, its display name and a checked flag. Each setter stores the value and then
 * calls RaisePropertyChanged with the property's name, on every assignment, even when the value is
 * unchanged.
 */
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    public class CodeTypeEntity : ObservableEntity
    {
        private string codeType;

        public string CodeType
        {
            get { return codeType; }
            set
            {
                codeType = value;
                // The name passed here is a literal, so it must be updated if the property is
                // renamed.
                RaisePropertyChanged("CodeType");
            }
        }
        private string codeTypeName;

        public string CodeTypeName
        {
            get { return codeTypeName; }
            set
            {
                codeTypeName = value;
                RaisePropertyChanged("CodeTypeName");
            }
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
    }
}
