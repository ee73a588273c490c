/*
 * Event data that carries one checked state, given when the event data is created.
 */
namespace DalnoTia.Modules.Account.View.DataList
{
    public class CheckedEventArgs : System.EventArgs
    {
        public CheckedEventArgs(bool ischecked)
        {
            this.IsChecked = ischecked;
        }
        
        /// <summary>
        /// The setter is public, so the state can still change after construction.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
