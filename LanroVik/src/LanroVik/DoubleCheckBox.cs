namespace LanroVik
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// The double check box.
    /// </summary>
    public class DoubleCheckBox : CheckBox
    {
        /// <summary>
        /// The dt click.
        /// </summary>
        private DateTime dtClick = DateTime.Now;

        /// <summary>
        /// The double click.
        /// </summary>
        public event CancelEventHandler MockDoubleClick;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleCheckBox"/> class.
        /// </summary>
        public DoubleCheckBox()
        {
        }

        /// <summary>
        /// The on mouse click.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            DoCheckClick();
        }

        /// <summary>
        /// The do check click.
        /// </summary>
        private void DoCheckClick()
        {
            // Time since the last recorded click. The first stamp is construction time, so a click
            // within 300 ms of creation counts as a double click.
            var timespan = DateTime.Now - this.dtClick;

            // Args start cancelled. Only a click within 300 ms of the stamp clears Cancel.
            var eArgs = new CancelEventArgs(true);

            if (timespan.TotalMilliseconds < 300)
            {
                // Moving the stamp back 300 ms keeps a third quick click from pairing again. With
                // clicks at 0, 200 and 350 ms, the third sees 650 ms.
                this.dtClick = this.dtClick.AddMilliseconds(-300);

                eArgs.Cancel = false;
            }
            else
            {
                this.dtClick = DateTime.Now;
            }

            if (this.MockDoubleClick != null)
            {
                // Raised on every click. Handlers treat Cancel == false as a double click.
                this.MockDoubleClick(this, eArgs);
            }
        }
    }
}
