/*
 * Stores save options with a Style flag and a Digit count. The parameterless constructor sets
 * Style to true and Digit to 2, and neither constructor sets Name, ID or Config.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public class QuantReadTapeSaveInfo
    {
        public QuantReadTapeSaveInfo()
        {
            Style = true;
            Digit = 2;
        }

        public QuantReadTapeSaveInfo(bool style, int digit)
        {
            Style = style;
            Digit = digit;
        }

        public string Name { get; set; }

        public string ID { get; set; }

        public bool Style { get; set; }

        public int Digit { get; set; }

        public QuantReadTapeConfig Config { get; set; }
    }
}
