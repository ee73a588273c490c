/*
 * Collects notification messages published through the DevExpress Messenger and handles them in
 * three ways. Clock-delay messages may trigger a system time sync, and message-box messages are
 * shown at once as a dialog on the UI thread. All others are queued. A background loop started by
 * the constructor wakes each second and drains the queue under a shared lock. It hands the batch
 * to ClientMessageDAL and the push service, raises at most one popup per group, and appends
 * filtered messages to a local log file.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BelriVia.Core.View;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BelriVia.Core.Common
{
    public class NotifyMessage
    {
        /// <summary>
        /// Starts the processing loop immediately; the loop has no exit condition, so it runs for
        /// the life of the process.
        /// </summary>
        public NotifyMessage()
        {
            ProcessMessage();
        }

        private void ProcessMessage()
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    // Batches messages: anything queued during this one-second wait is handled
                    // together in the next pass.
                    await Task.Delay(1000);
                    // Holds the same lock ShowNotifyMessage uses to enqueue, so no message is
                    // added while the list is read and cleared; the whole pass, including the
                    // database call and the log file write, runs under it.
                    lock (lockHelper)
                    {
                        if(alertMsgList.Count == 0)
                        { continue; }

                        List<ClientMsgEntity> msgDBList = new List<ClientMsgEntity>();
                        List<ClientMsgEntity> msgLogList = new List<ClientMsgEntity>();
                        List<IndicatorInfo> robotMsgList = new List<IndicatorInfo>();
                        List<IndicatorInfo> commonMsg = new List<IndicatorInfo>();
                        foreach (var msgAlterEvent in alertMsgList)
                        {
                            if (msgAlterEvent != null)
                            {
                                int type = (int)msgAlterEvent.MsgType;
                                // Each record is stamped with the user logged in when the batch is
                                // processed, not when the message was raised; with no user the
                                // name is empty.
                                string userName = SysGlobals.CurrentUser != null && !string.IsNullOrEmpty(SysGlobals.CurrentUser.UserName) ? SysGlobals.CurrentUser.UserName : string.Empty;
                                ClientMsgEntity msg =new ClientMsgEntity() { UserName = userName, MsgType = type, MsgLevel = (int)msgAlterEvent.MsgLevel, MsgTime = msgAlterEvent.MsgTime, MsgContent = msgAlterEvent.StatusInfo, TerminalType = msgAlterEvent.TerminalType };
                                msgDBList.Add(msg);

                                // Prompt-level messages form the strategy popup group; every other
                                // level goes to the general group, which later also needs a level
                                // above Commonly to pop up.
                                if (msgAlterEvent.MsgLevel == torsafen.ENotifyMsgLevel.Prompt)
                                {
                                    robotMsgList.Add(msgAlterEvent);
                                }
                                else
                                {
                                    commonMsg.Add(msgAlterEvent);
                                }

                                // Only messages matching a filter key, or all of them when no keys
                                // are set, are kept for the local log; the database list gets
                                // every message.
                                if (IsFilterMsg(msg.MsgContent))
                                {
                                    msgLogList.Add(msg);
                                }
                            }
                        }
                        // Cleared here so the next pass starts empty; messages arriving meanwhile
                        // wait for the lock and land in the next batch.
                        alertMsgList.Clear();

                        //写入数据库中
                        try
                        {
                            // If the insert throws, the push call is skipped and only the
                            // exception message is logged; the batch is not requeued.
                            ClientMessageDAL.InsertClientMsgList(msgDBList);
                            BriviVik.Common.Interface.ServiceExtensions.GetMobileMessagePushService().Push(msgDBList);
                        }
                        catch (Exception ex)
                        {
                            Logger.Info(ex.Message);
                        }

                        //检查消息数量，并提示用户
                        CommonHelper.CheckMsgCount();

                        if (SysGlobals.GlMsgSettings.MsgTip.IsMsgTooltip)
                        {
                            //检查策略弹出窗口
                            for (int i = robotMsgList.Count - 1; i >= 0; i--)
                            {
                                var robotAlert = robotMsgList[i];
                                if (SysGlobals.GlMsgSettings.MsgUpdateTypeSetting.HsPopupTypes.Contains(robotAlert.MsgType))
                                {
                                    // Popup text is the status followed by its time as yyyy-MM-dd
                                    // HH:mm:ss inside 【】 brackets.
                                    string msgTime = string.Format("{0} 【{1}】", robotAlert.StatusInfo, robotAlert.MsgTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    ShowNotifier(robotAlert.Title, msgTime, robotAlert.MsgLevel);
                                    break;
                                }
                            }

                            //检查通用消息弹出窗口
                            for (int i = commonMsg.Count - 1; i >= 0; i--)
                            {
                                var commonAlert = commonMsg[i];
                                if (SysGlobals.GlMsgSettings.MsgUpdateTypeSetting.HsPopupTypes.Contains(commonAlert.MsgType) && commonAlert.MsgLevel > torsafen.ENotifyMsgLevel.Commonly)
                                {
                                    string msgTime = string.Format("{0} 【{1}】", commonAlert.StatusInfo, commonAlert.MsgTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    ShowNotifier(commonAlert.Title, msgTime, commonAlert.MsgLevel);
                                    break;
                                }
                            }
                        }
                        commonMsg.Clear();
                        robotMsgList.Clear();

                        //写入日志中
                        if (SysGlobals.GlMsgSettings.MsgFilter.IsWriteLog)
                        {
                            WriteMsgLog(msgLogList);
                        }
                        msgLogList.Clear();
                    }
                }
            });
        }
        #region LocalMethod
        /// <summary>
        /// Returns true when no filter settings or keys exist, so everything is logged by default;
        /// otherwise true only if the content contains one of the key values as a case-sensitive
        /// substring. Example: keys {"timeout"} match "order timeout" but not "Timeout".
        /// </summary>
        private bool IsFilterMsg(string msg)
        {
            if (SysGlobals.GlMsgSettings == null || SysGlobals.GlMsgSettings.MsgFilter == null || SysGlobals.GlMsgSettings.MsgFilter.MsgFilterKeys.Count <= 0)
            { return true; }

            foreach (string filterKey in SysGlobals.GlMsgSettings.MsgFilter.MsgFilterKeys.Values)
            {
                if (msg.Contains(filterKey))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region 监听消息事件
        /// <summary>
        /// Subscribes ShowNotifyMessage to every IndicatorInfo sent through the default Messenger;
        /// until this is called the queue stays empty.
        /// </summary>
        public void RegisterMessenger()
        {
            Messenger.Default.Register<IndicatorInfo>(this, ShowNotifyMessage);
        }

        public void UnregisterMessenger()
        {
            Messenger.Default.Unregister<IndicatorInfo>(this);
        }

        /// <summary>
        /// Shared between the Messenger handler, which adds to it, and the background loop, which
        /// drains it; every access goes through lockHelper.
        /// </summary>
        private List<IndicatorInfo> alertMsgList = new List<IndicatorInfo>();
        /// <summary>
        /// SYSTIME_DELAY and MESSAGE_BOX messages are handled right away and never queued;
        /// everything else is timestamped if needed and queued for the loop.
        /// </summary>
        private void ShowNotifyMessage(IndicatorInfo msg)
        {
            if (msg.MsgId == torsafen.ENotifyMsgId.G_MSG_ID_SYSTIME_DELAY)
            {
                // Runs off the caller's thread because DelayHappen blocks on a dialog through
                // Invoke.
                System.Threading.Tasks.Task.Run(() =>
                {
                    // With automatic update enabled the sync runs without asking; otherwise the
                    // user is asked, and a prompt already open makes DelayHappen return false.
                    if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.UpdateTimeEnable || DelayHappen())
                    {
                        //同步系统时间
                        var nativeErr = DataManager.Instance.NativeCommon.syncSystemTime(SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.UpdateTimeServer);
                        if (!nativeErr.Succcess)
                        {
                            // A failed sync is reported by re-entering this method with a
                            // MESSAGE_BOX message, which takes the dialog path below.
                            ShowNotifyMessage(new IndicatorInfo(EIndicatorStatus.WindowTool, nativeErr.note, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, "时钟同步失败"));
                        }
                    }
                });

                return;
            }

            if (msg.MsgType == torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX)
            {
                //窗口消息
                MessageBoxIcon msgBoxIcon = MessageBoxIcon.Hand;
                // Levels not listed here, such as Prompt, keep the Hand default.
                switch (msg.MsgLevel)
                {
                    case torsafen.ENotifyMsgLevel.Fatal:
                    case torsafen.ENotifyMsgLevel.Error:
                        msgBoxIcon = MessageBoxIcon.Hand;
                        break;
                    case torsafen.ENotifyMsgLevel.Commonly:
                    case torsafen.ENotifyMsgLevel.System:
                        msgBoxIcon = MessageBoxIcon.Asterisk;
                        break;
                    case torsafen.ENotifyMsgLevel.Warning:
                        msgBoxIcon = MessageBoxIcon.Exclamation;
                        break;
                    default:
                        break;
                }

                // The main form owns the dialog once its handle exists; before that the login form
                // does.
                Form owner = (AppHelper.MainForm == null || !AppHelper.MainForm.IsHandleCreated) ? (Form)AppHelper.LoginForm : (Form)AppHelper.MainForm;
                // BeginInvoke moves the dialog to the owner's UI thread without blocking the
                // sender.
                owner.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(owner, msg.StatusInfo, msg.Title, MessageBoxButtons.OK, msgBoxIcon);
                }));

                return;
            }

            //提示消息
            lock (lockHelper)
            {
                // Messages sent without a time get the enqueue time, which is what the popup and
                // the log show.
                if (msg.MsgTime == DateTime.MinValue)
                { msg.MsgTime = DateTime.Now; }

                alertMsgList.Add(msg);
            }
        }

        /// <summary>
        /// Set while a clock-sync prompt is open, so a second delay message does not stack another
        /// one.
        /// </summary>
        private bool m_isDelayMsgShowing;
        /// <summary>
        /// Returns true only if the user answers Yes, and false at once when a prompt is already
        /// showing. Invoke blocks this worker thread until the dialog closes, so the flag stays set
        /// for the dialog's whole lifetime.
        /// </summary>
        private bool DelayHappen()
        {
            if (m_isDelayMsgShowing)
            {
                return false;
            }

            m_isDelayMsgShowing = true;
            Form owner = (AppHelper.MainForm == null || !AppHelper.MainForm.IsHandleCreated) ? (Form)AppHelper.LoginForm : (Form)AppHelper.MainForm;

            bool bOk = false;
            owner.Invoke(new Action(() => {
                bOk = MessageBox.Show(owner, "本地时钟不准确，是否同步系统时钟？", "时钟同步", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }));

            m_isDelayMsgShowing = false;
            return bOk;
        }

        /// <summary>
        /// Shows the in-app alert on the main form if its handle exists, else on the login form;
        /// off the UI thread it re-posts itself to that form's thread. If neither form has a
        /// handle, nothing is shown.
        /// </summary>
        private void ShowNotifier(string msgTitle, string msgContent, torsafen.ENotifyMsgLevel msgLevel)
        {
            if (AppHelper.MainForm != null && AppHelper.MainForm.IsHandleCreated)
            {
                if (AppHelper.MainForm.InvokeRequired)
                {
                    AppHelper.MainForm.BeginInvoke(new Action(() => ShowNotifier(msgTitle, msgContent, msgLevel)));
                }
                else
                {
                    AppHelper.CMainForm.ShowAlertMessage(msgTitle, msgContent, msgLevel);
                }
            }
            else if (AppHelper.LoginForm != null && AppHelper.LoginForm.IsHandleCreated)
            {
                if (AppHelper.LoginForm.InvokeRequired)
                {
                    AppHelper.LoginForm.BeginInvoke(new Action(() => ShowNotifier(msgTitle, msgContent, msgLevel)));
                }
                else
                {
                    AppHelper.CLoginForm.ShowAlertMessage(msgTitle, msgContent, msgLevel);
                }
            }
        }

        /// <summary>
        /// Static, so all instances share one lock, while each instance keeps its own queue.
        /// </summary>
        private static readonly object lockHelper = new object();
        #endregion

        #region 写入本地日志
        /// <summary>
        /// Builds all lines in memory and appends them to SystemConfig.MsgSettingsLog in one call.
        /// Each line holds the time with milliseconds (empty if missing), the type's description
        /// (type 0 when null) and the content, separated by two spaces and ended with CRLF.
        /// </summary>
        public void WriteMsgLog(List<ClientMsgEntity> msgLost)
        {
            if (msgLost == null || msgLost.Count <= 0)
            { return; }

            try
            {
                using (MemoryStream mStream = new MemoryStream())
                {
                    foreach (var msgArgs in msgLost)
                    {
                        string msg = (msgArgs.MsgTime.HasValue ? msgArgs.MsgTime.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : string.Empty) + "  " + NormalCommon.GetDescription((torsafen.ENotifyMsgType)(msgArgs.MsgType ?? 0)) + "  " + msgArgs.MsgContent + "\r\n";
                        byte[] msgBuf = System.Text.Encoding.UTF8.GetBytes(msg);
                        mStream.Write(msgBuf, 0, msgBuf.Length);
                    }
                    mStream.Flush();

                    FileHelper.MemoryStreamToFile(mStream, SystemConfig.MsgSettingsLog, FileMode.Append);
                }
            }
            catch (Exception ex)
            {
                Logger.Info(ex.Message);
            }
        }
        #endregion
    }
}
