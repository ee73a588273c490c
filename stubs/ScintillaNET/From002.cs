// Stand-in for ScintillaNET's CallTip overloads that take unsigned indices, as the formula editor
// (002) passes them; they show the same call tip as the int forms.
namespace ScintillaNET
{
    public static class CallTipFrom002
    {
        public static void ShowOverload(this CallTip callTip, OverloadList list, uint startIndex)
        {
            callTip.ShowOverload(list, (int)startIndex);
        }

        public static void ShowOverload(this CallTip callTip, OverloadList list, int position, uint startIndex, int highlightStart, int highlightEnd)
        {
            callTip.ShowOverload(list, position, (int)startIndex, highlightStart, highlightEnd);
        }
    }
}
