namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 工作区设置对象
    /// </summary>
    public class WorkSpaceSetting
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 工作区文件全名
        /// </summary>
        public string XmlFile { get; set; }

        /// <summary>
        /// 工作区Dat文件
        /// </summary>
        public string DatFile { get; set; }
        
        /// <summary>
        /// 工作区新名称
        /// </summary>
        public string NewName { get; set; }
    }
}
