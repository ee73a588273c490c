/*
 * Backs a time-mark screening settings dialog. It holds its own ScreenGoodsTimeModel, which Init
 * fills by copying from a caller's model, and exposes the ECodeMarkID choices for binding. Its one
 * command opens a quote-type picker. Only a confirmed selection is written into the model.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.StockUnit;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ScreenGoodsTimeSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsTimeSettingViewModel : TBViewModel
    {
        /// <summary>
        /// 时间标注设置实体
        /// </summary>
        public ScreenGoodsTimeModel TimeScreenModel { get; private set; }
        /// <summary>
        /// 时间标注
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> CodeMarkIDList
        {
            get
            {
                // A new enum-to-text list is built on each get.
                return NormalCommon.ToList(typeof(ECodeMarkID));
            }
        }

        [ImportingConstructor]
        public ScreenGoodsTimeSettingViewModel()
        {
            // Created once, so bindings keep the same instance. Init copies into it rather than
            // replacing it.
            TimeScreenModel = new ScreenGoodsTimeModel();           
        }

        public void Init(ScreenGoodsTimeModel model)
        {
            // Copies into the existing model so the bound object stays the same across Init calls.
            TimeScreenModel.CopyFrom(model);
        }

        private DelegateCommand selectQuotesTypeCmd;
        public DelegateCommand SelectQuotesTypeCmd
        {
            get
            {
                // The command is created lazily on first access and then reused.
                return selectQuotesTypeCmd ?? (selectQuotesTypeCmd = new DelegateCommand(new System.Action(SelectQuotesTypeCmdExecute)));
            }
        }

        private void SelectQuotesTypeCmdExecute()
        {
            QuotesTypesView view = new QuotesTypesView(true, false, false, null, null, false, true, true);

            // The window takes its title and size from the picker view itself.
            FormOptions formOptions = new FormOptions(view.Text)
            {
                ShowDialog = true,
                ShowMinimizeBox = false,
                FormSize = view.Size,
                ShowInTaskbar = false
            };

            DialogResult modalResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions);

            // SelectedCustQuoteType changes only on OK. Any other result leaves the earlier
            // choice.
            if (modalResult == DialogResult.OK)
            {
                TimeScreenModel.SelectedCustQuoteType = view.SelectedQuotesType;           
            }
        }
    }
}
