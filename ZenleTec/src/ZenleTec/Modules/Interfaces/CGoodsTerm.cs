/*
 * Represents a bar period as a unit (Term), a count (TValue) and an EnableNValue flag, along with
 * shared predefined instances and value equality. The three properties go through BindableBase, so
 * setting one raises a change notification for bound views. Equals and GetHashCode treat a flagged
 * term as equal to any other flagged term of the same unit, whatever its count. Such terms
 * therefore collapse to a single key in dictionaries and sets.
 */
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces
{
    /// <summary>
    /// 商品周期对象
    /// </summary>
    public class CGoodsTerm : DevExpress.Mvvm.BindableBase
    {
        /// <summary>
        /// These are readonly references to mutable objects: setting a property on one, for example
        /// M5Term.TValue, changes it for every holder of that reference.
        /// </summary>
        public static readonly CGoodsTerm T1Term = new CGoodsTerm(ETerm.Tick, 1, false);
        public static readonly CGoodsTerm S10Term = new CGoodsTerm(ETerm.Seconds, 10, false);
        /// <summary>
        /// Equality and hashing ignore TValue when EnableNValue is true, so the -1 given to NSTerm,
        /// NMTerm and NDTerm never affects comparison.
        /// </summary>
        public static readonly CGoodsTerm NSTerm = new CGoodsTerm(ETerm.Seconds, -1, true);

        public static readonly CGoodsTerm M1Term = new CGoodsTerm(ETerm.Minitus, 1, false);
        public static readonly CGoodsTerm M5Term = new CGoodsTerm(ETerm.Minitus, 5, false);
        public static readonly CGoodsTerm M15Term = new CGoodsTerm(ETerm.Minitus, 15, false);
        public static readonly CGoodsTerm M30Term = new CGoodsTerm(ETerm.Minitus, 30, false);
        public static readonly CGoodsTerm H1Term = new CGoodsTerm(ETerm.Hour, 1, false);
        public static readonly CGoodsTerm H4Term = new CGoodsTerm(ETerm.Hour, 4, false);
        public static readonly CGoodsTerm NMTerm = new CGoodsTerm(ETerm.Minitus, -1, true);

        public static readonly CGoodsTerm D1Term = new CGoodsTerm(ETerm.Day, 1, false);
        public static readonly CGoodsTerm NDTerm = new CGoodsTerm(ETerm.Day, -1, true);
        public static readonly CGoodsTerm W1Term = new CGoodsTerm(ETerm.Week, 1, false);
        public static readonly CGoodsTerm MNTerm = new CGoodsTerm(ETerm.Month, 1, false);

        /// <summary>
        /// Defaults to Tick with TValue 0 and no flag, so a default instance does not equal T1Term,
        /// whose count is 1.
        /// </summary>
        public CGoodsTerm()
        {
            this.Term = ETerm.Tick;
            this.TValue = 0;
            this.EnableNValue = false;
        }

        /// <summary>
        /// The two-argument form always produces an unflagged term, which compares by both unit and
        /// count.
        /// </summary>
        public CGoodsTerm(ETerm term, int tvalue)
        {
            this.Term = term;
            this.TValue = tvalue;
            this.EnableNValue = false;
        }

        public CGoodsTerm(ETerm term, int tvalue, bool enablenvalue)
        {
            this.Term = term;
            this.TValue = tvalue;
            this.EnableNValue = enablenvalue;
        }

        /// <summary>
        /// 商品周期对象类型
        /// </summary>
        public ETerm Term
        {
            get { return GetProperty(() => Term); }
            set { SetProperty(() => Term, value); }
        }

        /// <summary>
        /// 周期值
        /// </summary>
        public int TValue
        {
            get { return GetProperty(() => TValue); }
            set { SetProperty(() => TValue, value); }
        }

        /// <summary>
        /// 是否启用了n周期图
        /// </summary>
        public bool EnableNValue
        {
            get { return GetProperty(() => EnableNValue); }
            set { SetProperty(() => EnableNValue, value); }
        }

        /// <summary>
        /// N-terms compare by Term alone. For example, NMTerm equals new CGoodsTerm(Minitus, 5,
        /// true), but M5Term does not equal M15Term.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is CGoodsTerm)) return false;
            var o = obj as CGoodsTerm;
            // A flagged term never equals an unflagged one, even with the same unit and count: new
            // CGoodsTerm(Minitus, -1, false) does not equal NMTerm.
            if (this.EnableNValue != o.EnableNValue) return false;
            if (this.EnableNValue) return (Term == o.Term);
            return (Term == o.Term) && (TValue == o.TValue);
        }
        /// <summary>
        /// Hashes the same fields that Equals compares, so equal terms hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // For M5Term, h is Term's hash times 397 XOR 0, and the result is h*31+5. For
                // NMTerm the XOR uses 1 and the count is skipped. unchecked makes the
                // multiplications wrap instead of throwing in checked builds.
                int h = Term.GetHashCode() * 397 ^ (EnableNValue ? 1 : 0);
                // Because the hash reads mutable properties, changing Term, TValue or EnableNValue
                // on an instance already stored in a hash-based collection leaves that instance
                // filed under its old hash.
                return EnableNValue ? h : h * 31 + TValue;
            }
        }
    }
}
