namespace BriviVik.Modules.Smart
{
    /// <summary>
    /// One entry of the order-volume rule lists: the text shown (DisplayMember "Description") and
    /// the rule it stands for (ValueMember "value").
    /// </summary>
    public class TraderVolumeRuleItem
    {
        public TraderVolumeRuleItem(string description, BriviVik.Modules.Entities.ETraderVolumeRule value)
        {
            Description = description;
            this.value = value;
        }

        public string Description { get; set; }

        public BriviVik.Modules.Entities.ETraderVolumeRule value { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }
}
