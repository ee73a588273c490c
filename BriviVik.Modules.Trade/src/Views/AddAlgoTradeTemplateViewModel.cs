/*
 * A view model exported through MEF, with a new instance for each import, that holds only a
 * settable template name; its constructor does nothing.
 */
using System.ComponentModel.Composition;
using BriviVik.Entities;

namespace ZenleTec.Modules.Trade.Views
{
    [Export(typeof(AddAlgoTradeTemplateViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class AddAlgoTradeTemplateViewModel
    {
        [ImportingConstructor]
        public AddAlgoTradeTemplateViewModel()
        {

        }

        public string TemplateName { get; set; }
    }
}
