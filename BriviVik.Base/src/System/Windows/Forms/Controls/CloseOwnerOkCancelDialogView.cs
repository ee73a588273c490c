/*
 * An OK/Cancel view that, on its first Load, remembers the form containing it; OK or Cancel first
 * lets a child implementing ICanOkCancelChild veto the action, then records the outcome in Ok and
 * closes that form.
 */
namespace System.Windows.Forms.Controls
{
    using BriviVik.Base.Controls;

    public class CloseOwnerOkCancelDialogView: OkCancelDialogView, IHasOkResult
    {
        private Form owner;

        public CloseOwnerOkCancelDialogView()
        {
            Load += this.CloseOwnerOkCancelDialogView_Load;
        }

        private void CloseOwnerOkCancelDialogView_Load(object sender, EventArgs e)
        {
            // Runs once; calling Close before this has run throws.
            Load -= this.CloseOwnerOkCancelDialogView_Load;

            owner = FindForm();
        }

        private void EnsureOwner()
        {
            if (owner == null) throw new NullReferenceException("owner must not be null");
        }

        protected virtual void Close()
        {
            EnsureOwner();

            owner.Close();
        }

        public bool Ok { get; private set; }
        
        protected override void OnOk()
        {
            {
                // A child that does not implement the interface never blocks closing; a veto
                // leaves Ok unchanged and the form open.
                var _ = this.child as ICanOkCancelChild;

                if (_ != null && !_.WhenOk()) return;
            }

            Ok = true;

            Close();
        }

        protected override void OnCancel()
        {
            {
                var _ = this.child as ICanOkCancelChild;

                if (_ != null && !_.WhenCancel()) return;
            }

            Ok = false;

            Close();
        }
    }
}
