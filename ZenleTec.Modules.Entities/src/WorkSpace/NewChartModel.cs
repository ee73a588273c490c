/*
 * Holds models for the new-function screen. NewSelectModel carries the chosen function and a
 * result flag. CFuncCategory groups functions under a titled category with an icon, and CFuncation
 * describes one function. CChartControlTag tags a chart with its starting chart function, a
 * maximized flag and a sequence number.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZenleTec.Modules.Entities.WorkSpace
{
    /// <summary>
    /// Model form New Functionation UserConrol.
    /// </summary>
    public class NewSelectModel:INotifyPropertyChanged
    {
        /// <summary>
        /// IsResultOK is a plain property and raises no change notice; only SelectFuncation does.
        /// </summary>
        public bool IsResultOK { get; set; }

        private CFuncation selectFuncation;
        public CFuncation SelectFuncation
        {
            get { return selectFuncation; }
            set
            {
                selectFuncation = value;
                this.OnNotifyPropertyChanged("SelectFuncation");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnNotifyPropertyChanged(string info)
        {
            // Copying the handler to a local means that a subscriber removed between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
    /// <summary>
    /// 功能类型分类
    /// </summary>
    public class CFuncCategory
    {
        public CFuncCategory()
        {
            // Defaults avoid nulls: the category is None, and the title and icon are empty.
            this.FuncCategory = EFuncCategory.None;
            this.Title = string.Empty;
            this.Icon = string.Empty;
        }

        /// <summary>
        /// 功能分类
        /// </summary>
        public EFuncCategory FuncCategory { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// The list is created once and exposed without a setter, so callers can add or remove
        /// functions but cannot replace the list.
        /// </summary>
        private List<CFuncation> m_AL = new List<CFuncation>();
        /// <summary>
        /// 功能列表
        /// </summary>
        public List<CFuncation> Funcations
        {
            get
            {
                return m_AL;
            }
        }
    }
    /// <summary>
    /// 功能
    /// </summary>
    public class CFuncation
    {
        public CFuncation()
        {
            this.FuncationType = EFuncationType.None;
            this.Title = string.Empty;
            this.Icon = string.Empty;
        }

        /// <summary>
        /// 功能类型
        /// </summary>
        public EFuncationType FuncationType { get; set; }
        
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }
    }
    /// <summary>
    /// 图表
    /// </summary>
    public class CChartControlTag
    {
        public CChartControlTag()
        {
            this.OrignalChartFunction = EChartFunction.None;
            // An Index of -1 marks a chart not yet numbered; WorkSpace.AddChart assigns the next
            // sequence number to such a chart.
            this.Index = -1;
        }

        /// <summary>
        /// 初始化K线图类型
        /// </summary>
        public EChartFunction OrignalChartFunction { get; set; }

        /// <summary>
        /// 最大化 
        /// </summary>
        public bool Max { get; set; }

        /// <summary>
        /// 序号
        /// </summary> 
        public int Index { get; set; }
    }
}
