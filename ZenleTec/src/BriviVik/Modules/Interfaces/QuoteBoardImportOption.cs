/*
 * Import settings: an overwrite flag that defaults to false, and a board content list that starts
 * empty.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Interfaces
{
    public class QuoteBoardImportOption
    {
        public bool OverrideOnGoods { get; set; } = false;

        public List<string> BoardContentList { get; set; } = new List<string>();
    }
}
