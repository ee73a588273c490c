/*
 * Groups a list of resource items, each a code and name pair, with a list of pattern item codes to
 * form a default setting; CPatternResourceItem is the element type of the first list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    #region 默认模式
    /// <summary>
    /// 统一资源
    /// </summary>
    public class CPatternDefaultSetting
    {
        public CPatternDefaultSetting()
        {
            this.ResourceItems = new List<CPatternResourceItem>();
            this.PatternItemCodes = new List<string>();
        }

        /// <summary>
        /// Keeps the given lists by reference rather than copying them.
        /// </summary>
        public CPatternDefaultSetting(List<CPatternResourceItem> resources, List<String> codes)
        {
            this.ResourceItems = resources;
            this.PatternItemCodes = codes;
        }

        public CPatternDefaultSetting(CPatternDefaultSetting src)
        {
            // The new lists are separate, but they hold the same CPatternResourceItem objects as
            // the source, so editing an item's Code or Name shows in both.
            this.ResourceItems = new List<CPatternResourceItem>(src.ResourceItems);
            this.PatternItemCodes = new List<string>(src.PatternItemCodes);
        }

        public List<CPatternResourceItem> ResourceItems { get; set; }

        public List<string> PatternItemCodes { get; set; }
           
    }

    public class CPatternResourceItem
    {
        public CPatternResourceItem() { }
     
        public CPatternResourceItem(string code, string name)
        {
            this.Code = code;
            this.Name = name;
        }

        public string Code { get; set; }
        public string Name { get; set; } 

    }
    #endregion
}
