/*
 * Turns user-facing notices into IndicatorInfo objects and broadcasts them through the DevExpress
 * default messenger. The level-named helpers fix the notify level, send on the default channel,
 * and log the same text with a fixed prefix. The plain overloads chain down to one sender that
 * fills in the terminal type and message id. A second channel, keyed by
 * MessageIDs.ShowBusyIndicator, carries busy-status payloads: receivers register for a payload
 * type, and the show and hide calls send on that token.
 */
namespace CyvaNix.Common
{
    using DevExpress.Mvvm;
    using System;
    using CyvaNix.Log;
    using torsafen;

    public static class ClientMessage
    {
        /// <summary>
        /// Uses the local terminal type and, unlike the level helpers, writes nothing to the log.
        /// </summary>
        public static void ShowMessage(string msgTitle, ENotifyMsgType msgType, ENotifyMsgLevel msgLevel, string msgContent)
        {
            ShowMessage(msgTitle, msgType, msgLevel, msgContent, NativeTerminalType.TT_Local);
        }

        /// <summary>
        /// Each level helper shows the notice first and then logs title, type and content. Prompt
        /// logs at info level and Fatal through FatalError.
        /// </summary>
        public static void Info(string msgTitle, ENotifyMsgType msgType, string msgContent)
        {
            ShowMessage(msgTitle, msgType, ENotifyMsgLevel.Info, msgContent);
            Logger.Info(string.Format("来自消息中心：{0} {1} {2}", msgTitle, msgType, msgContent));
        }
        public static void Prompt(string msgTitle, ENotifyMsgType msgType, string msgContent)
        {
            ShowMessage(msgTitle, msgType, ENotifyMsgLevel.Prompt, msgContent);
            Logger.Info(string.Format("来自消息中心：{0} {1} {2}", msgTitle, msgType, msgContent));
        }
        public static void Warn(string msgTitle, ENotifyMsgType msgType, string msgContent)
        {
            ShowMessage(msgTitle, msgType, ENotifyMsgLevel.Warning, msgContent);
            Logger.Warn(string.Format("来自消息中心：{0} {1} {2}", msgTitle, msgType, msgContent));
        }
        public static void Error(string msgTitle, ENotifyMsgType msgType, string msgContent)
        {
            ShowMessage(msgTitle, msgType, ENotifyMsgLevel.Error, msgContent);
            Logger.Error(string.Format("来自消息中心：{0} {1} {2}", msgTitle, msgType, msgContent));
        }
        public static void Fatal(string msgTitle, ENotifyMsgType msgType, string msgContent)
        {
            ShowMessage(msgTitle, msgType, ENotifyMsgLevel.Fatal, msgContent);
            Logger.FatalError(string.Format("来自消息中心：{0} {1} {2}", msgTitle, msgType, msgContent));
        }

        public static void ShowMessage(string msgTitle, ENotifyMsgType msgType, ENotifyMsgLevel msgLevel, string msgContent, torsafen.NativeTerminalType terminalType)
        {
            // The enum is cast because IndicatorInfo keeps the terminal type as an int.
            ShowMessage(msgTitle, msgType, msgLevel, msgContent, (int)terminalType);
        }

        public static void ShowMessage(string msgTitle, ENotifyMsgType msgType, ENotifyMsgLevel msgLevel, string msgContent, int terminalType, ENotifyMsgId id = ENotifyMsgId.G_MSG_ID_DEFAULT)
        {
            // Content comes before title in IndicatorInfo's argument order, and the overlay flag
            // is always passed as true.
            IndicatorInfo info = new IndicatorInfo(EIndicatorStatus.WindowTool, msgContent, msgType, msgLevel, msgTitle, true, terminalType, id);
            Messenger.Default.Send(info);
        }

        public static void RegisterStatusInfo<T>(object obj, Action<T> callBack)
        {
            // The callback only gets messages of type T sent with the busy-indicator token, so T
            // must match the type later given to ShowStatusInfo.
            Messenger.Default.Register<T>(obj, MessageIDs.ShowBusyIndicator, callBack);
        }

        public static void ShowStatusInfo<T>(T info)
        {
            Messenger.Default.Send(info, MessageIDs.ShowBusyIndicator);
        }

        public static void HiddenStatusInfo()
        {
            // The hide signal is an IndicatorInfo with BusyHide, so only receivers registered with
            // T as IndicatorInfo see it.
            IndicatorInfo info = new IndicatorInfo(EIndicatorStatus.BusyHide, string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Commonly, "");
            Messenger.Default.Send(info, MessageIDs.ShowBusyIndicator);
        }

        public static void ShowError(string msg)
        {
            // Both this and Alert use the message-box type. Errors get a fixed title at error
            // level; alerts use the caller's title at prompt level. Neither logs.
            ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, msg);
        }

        public static void Alert(string title, string msg)
        {
            ShowMessage(title, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, msg);
        }
    }
}
