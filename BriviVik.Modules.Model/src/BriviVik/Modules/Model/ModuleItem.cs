/*
 * A serializable description of a module that can be opened in a panel: its class, title, icon
 * keys, default size, flags, privilege, group IDs, settings XML, constructor parameters and import
 * setting. The static helpers read a NativeImportSetting, mostly by passing its flag to
 * CPatternItem. IsUICanModify treats a null setting as editable, IsSigned and IsSuperAuth treat it
 * as false, and the trade-account checks pass flag 0 with a null account list. Clone builds a new
 * item with fresh GroupIds and Parameters containers that hold the same element objects. Equality
 * has two layers: EqualsIgnoreParams compares identity fields, and Equals then compares Parameters
 * element by element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using torsafen;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 模块内部项
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(NativeCodeID))]
    [XmlInclude(typeof(TradeAccDisplayType))]
    [XmlInclude(typeof(EShowTradeAccountMode))]
    public class ModuleItem : ObservableEntity, ICloneable
    {
        /// <summary>
        /// 图片
        /// </summary>
        [NonSerialized]
        private Bitmap modulePhoto;

        /// <summary>
        /// XmlSerializer builds the item through this constructor, so missing XML elements keep
        /// these values. Width 400, Height 300, IsAllowShowCopy true and IsLock true come from the
        /// property initializers.
        /// </summary>
        public ModuleItem()
        {
            ModuleControlName = string.Empty;
            GroupIds = new List<GroupID>();
            IsEnabled = true;
            PrivilegeType = NativePrivilegeType.Unknown;
        }

        /// <summary>
        /// 模块类型
        /// </summary>
        public ModuleType ModuleType { get; set; }

        /// <summary>
        /// 组件类型
        /// </summary>
        public string ModuleClass { get; set; }

        /// <summary>
        /// 初始化传递的参数
        /// </summary>
        public object[] Parameters { get; set; }

        /// <summary>
        /// 组件抬头名称
        /// </summary>
        public string ModuleTitle { get; set; }

        /// <summary>
        /// 组件图标Key值
        /// </summary>
        public string ModuleIcon { get; set; }
        
        /// <summary>
        /// 组件图片Key值
        /// </summary>
        public string ModuleImage { get; set; }                          

        /// <summary>
        /// 默认宽度
        /// </summary>
        public int Width { get; set; } = 400;

        /// <summary>
        /// 默认高度
        /// </summary>
        public int Height { get; set; } = 300;
        
        /// <summary>
        /// 组件图片(菜单使用)
        /// </summary>
        [XmlIgnore]
        public Bitmap ModulePhoto
        {
            // The bitmap field is [NonSerialized] and the property is [XmlIgnore], so ModulePhoto
            // is null after either binary or XML deserialization.
            get
            {
                return modulePhoto;
            }
            set
            {
                modulePhoto = value;
            }
        }

        /// <summary>
        /// 是否用户自定义模块
        /// </summary>
        public bool IsUserCustom { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 模块控件名
        /// </summary>
        public string ModuleControlName { get; set; }

        /// <summary>
        /// 模块分组
        /// </summary>
        public List<GroupID> GroupIds { get; set; }
                                
        /// <summary>
        /// 是否隐藏不关闭，应用于一个模块打开多次使用(TabBrowserMgrMode)
        /// 行情分割
        /// 浏览器管理
        /// 条件单管理
        /// 挂单管理
        /// </summary>
        public bool IsCloseAsHide { get; set; }

        /// <summary>
        /// 关闭时是否弹出保存对话框，默认弹出
        /// </summary>
        [XmlIgnore]
        public bool IsCloseNotPopSave { get; set; }

        /// <summary>
        /// 关闭时是否保存面板，默认是
        /// </summary>
        [XmlIgnore]
        public bool IsCloseNotSave { get; set; }

        /// <summary>
        /// 是否系统工作区
        /// </summary>
        [XmlIgnore]
        public bool IsSystemWorkspaces { get; set; }

        /// <summary>
        /// 是否允许打开副本
        /// </summary>
        public bool IsAllowShowCopy { get; set; } = true;

        /// <summary>
        /// 工作区文件夹DatFile全名
        /// </summary>
        [XmlIgnore]
        public string WorkspaceFolder { get; set; }

        /// <summary>
        /// 权限
        /// </summary>
        public NativePrivilegeType PrivilegeType { get; set; }

        /// <summary>
        /// 当前模块的设置
        /// </summary>
        public string SettingsXml { get; set; }

        public string HelpKeyWord { get; set; }

        /// <summary>
        /// 是否面板是否跟证券账号进行联动
        /// </summary>  
        public bool IsLock { get; set; } = true;

        /// <summary>
        /// 是否期货平台
        /// 此属性单独标记，不使用 权限标记 ： 扩展性考虑
        /// </summary>
        public bool IsPlatformTypeLimit { get; set; }
        
        /// <summary>
        /// 备注 导入包时使用
        /// </summary>
        [XmlIgnore]
        public string Remark { get; set; }

        /// <summary>
        /// 导入信息
        /// </summary>
        [XmlIgnore]
        public NativeImportSetting ImportSetting { get; set; }

        /// <summary>
        /// UI是否允许用户修改
        /// </summary>
        public static bool IsUICanModify(NativeImportSetting settting)
        {
            // A null setting carries no flags, so the UI stays editable.
            if (settting == null)
                return true;
            // Editing is allowed only when the no-editing bit is not set in flag.
            return !settting.isNoEditing();
        }

        /// <summary>
        /// UI是否允许加入到用户工作区域
        /// </summary>
        public static bool IsSigned(NativeImportSetting settting)
        {
            // False for a null setting; otherwise the result of the setting's own isSigned.
            return settting != null && settting.isSigned();
        }

        /// <summary>
        /// 是否超级授权(部分品种可以正常交易)
        /// </summary>
        public static bool IsSuperAuth(NativeImportSetting settting)
        {
            // Super authorization is read from the raw flag through CPatternItem; a null setting
            // is never super-authorized.
            return settting != null && CPatternItem.IsSuperAuth(settting.flag);
        }

        public static NativeModuleMode GetSuperModuleMode(NativeImportSetting settting)
        {
            // Maps the check onto a mode: MM_SYSTEM when IsSuperAuth holds, and MM_NORMEL
            // otherwise, including for a null setting.
            if (!IsSuperAuth(settting))
                return NativeModuleMode.MM_NORMEL;

            return NativeModuleMode.MM_SYSTEM;
        }

        /// <summary>
        /// 交易账号是否启用(自动判断)
        /// </summary>
        public static bool IsTradeAccountEnableAuto(NativeImportSetting settting, string tradeUser, uint brokerID, NativePrivilegeType privilegeType = NativePrivilegeType.PTA_PROCEDURALORDER)
        {
            // A null setting is passed on as flag 0 with a null account list, so CPatternItem
            // decides what an unflagged setting means. privilegeType defaults to
            // PTA_PROCEDURALORDER.
            return CPatternItem.IsTradeAccountEnableAuto(settting != null ? settting.flag : 0, settting?.accountList, tradeUser, brokerID, privilegeType);
        }

        /// <summary>
        /// Uses the same null handling as IsTradeAccountEnableAuto but passes no privilege type.
        /// </summary>
        public static bool CheckTradeAccountEnable(NativeImportSetting settting, string tradeUser, uint brokerID)
        {
            return CPatternItem.CheckTradeAccountEnable(settting != null ? settting.flag : 0, settting?.accountList, tradeUser, brokerID);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Properties are assigned directly, so ModulePhoto, ImportSetting and other reference
            // values are shared with the source. GroupIds gets a new list holding the same
            // elements, so adding or removing groups on the clone leaves the source's list alone.
            var item = new ModuleItem()
            {
                ModuleType = ModuleType,
                ModuleClass = ModuleClass,
                ModuleTitle = ModuleTitle,
                ModuleIcon = ModuleIcon,
                ModuleImage = ModuleImage,
                ModulePhoto = ModulePhoto,
                Width = Width, Height = Height,
                ModuleControlName = ModuleControlName,
                IsUserCustom = IsUserCustom,
                IsEnabled = IsEnabled,
                IsCloseAsHide = IsCloseAsHide,
                IsAllowShowCopy=IsAllowShowCopy,
                IsCloseNotSave = IsCloseNotSave,
                IsLock = IsLock,
                PrivilegeType = PrivilegeType,
                SettingsXml = SettingsXml,
                GroupIds = new List<GroupID>(GroupIds),
                HelpKeyWord = HelpKeyWord,                
                IsSystemWorkspaces = IsSystemWorkspaces,
                ImportSetting = ImportSetting,
            };

            // A null Parameters array stays null. Otherwise a new array of the same length is
            // filled slot by slot, so replacing a slot in the clone does not affect the source,
            // but the element objects themselves are shared.
            if (Parameters != null)
            {
                item.Parameters = new object[Parameters.Length];
                for (int i = 0; i < Parameters.Length; i++)
                {
                    item.Parameters[i] = Parameters[i];
                }
            }

            return item;
        }

        /// <summary>
        /// 不考虑传参情况下进行判断用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool EqualsIgnoreParams(object obj)
        {
            // Compares only ModuleClass, ModuleTitle and ModuleControlName, using ordinal string
            // equality; a null or non-ModuleItem argument returns false.
            var item = obj as ModuleItem;
            if (item == null || item.ModuleClass != this.ModuleClass || item.ModuleTitle != this.ModuleTitle || item.ModuleControlName != this.ModuleControlName)
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (!EqualsIgnoreParams(obj))
                return false;

            var item = obj as ModuleItem;

            // Two null arrays count as equal, and one null with one non-null counts as different.
            if (item.Parameters == null && Parameters == null)
                return true;

            if (item.Parameters == null && Parameters != null || item.Parameters != null && Parameters == null)
                return false;

            // Arrays of different length differ. Otherwise each pair of elements is tested by the
            // first rule below that applies.
            if (item.Parameters.Length != Parameters.Length)
                return false;

            for (int i = 0; i < item.Parameters.Length; i++)
            {
                // Two null slots match and a null against a non-null slot does not, so the later
                // rules never see null.
                if (item.Parameters[i] == null && Parameters[i] == null)
                    continue;
                else if (item.Parameters[i] == null && Parameters[i] != null || item.Parameters[i] != null && Parameters[i] == null)
                    return false;

                // Enum parameters are compared by numeric value, so different enum types with the
                // same numeric value match. An enum against a string is compared through ToString below.
                if ((item.Parameters[i].GetType().IsEnum || Parameters[i].GetType().IsEnum) && !(item.Parameters[i] is string) && !(Parameters[i] is string))
                {
                    // For example, an enum member with value 2 and the int 2 both convert to 2m
                    // and match.
                    if (Convert.ToDecimal(item.Parameters[i]) != Convert.ToDecimal(Parameters[i]))
                        return false;
                    continue;
                }
                // If either side is a string, both sides are compared by ToString, so the string
                // "1" against the int 1 matches.
                if (item.Parameters[i].GetType() == typeof(string) || Parameters[i].GetType() == typeof(string))
                {
                    if (item.Parameters[i].ToString() != Parameters[i].ToString())
                        return false;
                    continue;
                }
                // Other value types are compared by their GetHashCode results rather than Equals:
                // the int 5 and the long 5 both hash to 5 and match.
                if (item.Parameters[i].GetType().IsValueType || Parameters[i].GetType().IsValueType)
                {
                    if ((item.Parameters[i] as ValueType).GetHashCode() != (Parameters[i] as ValueType).GetHashCode())
                        return false;
                    continue;
                }
                // Reference types match when they are the same object or when Equals on the
                // incoming element says so.
                if (item.Parameters[i] != Parameters[i] && !item.Parameters[i].Equals(Parameters[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the inherited hash code rather than one built from the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Builds a key from ModuleClass followed by the ToString of each non-null parameter,
            // with no separator: class "Quote" with parameters 1, null and "A" gives "Quote1A".
            string strKeyValue = ModuleClass;

            if (Parameters != null)
            {
                foreach (var param in Parameters)
                {
                    if (param != null)
                        strKeyValue += param.ToString();
                }
            }

            return strKeyValue;
        }
    }
}
