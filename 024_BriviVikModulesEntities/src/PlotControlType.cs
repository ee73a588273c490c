namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// Kinds of input control for plot settings; Unknown is the default.
    /// </summary>
    public enum PlotControlType
    {
        Unknown,
        Button,
        CombBox,
        Input,
        Numinput,
        Radio,
        Date,
        Time
    }
}
