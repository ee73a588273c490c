/*
 * Output mode for screening results: Mark (0) or CustomQuote (1).
 */
namespace ZenleTec.Modules.Entities.Rpt
{
   public enum ScreenResultOutMode
    {
        Mark,
        CustomQuote
    }
}
