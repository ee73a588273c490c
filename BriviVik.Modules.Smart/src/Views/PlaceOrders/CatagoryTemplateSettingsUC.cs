using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Trade.Services;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 本次下单的品种模板: the template of one entry of the batch order's goods list (Index is its
    /// position in the list handed to Init).
    /// </summary>
    public class CatagoryTemplateSetting
    {
        public int Index { get; set; }

        public string Goods { get; set; }

        public CAlgorithmTradeTemplate AlgorithmTradeTemplate { get; set; }
    }

    /// <summary>
    /// Edits copies of the goods' algorithm trade templates; the batch order takes them over when
    /// OnAlgorithmTradeSettingButtonClicked is raised.
    /// </summary>
    public class CatagoryTemplateSettingsViewModel : ViewModelCore
    {
        public List<CatagoryTemplateSetting> MatchedAlgoTradeTemplateSettings { get; private set; } = new List<CatagoryTemplateSetting>();

        public event EventHandler OnAlgorithmTradeSettingButtonClicked;

        public void Init(List<CAlgorithmTradeTemplateInfo> infos)
        {
            MatchedAlgoTradeTemplateSettings = infos
                .Select((x, i) => new { x, i })
                .Where(t => t.x.AlgorithmTradeTemplate != null)
                .Select(t => new CatagoryTemplateSetting { Index = t.i, Goods = t.x.Goods, AlgorithmTradeTemplate = new CAlgorithmTradeTemplate(t.x.AlgorithmTradeTemplate) })
                .ToList();
        }

        public void AlgorithmTradeSettingCmdExecute()
        {
            OnAlgorithmTradeSettingButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 本次下单的品种模板设置
    /// </summary>
    public class CatagoryTemplateSettingsUC : BaseUserControl
    {
        private readonly ListBox listGoods = new ListBox { Dock = DockStyle.Left, Width = 100 };
        private readonly PlainViewModelPanel propertyTemplate = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly Button btnOk = new Button { Text = "确定", Dock = DockStyle.Bottom };

        public CatagoryTemplateSettingsUC()
        {
            ViewModel = new CatagoryTemplateSettingsViewModel();
            base.ViewModel = ViewModel;
            Controls.Add(propertyTemplate);
            Controls.Add(listGoods);
            Controls.Add(btnOk);
            listGoods.DisplayMember = "Goods";
            listGoods.SelectedIndexChanged += (s, e) => propertyTemplate.SelectedObject = (listGoods.SelectedItem as CatagoryTemplateSetting)?.AlgorithmTradeTemplate;
            btnOk.Click += BtnOk_Click;
            this.Load += (s, e) => listGoods.DataSource = ViewModel.MatchedAlgoTradeTemplateSettings;
        }

        public new CatagoryTemplateSettingsViewModel ViewModel { get; private set; }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            ViewModel.AlgorithmTradeSettingCmdExecute();
            if (Form != null)
                Form.DialogResult = DialogResult.OK;
        }
    }
}
