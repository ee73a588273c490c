namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    /// <summary>
    /// 可清理的日志分组。Guid 固定，系统重置时的自动清理按它勾选各组
    /// </summary>
    public static class GroupConsts
    {
        public static Group[] CreateVisibleCleanableGroups()
        {
            return new[]
            {
                Create("{8C400F09-76D7-4954-8CBD-16546967876E}", "客户端日志", PathConsts.AppRootMark + @"\log"),
                Create("{446202FA-5097-4E4F-A880-15E77A8A48B7}", "数据中心日志", PathConsts.DcRootMark + @"\log"),
                Create("{FE66F0A6-431F-44AC-9669-636500EC96C4}", "云行情日志", PathConsts.AppRootMark + @"\CloudLog"),
                Create("{AD015DD6-8DD3-4D60-BDBF-49B91FFD1545}", "dmp文件", PathConsts.AppRootMark + @"\Dump", PathConsts.DcRootMark + @"\Dump"),
            };
        }

        private static Group Create(string guid, string description, params string[] paths)
        {
            var items = new PathItem[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                items[i] = new PathItem { Path = paths[i], Description = description };
            }
            return new Group { Guid = guid, Description = description, Items = items };
        }
    }
}
