// Stand-in for MiniBlink.BlinkHelper. 023's ImportCustQuoteViewMode imports it with `using static`
// but calls none of its members.
namespace MiniBlink
{
    public static class BlinkHelper
    {
    }
}
