using System.Windows.Forms;
using CyvaNix.Common;
using torsafen;
using ZenleTec.Modules.Entities.Account;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 只有说明文字和“关闭”按钮的提示对话框。
    /// </summary>
    public abstract class PromptUC : BindDialogUC
    {
        protected void AddClose()
        {
            AddButton("关闭", 140, (s, e) => CloseWith(DialogResult.OK));
            NextRow(40);
        }
    }

    /// <summary>
    /// 友情提醒：尚未关注微信服务号。
    /// </summary>
    public class WatchServerUC : PromptUC
    {
        public WatchServerUC()
        {
            AddText("您尚未关注微信服务号，关注后可在微信中接收交易和预警消息。", 40);
            AddClose();
        }
    }

    /// <summary>
    /// 通告：请到官网查看最新通告。
    /// </summary>
    public class NotifyUC : PromptUC
    {
        public NotifyUC()
        {
            var url = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Official);
            AddText("有新的通告，请到官网查看：");
            AddLink(url);
            AddClose();
        }
    }

    /// <summary>
    /// 无权限说明：lessDay 不小于 0 时是权限到期提醒，否则说明软件账户（bNoSoftPermission）或交易账户没有该权限。
    /// </summary>
    public class NoPermissionPromptUC : PromptUC
    {
        public NoPermissionPromptUC(bool bNoSoftPermission, NativePrivilegeType privilegeType, int lessDay, string comdid, string account)
        {
            var func = NormalCommon.GetDescription(privilegeType);
            AddText(lessDay >= 0
                ? string.Format("账户 {0} 的“{1}”权限将在 {2} 天后到期。", account, func, lessDay)
                : string.Format("{0} {1} 没有“{2}”权限。", bNoSoftPermission ? "软件账户" : "交易账户", account, func), 40);
            if (!string.IsNullOrEmpty(comdid))
            {
                AddText("品种：" + comdid);
            }
            AddText("如需开通，请联系您的服务商。");
            AddClose();
        }
    }

    /// <summary>
    /// 云端功能需要开通的说明。
    /// </summary>
    public class NeedBuyCloudPromptUC : PromptUC
    {
        public NeedBuyCloudPromptUC(TradeCloudJumpArgs args)
        {
            AddText(string.IsNullOrEmpty(args?.Desc) ? "该功能需要开通云端权限。" : args.Desc, 40);
            AddText("如需开通，请联系您的服务商。");
            AddClose();
        }
    }
}
