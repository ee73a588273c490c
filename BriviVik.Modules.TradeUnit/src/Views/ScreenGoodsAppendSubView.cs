using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 添加商品: 添加方式, 指定商品/板块的选择, 周期; 确定时把勾选的周期记入 SelectTerms.
    /// </summary>
    public partial class ScreenGoodsAppendSubView : UserControl
    {
        public ScreenGoodsAppendSubViewModel ViewModel { get; private set; }

        public ScreenGoodsAppendSubView()
        {
            this.InitializeComponent();
            this.ViewModel = ServiceLocator.Current.GetInstance<ScreenGoodsAppendSubViewModel>();
            this.goodsTermSettingUC.ViewModel = this.ViewModel.GoodsTermSettingViewModel;

            ScreenGoodsAppendSubModel model = this.ViewModel.AppendSubModel;
            this.txtDesignGoods.DataBindings.Add("Text", model, nameof(model.DesignGoodsStr), false, DataSourceUpdateMode.Never);
            this.txtDesignPlate.DataBindings.Add("Text", model, nameof(model.DesignPlate), false, DataSourceUpdateMode.Never);
            // 各周期勾选框的 Tag 是它对应的 EnableTerm 属性名
            foreach (CheckBox term in this.flpTerms.Controls.OfType<CheckBox>())
            {
                term.DataBindings.Add("Checked", model, (string)term.Tag, false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        private void rbType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            if (radio.Checked)
            {
                this.ViewModel.AppendSubModel.AppendSubType = (EScreenGoodsAppendSubType)radio.Tag;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddCommand.Execute(null);
        }

        private void btnCustomQuote_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddByCustomQuoteCommand.Execute(this);
        }

        private void btnTree_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddByTreeCommand.Execute(this);
        }

        private void btnPlate_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddByQuotePlateCommand.Execute(this);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            this.ViewModel.AppendSubModel.SelectTerms = this.ViewModel.AppendSubModel.GetEnableTerms();
            this.FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.FindForm().DialogResult = DialogResult.Cancel;
        }
    }
}
