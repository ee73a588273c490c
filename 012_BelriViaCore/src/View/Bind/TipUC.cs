using System.Diagnostics;
using System.Windows.Forms;
using CyvaNix.Common;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 隐私政策 / 服务协议：两份文本在官网上，这里给出其地址。
    /// </summary>
    public class TipUC : BindDialogUC
    {
        public TipUC(bool isPrivate)
        {
            var url = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Official) + (isPrivate ? "/privacy.html" : "/service.html");
            AddText((isPrivate ? "隐私政策" : "服务协议") + "全文请见：");
            var link = new LinkLabel { Text = url };
            link.SetBounds(20, Height - 16, 340, 24);
            link.Click += (s, e) => Process.Start(url);
            Controls.Add(link);
            NextRow();
            AddButton("关闭", 140, (s, e) => CloseWith(DialogResult.OK));
            NextRow(40);
        }
    }
}
