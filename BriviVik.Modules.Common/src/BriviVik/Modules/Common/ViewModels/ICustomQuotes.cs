using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// 自定义数据源组合行情
    /// </summary>
    public interface ICustomQuotes : IUserControl
    {
        /// <summary>
        /// 弹出输入框，填写或修改群组名称
        /// </summary>
        DialogResult ShowInputText(string title, string caption, ref string text);

        /// <summary>
        /// 显示"添加自定义数据源"DockPanel
        /// <param name="customQuoteItem">添加品种</param>
        /// <param name="groupName">自定义组名</param>
        /// <param name="customQuoteItemList">自定义数据源</param>
        /// </summary>
        DialogResult ShowAddCustomQuotes(
            CustomQuoteItem customQuoteItem,
            string groupName,
            ICollection<CustomQuoteItem> customQuoteItemList,
            string title
            );

        /// <summary>
        /// 隐藏"添加自定义数据源"DockPanel
        /// </summary>
        /// <param name="isCancel">当前操作是否是否定的，默认认为DockPanel的操作是肯定的</param>
        void HideCustomQuotes(bool isCancel = false);

        /// <summary>
        /// 获取当前选择的品种列表
        /// </summary>
        IList GetSelectedCp();

        /// <summary>
        /// 选择自定义组
        /// </summary>
        void SelectQuoteGroup(int index);

        /// <summary>
        /// 选择组下面的品种
        /// </summary>
        void SelectQuoteItem(int index);
    }
}
