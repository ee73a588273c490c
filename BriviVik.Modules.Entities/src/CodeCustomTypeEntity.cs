/*
 * Pairs a long code id, which the only constructor requires, with three free-form string fields
 * that stay null until a caller sets them.
 */
namespace BriviVik.Modules.Entities
{
    public class CodeCustomTypeEntity
    {
        public CodeCustomTypeEntity(long codeId)
        {
            this.NativeCodeID = codeId;
        }

        public long NativeCodeID
        {
            get;
            set;
        }

        public string CustomField1
        {
            get;
            set;
        }

        public string CustomField2
        {
            get;
            set;
        }

        public string CustomField3
        {
            get;
            set;
        }
    }
}
