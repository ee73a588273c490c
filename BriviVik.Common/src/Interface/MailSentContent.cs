namespace BriviVik.Common.Interface
{
    /// <summary>
    /// 经"联系我们"发出的邮件内容
    /// </summary>
    public class MailSentContent
    {
        public string Content { get; set; }
    }
}
