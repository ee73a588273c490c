namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// Volume rule kinds numbered from 0 in declaration order, with Volume first.
    /// </summary>
    public enum ETraderVolumeRuleType
    {
        Volume = 0,
        Ratio,
        RiskRatio,
        Lever,
        Amount
    }
}
