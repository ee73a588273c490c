/*
 * Serializable snapshot of a hotkey, built from HotkeyManagement.Win global or local hotkey
 * objects so it can be stored and read back. The Tag object itself is excluded from XML. SetTag
 * instead records the tag's type name and, for a ModuleItem, its ModuleTitle, and that is the part
 * that survives serialization.
 */
using System;
using System.Xml.Serialization;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 系统热键
    /// </summary>
    [Serializable]
    public class SysHotKey
    {

        /// <summary>
        /// Needed by XmlSerializer, which requires a public parameterless constructor.
        /// </summary>
        public SysHotKey()
        {

        }


        public SysHotKey(HotkeyManagement.Win.GlobalHotKey hotKey)
        {
            Id = hotKey.Id;
            Name = hotKey.Name;
            Modifier = hotKey.Modifier;
            Key = hotKey.Key;
            Enabled = hotKey.Enabled;

            SetTag(hotKey.Tag);
        }


        /// <summary>
        /// Copies the same fields as the global overload except Id, which stays 0. Neither
        /// constructor sets IsGlobalHotKey, so it stays false unless assigned.
        /// </summary>
        public SysHotKey(HotkeyManagement.Win.LocalHotKey hotKey)
        {
            Name = hotKey.Name;
            Modifier = hotKey.Modifier;
            Key = hotKey.Key;
            Enabled = hotKey.Enabled;

            SetTag(hotKey.Tag);
        }

        /// <summary>
        /// 是否是全局热键
        /// </summary>
        public bool IsGlobalHotKey { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 组合键
        /// </summary>
        public HotkeyManagement.Win.Modifiers Modifier { get; set; }
        /// <summary>
        /// 主键
        /// </summary>
        public System.Windows.Forms.Keys Key { get; set; }
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 对应的功能的类型
        /// </summary>
        public string TagTypeName { get; set; }

        /// <summary>
        /// Holds the ModuleTitle when the tag is a ModuleItem, and is used together with
        /// TagTypeName to name the tagged item in stored form.
        /// </summary>
        public string TagKey { get; set; }

        /// <summary>
        /// 对应的功能
        /// </summary>
        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// Only an exact ModuleItem is recorded, since the type is compared for equality; a
        /// subclass or any other tag leaves TagTypeName and TagKey unchanged. A null tag clears Tag
        /// but leaves them as they were.
        /// </summary>
        private void SetTag(object tag)
        {
            Tag = tag;
            if (tag == null) return;
            var tagType = tag.GetType();
            if (tagType == typeof(ModuleItem))
            {
                TagTypeName = tagType.FullName;
                TagKey = ((ModuleItem)tag).ModuleTitle;
            }

        }
    }
}
