using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// A block with the lowercase spelling of its title, for the search box of QuotesBlocksUC.
    /// </summary>
    public class QuotesTypeAppend
    {
        public QuotesType quotesType;
        public string CNSpellName;
    }
}
