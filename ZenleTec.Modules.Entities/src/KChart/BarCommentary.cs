/*
 * Pairs one bar's deal time, a double, with the commentary strings for it; the array is kept as
 * passed, not copied.
 */
namespace ZenleTec.Modules.Entities.KChart
{
    public class BarCommentary
    {
        public BarCommentary(double dealTime, string[] commentaries)
        {
            DealTime = dealTime;
            CommentaryList = commentaries;
        }

        public double DealTime { get; private set; }
        public string[] CommentaryList { get; private set; }
    }
}
