using torsafen;

namespace BriviVik.Common.Interface
{
    public interface ILoginForm
    {
        /// <summary>
        /// 显示提示消息
        /// </summary>
        /// <param name="msgTitle"></param>
        /// <param name="msgContent"></param>
        /// <param name="msgLevel"></param>
        void ShowAlertMessage(string msgTitle, string msgContent, ENotifyMsgLevel msgLevel);
    }
}
