/*
 * An observable check-list entry holding a checked flag, display text and an integer value. Each
 * setter raises a change notification with the property name.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class ItemEntity : ObservableEntity
    {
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

        private int value;
        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Returns Text so that controls showing ToString display the entry's text; a null Text
        /// makes this return null.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
