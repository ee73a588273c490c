using BriviVik.Modules.Entities;

namespace BriviVik
{
    /// <summary>
    /// 行情列表中的一行: 序号(从1起)与其行情
    /// </summary>
    public class TickDeepLevelModel
    {
        public int Index { get; set; }

        public TickDeepLevelEntity TickEntity { get; set; }
    }
}
