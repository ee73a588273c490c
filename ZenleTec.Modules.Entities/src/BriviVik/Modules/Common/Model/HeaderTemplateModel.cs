/*
 * Holds a named column template: a list of HeaderItemModel entries plus a system flag, with a
 * change notice raised from each property setter. ResetIndex renumbers the entries in list order.
 * Clone and CopyForm copy the template item by item, so the result can be edited apart from its
 * source.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common.Model
{
    /// <summary>
    /// 列模板
    /// </summary>
    public class HeaderTemplateModel : ObservableEntity, ICloneable
    {
        private string templateName;
        public string TemplateName
        {
            get { return templateName; }
            // Each setter raises a change notice named after its property. Clone and CopyForm
            // write the backing fields directly and raise none.
            set { templateName = value; RaisePropertyChanged("TemplateName"); }
        }

        private bool isSystem;
        public bool IsSystem
        {
            get { return isSystem; }
            set { isSystem = value; RaisePropertyChanged("IsSystem"); }
        }

        /// <summary>
        /// Starts as an empty list, so a new template, and a clone of a template whose list is
        /// null, still has an empty list rather than null.
        /// </summary>
        private List<HeaderItemModel> headerItems = new List<HeaderItemModel>();
        public List<HeaderItemModel> HeaderItems
        {
            get { return headerItems; }
            set { headerItems = value; RaisePropertyChanged("HeaderItems"); }
        }

        /// <summary>
        /// Numbers entries from 1 in list order, so three items get Index 1, 2 and 3. VisibleIndex
        /// is left unchanged.
        /// </summary>
        public void ResetIndex()
        {
            if (HeaderItems == null)
            {
                return;
            }
            var index = 1;
            foreach (var item in HeaderItems)
            {
                item.Index = index;
                index++; 
            }
        }

        public object Clone()
        {
            var template = new HeaderTemplateModel();
            template.templateName = this.templateName;
            template.isSystem = this.isSystem;
            if (this.headerItems != null)
            {
                template.headerItems = new List<HeaderItemModel>();
                foreach (var item in this.headerItems)
                {
                    // Each item is cloned, so editing a column in the copy leaves the original
                    // template untouched.
                    template.headerItems.Add(item.Clone() as HeaderItemModel);
                }
            }
            return template;
        }

        public void CopyForm(HeaderTemplateModel orgTemplate)
        {
            this.templateName = orgTemplate.templateName;
            this.isSystem = orgTemplate.isSystem;
            if (this.headerItems == null)
            {
                this.headerItems = new List<HeaderItemModel>();
            }
            // The existing list object is cleared and refilled rather than replaced, so code
            // already holding HeaderItems sees the new entries. A null orgTemplate throws.
            this.headerItems.Clear();
            if (orgTemplate.headerItems != null)
            {
                foreach (var item in orgTemplate.headerItems)
                {
                    this.headerItems.Add(item.Clone() as HeaderItemModel);
                }
            }
        }
    }
}
