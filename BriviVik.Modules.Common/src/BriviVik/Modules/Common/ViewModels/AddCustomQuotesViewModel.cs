/*
 * Backs a dialog that either creates a new custom quote item or edits an existing one, depending
 * on whether an item is passed to the constructor. In add mode the constructor builds a fresh item
 * with a new GUID ID and a default title. The confirm command rejects an empty title or one
 * already used by another item. It appends the item to the shared collection only in add mode and
 * then closes the window with OK. Cancel raises a closing request with a false result.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.ViewModels
{
    public class AddCustomQuotesViewModel : ViewModelCore
    {
        /// <summary>
        /// 当前用户组对象
        /// </summary>
        public CustomQuoteItem CurrentCqi { get; set; }
        /// <summary>
        /// 当前用户组内的对象
        /// </summary>
        public ICollection<CustomQuoteItem> CqiList { get; set; }

        public bool IsChanged { get; set; } = false;

        public AddCustomQuotesViewModel(IUserControl view, CustomQuoteItem customQuoteItem, string groupName, ICollection<CustomQuoteItem> allItems) : base(view)
        {
            // A null item switches the dialog into add mode; the item built below is the only one
            // this view model ever appends to the collection.
            isAdd = customQuoteItem == null;
            if (isAdd)
            {
                // The suffix is the current item count: with 3 items the title is the CustomGroup
                // resource text followed by "3", and with a null or empty list it is the resource
                // text alone. A default title that matches an existing one is rejected by the
                // duplicate check on confirm.
                string title = allItems != null && allItems.Count > 0 ? $"{Resources.CustomGroup}{allItems.Count}" : Resources.CustomGroup;
                customQuoteItem = new CustomQuoteItem()
                {
                    ID = Guid.NewGuid().ToString(),
                    Title = title,
                    GroupName = groupName
                };
            }

            CurrentCqi = customQuoteItem;
            CqiList = allItems;
        }

        bool isAdd = true;

        DelegateCommand addCustomQuoteItemCmd;

        public DelegateCommand AddCustomQuoteItemCmd
        {
            get
            {
                return addCustomQuoteItemCmd ?? (addCustomQuoteItemCmd = new DelegateCommand(AddCustomQuoteItemExcute));
            }
        }

        DelegateCommand cancelWindowCmd;

        public DelegateCommand CancelWindowCmd
        {
            get 
            {
                return cancelWindowCmd ?? (cancelWindowCmd = new DelegateCommand(()=> {
                    OnClosingRequest(new DialogEventArgs(false)); //结束Tip弹窗
                }));
            }
        }

        /// <summary>
        /// 添加用户分组
        /// </summary>
        void AddCustomQuoteItemExcute()
        {
            // A clash needs an equal Title and a different ID, so an item being edited is never
            // compared with itself.
            bool isContain = CqiList.Any(it =>
            {
                //与已有分组重复
                return it.Title == CurrentCqi.Title && it.ID != CurrentCqi.ID;
            });

            if (CurrentCqi != null && string.IsNullOrEmpty(CurrentCqi.Title))
            {
                CyvaNix.Common.ClientMessage.ShowMessage(Resources.Warning, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    torsafen.ENotifyMsgLevel.Prompt, "请填写自定义行情名称!");
                return;
            }
            else if (isContain)
            {
                CyvaNix.Common.ClientMessage.ShowMessage(Resources.Error, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    torsafen.ENotifyMsgLevel.Warning, "已存在相同名称的自定义行情，请重新命名!");
                return;
            }
            // In edit mode the passed item was changed in place and is not appended a second time.
            if (isAdd)
            {
                this.CqiList.Add(this.CurrentCqi);
            }
            //关闭当前窗口
            ClientHelper.CloseWindow((UserControl)this.view, DialogResult.OK);
        }
    }
}
