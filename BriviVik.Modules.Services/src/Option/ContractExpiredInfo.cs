namespace BriviVik.Modules.Services.Option
{
    /// <summary>
    /// 期权到期信息:到期类型(月度，季度，周)和到期日，两者都相同才是同一个到期
    /// </summary>
    public class ContractExpiredInfo
    {
        public ContractExpiredInfo(string expiredType, string expiredDate)
        {
            this.ExpiredType = expiredType;
            this.ExpiredDate = expiredDate;
        }

        public string ExpiredType { get; set; }

        public string ExpiredDate { get; set; }

        public override bool Equals(object obj)
        {
            var info = obj as ContractExpiredInfo;
            return info != null && this.ExpiredType == info.ExpiredType && this.ExpiredDate == info.ExpiredDate;
        }

        public override int GetHashCode()
        {
            return (this.ExpiredType ?? string.Empty).GetHashCode() ^ (this.ExpiredDate ?? string.Empty).GetHashCode();
        }
    }
}
