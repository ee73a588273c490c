/*
 * Binding wrapper for one shortcut entry: its id, a description, and the text shown for the key
 * combination. Each setter stores the value and raises a notification named after the property on
 * every assignment. There is no equality check and no validation, so null strings are kept as
 * given.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class ShortcutEntity : ObservableEntity
    {
        public ShortcutEntity()
        {
        }

        private SysShortcutID shortcutId;
        public SysShortcutID ShortcutId
        {
            get { return shortcutId; }
            set
            {
                shortcutId = value;
                RaisePropertyChanged("ShortcutId");
            }
        }

        private string shortcutDescription;
        public string ShortcutDescription
        {
            get { return shortcutDescription; }
            set
            {
                shortcutDescription = value;
                RaisePropertyChanged("ShortcutDescription");
            }
        }

        private string shortcutText;
        public string ShortcutText
        {
            get { return shortcutText; }
            set
            {
                shortcutText = value;
                RaisePropertyChanged("ShortcutText");
            }
        }
    }
}
