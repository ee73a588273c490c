/*
 * Bindable selectable item with an id, display text, a checked flag and a visibility flag. ID,
 * Text and IsChecked notify on every assignment, while IsVisible is a plain auto-property with no
 * notification.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class TypeItemEntity : ObservableEntity
    {
        private string id;
        public string ID
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged("ID");
            }
        }

        private string text;
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                RaisePropertyChanged("Text");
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

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Returns the display text, so controls that show items through ToString display Text; a
        /// null text yields null.
        /// </summary>
        public override string ToString()
        {
            return this.text;
        }
    }
}
