namespace ZenleTec.Services
{
    /// <summary>
    /// 描述类型
    /// </summary>
    public enum EDesciptionType
    {
        /// <summary>
        /// 名字
        /// </summary>
        Name,
        /// <summary>
        /// 描述
        /// </summary>
        Desciption
    }
}
