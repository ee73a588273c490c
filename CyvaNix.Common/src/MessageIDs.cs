/*
 * Holds string keys that identify messages passed between views and modules, grouped into nested
 * classes by screen or feature. Most keys come from Guid.NewGuid when their class is first used,
 * so they are unique within one process but change on every run. They therefore work only as
 * in-memory tokens and must not be stored or sent to another process. A few keys are fixed GUID
 * literals returned by read-only properties, and these stay the same across runs. Sender and
 * receiver must use the very same field, because equal names in different nested classes hold
 * different values.
 */
using System;

namespace CyvaNix.Common
{
    /// <summary>
    /// Only the static members carry meaning. Each nested class is its own type, and its fields are
    /// generated when that type is first used, independently of this outer class.
    /// </summary>
    public class MessageIDs
    {
        /// <summary>
        /// Default Guid formatting gives lowercase hex with hyphens and no braces, so a generated
        /// key never equals one of the brace-wrapped uppercase literals used elsewhere in this
        /// class.
        /// </summary>
        public static readonly string Notice = Guid.NewGuid().ToString();

        /// <summary>
        /// 主题更换
        /// </summary>
        public static readonly string ThemeSettingChanged = Guid.NewGuid().ToString();

        public static readonly string ColorStyleSetting = Guid.NewGuid().ToString();

        /// <summary>
        /// 显示等待窗口
        /// </summary>
        public static readonly string ShowBusyIndicator = Guid.NewGuid().ToString();

        /// <summary>
        /// 添加新的模块至系统
        /// </summary>
        public static readonly string AddModulePane = Guid.NewGuid().ToString();

        public static readonly string GangedGroup = Guid.NewGuid().ToString();

        /// <summary>
        /// 客户报价
        /// </summary>
        public static readonly string CustomQuote = Guid.NewGuid().ToString();

        public static readonly string CustomOptionQuote = Guid.NewGuid().ToString();

        public static readonly string QuotesCustomFieldSetting = Guid.NewGuid().ToString();

        public static readonly string BoCodeType = Guid.NewGuid().ToString();

        public static readonly string RefreshCustomQuote = Guid.NewGuid().ToString();

        public static readonly string KeyBoardSprite = Guid.NewGuid().ToString();

        /// <summary>
        /// 选择输入堆栈
        /// </summary>
        public static readonly string KeyboardInputIndex = Guid.NewGuid().ToString();

        /// <summary>
        /// 系统工具栏
        /// </summary>
        public static readonly string SystemToolBar = Guid.NewGuid().ToString();

        public static readonly string PsGangeQuotes = Guid.NewGuid().ToString();

        public static readonly string ChgCustomFieldName = Guid.NewGuid().ToString();

        /// <summary>
        /// Keys at this outer level are all created together when MessageIDs is first touched,
        /// whether or not any nested class has been used yet.
        /// </summary>
        public static readonly string RefreshSysSettings = Guid.NewGuid().ToString();

        public static readonly string RefreshDataListDisplayType = Guid.NewGuid().ToString();

        /// <summary>
        /// Mixes regenerated keys with one fixed literal. Fields here are generated when Main is
        /// first accessed.
        /// </summary>
        public class Main
        {
            /// <summary>
            /// IDE消息
            /// </summary>
            public static string ShowTacticIDEMsg { get { return m_ShowTacticIDEMsg; } }

            public static readonly string ShowHideSelectionCategory = Guid.NewGuid().ToString();

            /// <summary>
            /// This literal keeps the key constant across runs, unlike the generated keys around
            /// it. The getter above can read it even though it is declared later, because the type
            /// initializer finishes before any property can be called.
            /// </summary>
            private static readonly string m_ShowTacticIDEMsg = "{671CC94D-0215-439E-B33A-E55A5B483304}";

            /// <summary>
            /// 关闭主要的窗口
            /// </summary>
            public static readonly string CloseView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示MessageBox窗口
            /// </summary>
            public static readonly string ShowMessageBox = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示系统设置窗口
            /// </summary>
            public static readonly string ShowSysSetting = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示工作间
            /// </summary>
            public static readonly string AddWorkSpace = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示系统版本
            /// </summary>
            public static readonly string ShowSysVersionAboutView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示系统数据管理界面
            /// </summary>
            public static readonly string ShowSysDataManagerView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示选品界面
            /// </summary>
            public static readonly string ShowNewSelectView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示工作间
            /// </summary>
            public static readonly string ShowWorkRoomView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示手工下单界面
            /// </summary>
            public static readonly string ShowManualOrderView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示交易助手
            /// </summary>
            public static readonly string ShowTradeAssistantView = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示交易账户
            /// </summary>
            public static readonly string ShowTradingAccountLoginView = Guid.NewGuid().ToString();

            public static readonly string ShowQuoteManageView = Guid.NewGuid().ToString();

            public static readonly string CancelUnRecord = Guid.NewGuid().ToString();

            /// <summary>
            /// Main.OneKeyAllCancel and Main.OneKeyAllCover are keys, while Trade.OneKeyAllCancel
            /// and Trade.OneKeyAllCover are empty classes that hold no keys. Code must name the
            /// Main fields to obtain a value.
            /// </summary>
            public static readonly string OneKeyAllCancel = Guid.NewGuid().ToString();

            public static readonly string OneKeyAllCover = Guid.NewGuid().ToString();

            /// <summary>
            /// Main.InsertGoods is a single key. The nested class MessageIDs.InsertGoods is a
            /// separate group with its own CloseView and ShowMessageBox values.
            /// </summary>
            public static readonly string InsertGoods = Guid.NewGuid().ToString();

            public static readonly string ExecuteInsertGoods = Guid.NewGuid().ToString();

            public static readonly string ShowGoodsSetting = Guid.NewGuid().ToString();

            public static readonly string PositionCalculation = Guid.NewGuid().ToString();

            public static readonly string ShowOneKeyCover = Guid.NewGuid().ToString();

            public static readonly string TChartDaysSetting = Guid.NewGuid().ToString();
            /// <summary>
            /// These two keys live in Main and are unrelated in value to the
            /// Tactics.NewUserFunction and Tactics.NewUserFormula classes, whose CloseView and
            /// ShowMessageBox keys are generated separately.
            /// </summary>
            public static readonly string NewUserFunction = Guid.NewGuid().ToString();
            public static readonly string NewUserFormula = Guid.NewGuid().ToString();

            /// <summary>
            /// 显示指标函数管理器
            /// </summary>
            public static readonly string TacticsManager = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Regenerated per run like most keys here, so both the publisher and the subscriber of a
        /// setting change must read these fields rather than a saved copy.
        /// </summary>
        public class SettingIds
        {
            public static readonly string IsShowOrderInfo = Guid.NewGuid().ToString();
            public static readonly string HandicapCenter = Guid.NewGuid().ToString();
            public static readonly string ShowPositionSum = Guid.NewGuid().ToString();
            public static readonly string DisplayThousand = Guid.NewGuid().ToString();
            public static readonly string ChangeBenchmarkPrice = Guid.NewGuid().ToString();
            public static readonly string ChangeBenchmarkInterest = Guid.NewGuid().ToString();
            public static readonly string RefreshMainStatusBar = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Each nested group declares its own CloseView and ShowMessageBox. For example,
        /// Login.CloseView and ChangePWD.CloseView are different random values, so a handler
        /// registered for one never matches the other.
        /// </summary>
        public class SoftUser
        {
            public class Login
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string ShowRegistView = Guid.NewGuid().ToString();
                public static readonly string ShowChangePwdView = Guid.NewGuid().ToString();
                public static readonly string ShowResetDataView = Guid.NewGuid().ToString();
                public static readonly string ShowMainView = Guid.NewGuid().ToString();
                public static readonly string SetLoginingState = Guid.NewGuid().ToString();
                /// <summary>
                /// The getter only wraps a private field, and that field is still generated per
                /// run. The key is therefore no more stable than the public readonly fields beside
                /// it.
                /// </summary>
                public static string LoginSuccess { get { return m_LoginSuccess; } }
                private static readonly string m_LoginSuccess = Guid.NewGuid().ToString();
            }

            public class ChangePWD
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }

            public class Regist
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }

            /// <summary>
            /// Besides the usual CloseView and ShowMessageBox pair, this group adds SetEnable.
            /// </summary>
            public class ResetUserDawta
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string SetEnable = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// 系统通用
        /// </summary>
        public class Sys
        {
            public class SysSetting
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string ShowAttachCategorySetting = Guid.NewGuid().ToString();
            }

            public class SysVersionAbout
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
            }

            public class AttachCategorySetting
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string ShowInsertGoods = Guid.NewGuid().ToString();
            }

            public class SysDataManager
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// 交易账户
        /// </summary>
        public class TradingAccount
        {
            public class ChangePassWord
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }

            public class Login
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string ShowChangePwdView = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Groups keys by trading screen. Three of its nested classes are empty and exist only as
        /// names.
        /// </summary>
        public class Trade
        {
            public class ManualOrder
            {
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();

                public static readonly string ShowSelectGoodsView = Guid.NewGuid().ToString();
            }

            /// <summary>
            /// 交易助手
            /// </summary>
            public class TradeAssistant
            {
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();

                public static readonly string ShowInsertGoods = Guid.NewGuid().ToString();
            }

            /// <summary>
            /// This class and the next two contain no members, so they supply no key values. Keys
            /// with these names are declared in Main.
            /// </summary>
            public class OneKeyCover
            {
            }

            public class OneKeyAllCancel
            {
            }

            public class OneKeyAllCover
            {
            }

            /// <summary>
            /// Each of these two classes holds one key that is generated per run.
            /// </summary>
            public class UpdateOrderByOneKeyAllCover
            {
                public static readonly string ReSetWindowTitle = Guid.NewGuid().ToString();
            }

            public class OrderRecordConfirmByOneKeyAllCover
            {
                public static readonly string UpdateOrder = Guid.NewGuid().ToString();
            }
        }

        public class DataServer
        {
            /// <summary>
            /// CloseView, ShowMessageBox and LoadTreeView here are distinct from the same-named
            /// keys in other groups.
            /// </summary>
            public class QuoteManager
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string LoadTreeView = Guid.NewGuid().ToString();
            }
        }

        public class InsertGoods
        {
            public static readonly string CloseView = Guid.NewGuid().ToString();

            public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// GoodsSetting and PositionCalculation each hold their own CloseView and ShowMessageBox
        /// pair. Main.PositionCalculation is a separate key.
        /// </summary>
        public class KChart
        {
            public class GoodsSetting
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();

                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }

            public class PositionCalculation
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();

                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }
        }

        public class TChart
        {
            public class DaysSetting
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// 工作空间
        /// </summary>
        public class WorkSpaces
        {
            /// <summary>
            /// These five keys are fixed literals, identical across runs and across processes
            /// running this code. InsertGoodsMsg and InsertTacticsMsg below are regenerated each
            /// run instead.
            /// </summary>
            private static readonly string m_UpdateMsg = "{27B33607-6266-4632-88E5-DE80FEC4E591}";

            private static readonly string m_SplitScreenMsg = "{E44DFDF7-C293-4BE2-AF96-6A81369EE015}";

            private static readonly string m_SwitchChartMsg = "{BFCAB780-B31D-4395-BFED-9691D23B1E5F}";

            private static readonly string m_ChangeGoodsTermMsg = "{A592B63E-4466-4862-A7BF-33116E793D98}";

            private static readonly string m_ChangeGoodsMsg = "{8E691989-3FBF-467D-B09E-7D9D95F61AD5}";

            public static readonly string InsertGoodsMsg = Guid.NewGuid().ToString();

            public static readonly string InsertTacticsMsg = Guid.NewGuid().ToString();

            /// <summary>
            /// Each getter returns its private literal, so callers can read the key but cannot
            /// reassign it.
            /// </summary>
            public static string UpdateMsg { get { return m_UpdateMsg; } }

            public static string SplitScreenMsg { get { return m_SplitScreenMsg; } }

            public static string SwitchChartMsg { get { return m_SwitchChartMsg; } }

            public static string ChangeGoodsTermMsg { get { return m_ChangeGoodsTermMsg; } }

            public static string ChangeGoodsMsg { get { return m_ChangeGoodsMsg; } }

            public class WorkRoom
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }
        }

        public class Tactics
        {
            /// <summary>
            /// Like the WorkSpaces literals, these Tactics keys are constant across runs.
            /// </summary>
            private static readonly string m_ShowSearchPanelMsg = "{EED8D9EA-9B0C-4872-AC58-CE07BFCD48EF}";

            public static string ShowSearchPanelMsg { get { return m_ShowSearchPanelMsg; } }

            /// <summary>
            /// This getter and the next return their literal directly, without a backing field.
            /// String literals are interned, so every call yields the same instance.
            /// </summary>
            public static string ShowLineNumMsg { get { return "{7AA10B93-230A-469A-A446-7856FDC4D7E9}"; } }

            public static string ShowWordSpaceMsg { get { return "{3C6BDD6A-32CE-4810-A4BD-02DECE77050D}"; } }

            public class NewUserFunction
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }
            public class NewUserFormula
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
            }

            /// <summary>
            /// DeleteEnsure and the two Show...Property keys are scoped to this group. The property
            /// views below have CloseView keys of their own.
            /// </summary>
            public class TacticsManager
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string ShowFuncProperty = Guid.NewGuid().ToString();
                public static readonly string ShowFormulaProperty = Guid.NewGuid().ToString();
                public static readonly string DeleteEnsure = Guid.NewGuid().ToString();
            }
            /// <summary>
            /// FormulaProperty and FunctionProperty each add a Help key to the usual pair, and none
            /// of their values coincide.
            /// </summary>
            public class FormulaProperty
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string Help = Guid.NewGuid().ToString();
            }
            public class FunctionProperty
            {
                public static readonly string CloseView = Guid.NewGuid().ToString();
                public static readonly string ShowMessageBox = Guid.NewGuid().ToString();
                public static readonly string Help = Guid.NewGuid().ToString();
            }
        }
    }
}
