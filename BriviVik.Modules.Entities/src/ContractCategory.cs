/*
 * Pairs an exchange with a category name and gives the pair value equality, so it can serve as a
 * dictionary or set key.
 */
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// A contract category is a contract class means this contract belongs to which class.
    /// </summary>
    public class ContractCategory
    {
        public ContractCategory(NativeExchange exch, string category)
        {
            this.Exch = exch;
            this.Category = category;
        }

        public NativeExchange Exch { get; set; }

        public string Category { get; set; }

        public override bool Equals(object obj)
        {
            var cc = obj as ContractCategory;
            if (null != cc)
            {
                return this.Exch == cc.Exch &&
                       this.Category == cc.Category;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null Category hashes to 0 whatever the exchange. Equal instances have either both
            // categories null or equal categories, so their hashes still match.
            if (this.Category == null)
            {
                return 0;
            }
            return this.Exch.GetHashCode() ^ this.Category.GetHashCode();
        }
    }
}
