using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.DevExpressEx
{
    // Derives from the base XtraEditors' DateEdit control.
    public class DatePeriodEdit : DateEdit
    {
        // This constructor registers a new repository item type.
        // Note that it is necessary to register a repository item type each time an inherited editor is registered.
        static DatePeriodEdit()
        {
            RepositoryItemDateEditEX.RegisterDatePeriodEdit();
        }

        // This constructor creates an instance of the DatePeriodEdit class. 
        public DatePeriodEdit()
            : base()
        {
        }

        // Restores the editor name. 
        // If you omit this property, the editor will display itself in the GridControl using its registered name.
        public override string EditorTypeName { get { return "DatePeriodEdit"; } }

        // Casts the editor's Properties property to our repository item.
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemDateEditEX Properties
        {
            // The as-cast yields null if the base properties are not a RepositoryItemDateEditEX.
            get { return base.Properties as RepositoryItemDateEditEX; }
        }

        // Handle required keys.
        public override bool IsNeededKey(KeyEventArgs e)
        {
            // Returning true for every key makes the editor claim all keys, including navigation
            // keys a hosting view would otherwise handle.
            return true;
        }
    }
}
