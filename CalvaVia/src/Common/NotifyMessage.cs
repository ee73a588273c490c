/*
 * Collects IndicatorInfo notifications sent through the DevExpress Messenger and turns them into
 * stored records, mobile pushes, desktop alerts and log lines. After RegisterMessenger,
 * ShowNotifyMessage either shows a modal message box at once or queues the message in
 * alertMsgList. The constructor starts a background loop that wakes once a second and drains that
 * queue under lockHelper. For each batch it saves and pushes every entry, shows at most one alert
 * per level group on whichever main or login form exists, and appends keyword-matched entries to
 * the message log. The lock is static, so every instance shares it, while each instance keeps its
 * own queue.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Common;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using CalvaVia.View;
using BriviVik.Common.Interface;

namespace CalvaVia.Common
{
    /// <summary>
    /// 消息提示
    /// </summary>
    public class NotifyMessage
    {
        #region 私有字段
        /// <summary>
        /// Pending messages, filled by ShowNotifyMessage and emptied by the background loop;
        /// touched only while lockHelper is held.
        /// </summary>
        private List<IndicatorInfo> alertMsgList = new List<IndicatorInfo>();
        private static readonly object lockHelper = new object();
        #endregion

        public NotifyMessage()
        {
            ProcessMessage();
        }

        /// <summary>
        /// 处理消息提示
        /// </summary>
        private void ProcessMessage()
        {
            // The loop has no exit condition or cancellation, so each constructed instance adds
            // another polling task for the life of the process.
            Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(1000);
                    // The whole batch, including the database and push calls, runs inside the
                    // lock, so ShowNotifyMessage callers wait until a cycle ends.
                    lock (lockHelper)
                    {
                        // continue leaves the lock and waits another second.
                        if (alertMsgList.Count == 0)
                            continue;

                        ENotifyMsgType msgType;
                        List<ClientMsgEntity> msgList = new List<ClientMsgEntity>();
                        List<ClientMsgEntity> msgLostLog = new List<ClientMsgEntity>();
                        List<IndicatorInfo> msgNoTip = new List<IndicatorInfo>();   // 登录提示信息
                        List<IndicatorInfo> msgTip = new List<IndicatorInfo>();

                        foreach (IndicatorInfo msg in alertMsgList)
                        {
                            if (msg == null)
                                continue;

                            msgType = msg.MsgType;

                            // Entities carry an empty user name when nobody is logged in.
                            string userName = SysGlobals.CurrentUser != null && !string.IsNullOrEmpty(SysGlobals.CurrentUser.UserName) ? SysGlobals.CurrentUser.UserName : string.Empty;
                            ClientMsgEntity entity = new ClientMsgEntity
                            {
                                UserName = userName,
                                MsgType = (int)msgType,
                                MsgLevel = (int)msg.MsgLevel,
                                MsgTime = msg.MsgTime,
                                MsgContent = msg.StatusInfo,
                                TerminalType = msg.TerminalType
                            };
                            msgList.Add(entity);

                            // System-level messages form one alert group and all other levels form
                            // the other; each group yields at most one popup per cycle.
                            if (msg.MsgLevel == ENotifyMsgLevel.System)
                            {
                                msgNoTip.Add(msg);
                            }
                            else
                            {
                                msgTip.Add(msg);
                            }

                            // Every message also goes to the log list when no filter keys are
                            // configured, because IsFilterMsg then returns true.
                            if (IsFilterMsg(entity.MsgContent))
                            {
                                msgLostLog.Add(entity);
                            }
                        }

                        // The queue is cleared before persisting, so a batch whose insert or push
                        // throws is only logged and is not retried.
                        alertMsgList.Clear();

                        try
                        {
                            ClientMessageDAL.InsertClientMsgList(msgList);
                            ServiceExtensions.GetMobileMessagePushService().Push(msgList); // 消息推送到移动端
                        }
                        catch (Exception ex)
                        {
                            Logger.Info(ex.Message);
                        }

                        CommonHelper.CheckMsgCount();

                        #region 警告和错误信息

                        if (SysGlobals.GlMsgSettings.MsgTip.IsMsgTooltip) //开启Tip提示
                        {
                            // Walks backwards so the last queued message whose type is enabled for
                            // popups wins; for example, with types A, B, A queued and A and B
                            // enabled, only the second A is shown.
                            for (int i = msgNoTip.Count - 1; i >= 0; i--)
                            {
                                IndicatorInfo msg = msgNoTip[i];
                                if (SysGlobals.GlMsgSettings.MsgUpdateTypeSetting.HsPopupTypes.Contains(msg.MsgType))
                                {
                                    string statusInfo = string.Format("{0} 【{1}】", msg.StatusInfo, msg.MsgTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    ShowNotifier(msg.Title, statusInfo, msg.MsgLevel);
                                    break;
                                }
                            }

                            for (int i = msgTip.Count - 1; i >= 0; i--)
                            {
                                IndicatorInfo msg = msgTip[i];
                                // Non-system messages also need a level ranked above Info in the
                                // enum's order, so Info-level ones never pop up.
                                if (SysGlobals.GlMsgSettings.MsgUpdateTypeSetting.HsPopupTypes.Contains(msg.MsgType)
                                    && msg.MsgLevel > ENotifyMsgLevel.Info)
                                {
                                    string statusInfo = string.Format("{0} 【{1}】", msg.StatusInfo, msg.MsgTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    ShowNotifier(msg.Title, statusInfo, msg.MsgLevel);
                                    break;
                                }
                            }
                        }

                        #endregion

                        msgNoTip.Clear();
                        msgTip.Clear();

                        // Entries are written only when the log switch is on; the keyword list
                        // alone decides which entries are collected.
                        if (SysGlobals.GlMsgSettings.MsgFilter.IsWriteLog)
                            WriteMsgLog(msgLostLog);

                        msgLostLog.Clear();
                    }
                }
            });
        }

        /// <summary>
        /// 是否在提示消息的过滤文字内
        /// </summary>
        private bool IsFilterMsg(string msg)
        {
            // Missing settings, a missing filter or an empty key list all count as a match, so
            // every message passes.
            if (SysGlobals.GlMsgSettings == null || SysGlobals.GlMsgSettings.MsgFilter == null || SysGlobals.GlMsgSettings.MsgFilter.MsgFilterKeys.Count <= 0)
                return true;

            foreach (string key in SysGlobals.GlMsgSettings.MsgFilter.MsgFilterKeys.Values)
            {
                // Case-sensitive substring test against each configured value; the dictionary's
                // keys are not consulted.
                if (msg.Contains(key))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void RegisterMessenger()
        {
            // Until this is called, nothing reaches the queue and the loop only idles.
            Messenger.Default.Register<IndicatorInfo>(this, ShowNotifyMessage);
        }

        /// <summary>
        /// 取消注册消息
        /// </summary>
        public void UnregisterMessenger()
        {
            Messenger.Default.Unregister<IndicatorInfo>(this);
        }

        /// <summary>
        /// 记录消息日志
        /// </summary>
        public void WriteMsgLog(List<ClientMsgEntity> msgLost)
        {
            if (msgLost == null || msgLost.Count <= 0)
                return;

            try
            {
                // Lines are built in memory and appended to SystemConfig.MsgSettingsLog in one
                // call.
                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (ClientMsgEntity msg in msgLost)
                    {
                        // Each line holds the time with milliseconds (empty when absent), the
                        // type's description (a null type is read as enum value 0) and the
                        // content, separated by two spaces and ending in CRLF.
                        string contentStr = string.Format(
                            "{0}  {1}  {2}\r\n",
                            msg.MsgTime.HasValue ? msg.MsgTime.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : string.Empty,
                            NormalCommon.GetDescription((ENotifyMsgType)(msg.MsgType ?? 0)),
                            msg.MsgContent
                        );
                        byte[] bytes = Encoding.UTF8.GetBytes(contentStr);
                        ms.Write(bytes, 0, bytes.Length);
                    }

                    ms.Flush();
                    FileHelper.MemoryStreamToFile(ms, SystemConfig.MsgSettingsLog, System.IO.FileMode.Append);
                }
            }
            catch (Exception ex)
            {
                // Write failures are only logged, and those entries are not written.
                Logger.Info(ex.Message);
            }
        }

        /// <summary>
        /// 显示消息提示
        /// </summary>
        private void ShowNotifier(string msgTitle, string msgContent, ENotifyMsgLevel msgLevel)
        {
            // The main form takes priority over the login form; if neither has a window handle,
            // the alert is dropped.
            if (AppHelper.MainForm != null && AppHelper.MainForm.IsHandleCreated)
            {
                if (AppHelper.MainForm.InvokeRequired)
                {
                    // Re-posts the same call to the form's UI thread, where InvokeRequired is
                    // false and the alert is shown.
                    AppHelper.MainForm.BeginInvoke(new Action(() => ShowNotifier(msgTitle, msgContent, msgLevel)));
                    return;
                }

                AppHelper.CMainForm.ShowAlertMessage(msgTitle, msgContent, msgLevel);
            }
            else if (AppHelper.LoginForm != null && AppHelper.LoginForm.IsHandleCreated)
            {
                if (AppHelper.LoginForm.InvokeRequired)
                {
                    AppHelper.LoginForm.BeginInvoke(new Action(() => ShowNotifier(msgTitle, msgContent, msgLevel)));
                    return;
                }

                AppHelper.CLoginForm.ShowAlertMessage(msgTitle, msgContent, msgLevel);
            }
        }

        /// <summary>
        /// 显示消息
        /// </summary>
        private void ShowNotifyMessage(IndicatorInfo msg)
        {
            // Message-box messages bypass the queue and block the sending thread until the box is
            // closed.
            if (msg.MsgType == ENotifyMsgType.G_MSG_MESSAGE_BOX)
            {
                // Error is also the icon for any level not listed below, such as System.
                MessageBoxIcon icon = MessageBoxIcon.Error;
                switch (msg.MsgLevel)
                {
                    case ENotifyMsgLevel.Error:
                        icon = MessageBoxIcon.Error;
                        break;
                    case ENotifyMsgLevel.Info:
                    case ENotifyMsgLevel.Prompt:
                        icon = MessageBoxIcon.Information;
                        break;
                    case ENotifyMsgLevel.Warning:
                        icon = MessageBoxIcon.Warning;
                        break;
                }
                MessageBox.Show(msg.StatusInfo, msg.Title, MessageBoxButtons.OK, icon);
                return;
            }

            lock (lockHelper)
            {
                // Unset times are stamped on arrival, which changes the sender's object, so batch
                // records and popups show when the message was queued.
                if (msg.MsgTime == DateTime.MinValue)
                    msg.MsgTime = DateTime.Now;
                alertMsgList.Add(msg);
            }
        }
    }
}
