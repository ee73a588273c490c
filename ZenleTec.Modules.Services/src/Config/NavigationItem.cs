    /*
     * Wraps a persisted navigation setting as a clickable entry. Caption and Image read and write
     * straight through to Info, so the item and its stored setting always agree. OpenCommand
     * raises Click but ignores calls arriving within 250 ms of the last accepted one, which
     * absorbs double clicks. Saving state hands back the same Info object, and restoring replaces
     * it, after which Caption and Image reflect the restored setting.
     */
    using DevExpress.Mvvm;
    using System;
    using BriviVik.Common;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Modules.Entities.WorkSpace;
    using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Services.Config;

namespace ZenleTec.Modules.Services.Config
{
    /// <summary>
    /// 导航
    /// </summary>
    public class NavigationItem : INavigationItem, ISupportState<CNavItemSetting>
    {
        /// <summary>
        /// This constructor leaves Info null and OpenCommand unset, so Caption or Image throw until
        /// Info is assigned.
        /// </summary>
        public NavigationItem()
        {
            
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Seq { get; set; }

        /// <summary>
        /// 设置信息
        /// </summary>
        public CNavItemSetting Info { get; set; }

        /// <summary>
        /// 函数模型
        /// </summary>
        public CFuncModel FuncModel { get; set; }

        /// <summary>
        /// 布局
        /// </summary>
        public CWorkSpaceLayout Layout { get; set; }

        /// <summary>
        /// 单证类型
        /// </summary>
        public EDocumentType DocuemtnType { get; set; }


        public event EventHandler<INavigationItem> Click;


        public string Caption
        {
            get
            {
                return Info.Caption;
            }
            set
            {
                Info.Caption = value;
            }
        }

        public string Image
        {
            get
            {
                return Info.Image;
            }
            set
            {
                Info.Image = value;
            }
        }

        public NavigationItem(CNavItemSetting info)
        {
            this.Info = info;
            this.Seq = 0;
            this.FuncModel = null;
            this.Layout = null;
            this.DocuemtnType = EDocumentType.WorkSheet;

            // Only this constructor creates the command, which is what routes opens through the
            // debounce below.
            this.OpenCommand =  new DelegateCommand(OnOpenCommand);
        }

        /// <summary>
        /// The timestamp starts at construction time, so an open within 250 ms of creating the item
        /// is also ignored.
        /// </summary>
        DateTime m_LastOpen = DateTime.Now;
        private void OnOpenCommand()
        {
            DateTime time = DateTime.Now;
            var span = time - m_LastOpen;
            // For example, with an open accepted at t=0, a call at 200 ms is dropped and leaves
            // m_LastOpen at 0, so a call at 300 ms is accepted.
            if (span.TotalMilliseconds < 250)
            {
                return;
            }

            m_LastOpen = time;

            // The item is passed as both sender and argument, and the null-conditional makes an
            // item with no subscribers a no-op.
            this.Click?.Invoke(this, this);
        }

        /// <summary>
        /// 打开命令
        /// </summary>
        public DelegateCommand OpenCommand { get; set; }

        /// <summary>
        /// 状态保存
        /// </summary>
        /// <returns></returns>
        CNavItemSetting ISupportState<CNavItemSetting>.SaveState()
        {
            // The live Info reference is returned, so later edits through Caption or Image change
            // the saved object too.
            return this.Info;
        }

        void ISupportState<CNavItemSetting>.RestoreState(CNavItemSetting state)
        {
            this.Info = state;
        }
    }
}
