/*
 * Identifies a strike row by strike, underlying target, expiry and the OptionIsAOrM flag, and
 * serves as its equality key. The strike is kept as a four-decimal string, so nearly equal doubles
 * compare equal.
 */
namespace BriviVik.Modules.Entities.Option
{
    public class PairTickIdentity
    {
        public PairTickIdentity(double price, string target, string expireDate, bool optionIsAOrM)
        {
            Price = price;
            StrikePrice = GetStrikePrice(price);
            Target = target;
            ExpireDate = expireDate;
            OptionIsAOrM = optionIsAOrM;
        }

        public string StrikePrice { get; set; }

        public double Price { get; set; }

        public string Target { get; set; }

        public string ExpireDate { get; set; }

        public bool OptionIsAOrM { get; set; }

        public override int GetHashCode()
        {
            // Hashes the same four fields that Equals compares, so equal identities hash equally;
            // the raw Price is in neither.
            return (this.StrikePrice.ToString() + this.Target.ToString() + this.ExpireDate.ToString() + this.OptionIsAOrM.ToString()).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Accepts either another PairTickIdentity or a TShapeTickEntity, in which case that
            // row's PairTickID is compared.
            var right = obj.GetType() == typeof(PairTickIdentity) ? (PairTickIdentity)obj : ((TShapeTickEntity)obj).PairTickID;
            return right.StrikePrice == this.StrikePrice && right.Target == this.Target && right.ExpireDate == this.ExpireDate && right.OptionIsAOrM == this.OptionIsAOrM;
        }

        public static PairTickIdentity Parse(double price, string target, string expireDate, bool optionIsAOrM)
        {
            return new PairTickIdentity(price, target, expireDate, optionIsAOrM);
        }

        private string GetStrikePrice(double price)
        {
            // Formats with four decimals under the current culture, so 2.55 and 2.55004 both give
            // 2.5500.
            return price.ToString("F4");
        }
    }
}
