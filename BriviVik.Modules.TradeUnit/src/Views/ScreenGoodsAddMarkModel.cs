/*
 * View model for a dialog that picks a mark value from the ECodeMarkID list and takes a remark
 * text. The dialog host assigns DocumentOwner. OK sets IsResultOk and closes through that owner.
 * Cancel closes without setting it, so the caller reads IsResultOk, RemarkID and RemarkDesc once
 * the dialog is gone.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using System.ComponentModel.Composition;
using System;
using System.Collections.Generic;
using System.Linq;
using LanroVik;
using BriviVik.Modules.Entities;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略雷达---创建标签
    /// </summary>
    [Export(typeof(ScreenGoodsAddMarkModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsAddMarkModel : TBViewModel, IDocumentContent
    {
        [ImportingConstructor]
        public ScreenGoodsAddMarkModel()
        {
            // Mark1 is preselected and the remark starts empty, so the caller gets defined values
            // even if the user edits nothing.
            RemarkID = ECodeMarkID.Mark1;
            RemarkDesc = string.Empty;

            InitCommands();
        }

        /// <summary>
        /// Stays false unless OK runs, so Cancel or closing the window both read as no result.
        /// </summary>
        public bool IsResultOk { get; private set; }
        /// <summary>
        /// 标签实际值
        /// </summary>
        public ECodeMarkID RemarkID
        {
            get { return GetProperty(() => RemarkID); }
            set { SetProperty(() => RemarkID, value); }
        }
        /// <summary>
        /// 标签备注
        /// </summary>
        public string RemarkDesc
        {
            get { return GetProperty(() => RemarkDesc); }
            set { SetProperty(() => RemarkDesc, value); }
        }

        /// <summary>
        /// 标签下拉列表
        /// </summary>
        public IList<KeyValuePair<Enum, string>> CodeMarkIDList
        {
            // The list is built anew from the enum on every read.
            get { return NormalCommon.ToList(typeof(ECodeMarkID)); }
        }

        public Action<System.ComponentModel.CancelEventArgs> OkAction { get; set; }

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            OkCommand = new DelegateCommand(Ok_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }
        /// <summary>
        /// “确定”按钮
        /// </summary>
        void Ok_Executed()
        {
            IsResultOk = true;

            // Without a host the flag is still set, but nothing closes.
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }
        /// <summary>
        /// “取消”按钮
        /// </summary>
        void Cancel_Executed()
        {
            if (DocumentOwner != null)
            {
                // IsResultOk is left false here, which is all that tells Cancel apart from OK.
                DocumentOwner.Close(this, true);
            }
        }

        #region IDocumentContent

        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Empty, so closing is never vetoed.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get
            {
                return "策略雷达---创建分组";
            }
        }

        #endregion
    }
}
