/*
 * A fixed set of board levels, each pairing a numeric depth with a display title and a string ID.
 * The constructor is private, so the five static fields are the only instances in this code. Parse
 * turns a depth into its level and falls back to the Null level.
 */
namespace BriviVik.Modules.Model
{
    public class BoardLevel
    {
        private BoardLevel(int levelCore, string name, string uniqueId)
        {
            this.Name = name;
            this.UniqueId = uniqueId;
            this.LevelCore = levelCore;
        }

        /// <summary>
        /// 原始板块层级
        /// </summary>
        public int LevelCore { get; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 唯一ID
        /// </summary>
        public string UniqueId { get; }

        /// <summary>
        /// Scans LegalLevels comparing LevelCore: Parse(2) returns Level2, while 4, -1 or any other
        /// value falls through to Null rather than throwing.
        /// </summary>
        internal static BoardLevel Parse(int level)
        {
            foreach (var item in LegalLevels)
            {
                if (item.LevelCore == level)
                    return item;
            }
            return Null;
        }

        /// <summary>
        /// 无
        /// </summary>
        public static readonly BoardLevel Null = new BoardLevel(-1, "(无)", "none"); // not in LegalLevels.

        /// <summary>
        /// Levels 0 to 3 form the legal range that LegalLevels and Parse accept.
        /// </summary>
        public static readonly BoardLevel Level0 = new BoardLevel(0, "板块分类", "root");

        public static readonly BoardLevel Level1 = new BoardLevel(1, "一级板块", "l1");

        public static readonly BoardLevel Level2 = new BoardLevel(2, "二级板块", "l2");

        public static readonly BoardLevel Level3 = new BoardLevel(3, "三级板块", "l3");

        /// <summary>
        /// Must stay below Level0 to Level3 because static initializers run in text order; placed
        /// earlier, the array would hold nulls and Parse would throw on item.LevelCore.
        /// </summary>
        private static readonly BoardLevel[] LegalLevels = new BoardLevel[]
        {
            Level0, Level1, Level2, Level3
        };
    }
}
