/*
 * Sends client-side errors to the log. Each public Handle overload reduces its input to a message
 * text and an optional exception and passes both to one private routine. That routine logs the
 * text and the exception as separate entries. A second routine turns an ErrorObj into a
 * timestamped window-tool notice and sends it through the DevExpress default messenger.
 */
using System;
using DevExpress.Mvvm;
using CyvaNix.Log;

namespace CyvaNix.Common
{
    /// <summary>
    /// 客户端处理异常
    /// </summary>
    public class ClientExceptionHandler
    {
        public static void Handle(string errMsg)
        {
            HandleException(errMsg, null);
        }

        public static void Handle(Exception ex)
        {
            // ex must not be null, since Message is read without a check.
            string errMsg = ex.Message;
            if (string.IsNullOrEmpty(errMsg))
            {
                Exception inner = ex.InnerException;
                // When the outer message is empty, this walks the inner-exception chain and keeps
                // the first non-empty message. If none has one, errMsg ends empty or null and only
                // the exception itself is logged.
                while (inner != null)
                {
                    errMsg = inner.Message;
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        break;
                    }
                    inner = inner.InnerException;
                }
            }

            HandleException(errMsg, ex);
        }

        public static void Handle(string errMsg, Exception ex)
        {
            HandleException(errMsg, ex);
        }

        private static void HandleException(string errMsg, Exception ex)
        {
            // An empty text is skipped, so Handle(ex) with an all-empty chain writes just one
            // entry, the exception.
            if (!string.IsNullOrEmpty(errMsg))
            {
                Logger.Error(errMsg);
            }
            if (ex != null)
            {
                Logger.Error(null, ex);
            }

            ErrorObj errObj = new ErrorObj();
            errObj.errMsg = errMsg;
            errObj.ex = ex;
        }

        /// <summary>
        /// Anything that is not an ErrorObj is ignored. Without an exception, the timestamped text
        /// becomes the notice title and the content is empty. With one, the text becomes the
        /// content and the title holds the timestamp and the exception's ToString output.
        /// </summary>
        private static void showErrorMessage(object obj)
        {
            try
            {
                ErrorObj errObj = obj as ErrorObj;
                if (errObj == null)
                {
                    return;
                }

                if (errObj.ex == null)
                {
                    Messenger.Default.Send(new IndicatorInfo(EIndicatorStatus.WindowTool, string.Empty,
                        torsafen.ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, torsafen.ENotifyMsgLevel.Commonly,
                        string.Format("{0} {1}", DateTime.Now, errObj.errMsg)));
                }
                else
                {
                    Messenger.Default.Send(new IndicatorInfo(EIndicatorStatus.WindowTool, errObj.errMsg,
                        torsafen.ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, torsafen.ENotifyMsgLevel.Commonly,
                        string.Format("{0} {1}", DateTime.Now, errObj.ex)));
                }
            }
            catch
            { }
        }
    }

    /// <summary>
    /// 错误
    /// </summary>
    class ErrorObj
    {
        /// <summary>
        /// Message text and optional exception carried as one object, matching the single object
        /// parameter of showErrorMessage.
        /// </summary>
        public string errMsg;
        public Exception ex;
    }
}
