/*
 * A named custom quote group that holds a list of quote items. Clone returns a new group with the
 * same name, a new list, and each item's own Clone result in the same order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 自定义报价组
    /// </summary>
    public class CustomQuoteGroup : ObservableEntity, ICloneable
    {
        public CustomQuoteGroup() { }

        /// <param name="name"></param>
        public CustomQuoteGroup(string name)
        {
            this.Name = name;
        }

        private string name;
        /// <summary>
        /// 自定义报价组名
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                RaisePropertyChanged("Name");
            }
        }

        private List<CustomQuoteItem> customQuoteItems;
        /// <summary>
        /// 报价组成员
        /// </summary>
        public List<CustomQuoteItem> CustomQuoteItems
        {
            // The list is created lazily, so this getter never returns null, even after the setter
            // was given null.
            get { return customQuoteItems ?? (customQuoteItems = new List<CustomQuoteItem>()); }
            set { customQuoteItems = value; }
        }


        public object Clone()
        {
            var cq = new CustomQuoteGroup() { Name = this.Name };

            foreach (var item in this.CustomQuoteItems)
            {
                // The as cast gives null for any Clone result that is not a CustomQuoteItem, and
                // that null is then added to the list.
                cq.CustomQuoteItems.Add(item.Clone() as CustomQuoteItem);
            }

            return cq;
        }
    }
}
