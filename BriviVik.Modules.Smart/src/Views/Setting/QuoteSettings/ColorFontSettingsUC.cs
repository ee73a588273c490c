/*
 * A user control for editing interface element colors. A list box of element names chooses which
 * entry the view model selects, and a color picker is bound to that entry's color. The view model
 * is created in the constructor and bound in OnLoad. The buttons hand off to the view model's
 * restore, apply and save; OK also sets the host form's DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Common.Theme;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    /// <summary>
    /// 颜色、字体设置用户控件
    /// </summary>
    public partial class ColorFontSettingsUC : UserControl
    {
        /// <summary>
        /// 颜色字体设置数据集
        /// </summary>
        public ColorFontSettingsViewModel ViewModel { get; private set; }

        /// <summary>
        /// 构造
        /// </summary>
        public ColorFontSettingsUC()
        {
            InitializeComponent();
            // Init must run before OnLoad, because SetBindings reads ViewModel and would fail
            // while it is still null.
            Init();
            ControlAppearance.ControlAutoSize(this, false, true, true, false);
        }

        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetBindings();
        }

        /// <summary>
        /// 设置数据绑定
        /// </summary>
        private void SetBindings()
        {
            // The designer sets DisplayMember to Item1 and ValueMember to Item2, so the list shows
            // each tuple's text and SelectedValue yields its EElementColor.
            this.listBoxColorItems.DataSource = this.ViewModel.ElementColors;
            // The nested path aims the picker at the Color of whichever ColorSetItem is currently
            // selected, so a change of selection moves the picker to the new item.
            this.colorPickEditQuote.AddBinding("Color", this.ViewModel, "SelectedColorSetItem.Color");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            this.Text = "颜色设置";
            this.ViewModel = new ColorFontSettingsViewModel();
        }

        /// <summary>
        /// 列表框选择项，更改后处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxColorItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the tuple's Item2 (see ValueMember), so the cast gives the element
            // id to look up.
            var qColor = (EElementColor)this.listBoxColorItems.SelectedValue;
            this.ViewModel?.SelectColorSetItem(qColor);
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">事件参数</param>
        private void BtnDefault_Click(object sender, EventArgs e)
        {
            this.ViewModel?.RestoreDefaultColorSettings();
        }

        /// <summary>
        /// 应用设置
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">事件参数</param>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            // Pushes the edited colors into the theme without saving them.
            this.ViewModel?.ApplyElementColors();
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">事件参数</param>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Saving happens before the dialog result is set, so the colors are stored before the
            // host form closes.
            this.ViewModel?.SaveElementColors();
            this.FindForm().DialogResult = DialogResult.OK;
        }
    }
}
