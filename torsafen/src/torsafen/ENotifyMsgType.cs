/*
 * Categories for global notifications, backed by int and numbered 0 to 24 with no gaps. G_MSG_NONE
 * is zero, so default(ENotifyMsgType) and any zero-initialized field read as no category. Values
 * cross to native code as plain ints, so renumbering an existing member changes what both sides
 * see.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public enum ENotifyMsgType : int
    {
        // Fields
        G_MSG_NONE = 0,
        G_MSG_SYS_SETTING = 1,
        G_MSG_SYSTEM_NOTIFY = 2,
        G_MSG_QUOTE_NOTIFY = 3,
        G_MSG_TRADE_NOTIFY = 4,
        G_MSG_QUOTE_CONNECT = 5,
        G_MSG_TRADE_CONNECT = 6,
        G_MSG_MOBILE_APP = 7,
        G_MSG_MOBILE_ONE_KEY_LOGIN = 8,
        G_MSG_RIGHT = 9,
        G_MSG_OPTIMIZE = 10,
        G_MSG_TRADE_CHART = 11,
        G_MSG_POSITION_MONITOR = 12,
        G_MSG_TRADE_HELPER = 13,
        G_MSG_SOFT_INIT = 14,
        G_MSG_PROGRAM_TRADE = 15,
        G_MSG_TRADE = 16,
        G_MSG_MESSAGE_BOX = 17,
        G_MSG_COMMON_EVENT_NOTIFY = 18,
        G_MSG_AUTHEN_MACHINECODE = 19,
        G_MSG_BASICDATA = 20,
        G_MSG_COMPILER = 21,
        G_MSG_STRATEGY_ALERT = 22,
        G_MSG_INDICATE_CALC = 23,
        G_MSG_TACTIC_REPORT = 24,
    }
}
