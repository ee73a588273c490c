/*
 * Holds the list of line and text style entries for a K-line chart. Unlike the general and label
 * groups, it is not bindable: replacing the list raises no notification. CopyFrom leaves both
 * objects sharing the source's list, whereas Clone builds a new list from each
 * LineTextFieldItem.Clone and keeps a null list null.
 */
using System;
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// K线图样式设置
    /// </summary>
    public class PageSettingStyle:ICloneable
    {
        /// <summary>
        /// 线文本字段项列表
        /// </summary>
        private List<LineTextFieldItem> lineTextFieldList;
        /// <summary>
        /// 线文本字段项列表
        /// </summary>
        public List<LineTextFieldItem> LineTextFieldList
        {
            get { return lineTextFieldList; }
            set { lineTextFieldList = value; }
        }
        public void CopyFrom(PageSettingStyle initStyle)
        {
            //浅拷贝会改变
            LineTextFieldList = initStyle.LineTextFieldList;
        }
        public object Clone()
        {
            PageSettingStyle initStyle = new PageSettingStyle();
            if (this.LineTextFieldList !=null)
            {
                initStyle.LineTextFieldList = new List<LineTextFieldItem>();
                foreach (var lineTxtField in this.LineTextFieldList)
                {
                    initStyle.LineTextFieldList.Add(lineTxtField.Clone() as LineTextFieldItem);
                }
            }
            return initStyle;
        }
    }
}
