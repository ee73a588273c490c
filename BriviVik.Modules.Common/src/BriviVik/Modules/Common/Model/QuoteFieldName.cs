/*
 * Holds the display names of the custom quote fields. A static cache keyed by QuoteCustomField is
 * loaded from CustomQuoteField.XML in the settings folder on first use, and every enum value
 * missing from it gets a default name. GetFieldName and SetFieldName read and change cached
 * entries in memory, and SaveQuoteFieldNameList writes all cached entries back to the file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.Model
{
    /// <summary>
    /// 报价自定义字段名称类
    /// </summary>
    public class QuoteFieldName : ObservableEntity
    {
        /// <summary>
        /// Shared by every caller; the loaded instances are edited in place and saved from here.
        /// </summary>
        private static ConcurrentDictionary<QuoteCustomField, QuoteFieldName> quoteFieldNameDic = new ConcurrentDictionary<QuoteCustomField, QuoteFieldName>();

        /// <summary>
        /// 字段ID
        /// </summary>
        private QuoteCustomField fieldID;
        public QuoteCustomField FieldID
        {
            get { return fieldID; }
            // Raises change notification so bound views update; ParentID raises none.
            set { fieldID = value; RaisePropertyChanged("FieldID"); }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        private string fieldName;
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; RaisePropertyChanged("FieldName"); }
        }

        /// <summary>
        /// 转换XML时使用
        /// </summary>
        private bool isEdit;
        public bool IsEdit
        {
            get { return isEdit; }
            set { isEdit = value; RaisePropertyChanged("IsEdit"); }
        }

        public Guid UID { get; set; }

        private Guid parentID;

        public Guid ParentID
        {
            get { return parentID; }
            set { parentID = value; }
        }

        /// <summary>
        /// 获得设置名称列表
        /// </summary>
        /// <returns></returns>
        public static List<QuoteFieldName> GetQuoteFieldNameList()
        {
            // Returns a new list, but its items are the cached instances themselves.
            return QuoteFieldNameDic.Values.ToList<QuoteFieldName>();
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        public static void SaveQuoteFieldNameList()
        {
            Serializer.XmlSerializerToFile(QuoteFieldNameDic.Values.ToList<QuoteFieldName>(), QuoteFieldNameFile);
        }

        /// <summary>
        /// 获取自定义分类字段名称
        /// </summary>
        public static string GetFieldName(QuoteCustomField fieldId)
        {
            if (QuoteFieldNameDic.ContainsKey(fieldId))
            {
                // An id missing from the cache gives an empty string.
                return QuoteFieldNameDic[fieldId].FieldName;
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置自定义分类值
        /// </summary>
        public static void SetFieldName(QuoteCustomField fieldId, string fieldName)
        {
            if (QuoteFieldNameDic.ContainsKey(fieldId))
            {
                // An empty or null name resets the field to its default text; unknown ids are
                // ignored, and the change stays in memory until saved.
                QuoteFieldNameDic[fieldId].FieldName = string.IsNullOrEmpty(fieldName) ? GetFieldText(fieldId) : fieldName;
            }
        }

        public static string QuoteFieldNameFile
        {
            get
            {
                return string.Format(@"{0}\CustomQuoteField.XML", SystemConfig.SettingDirPath);
            }
        }

        /// <summary>
        /// 自定义名称列表
        /// </summary>
        /// <returns></returns>
        private static ConcurrentDictionary<QuoteCustomField, QuoteFieldName> QuoteFieldNameDic
        {
            get
            {
                // The cache is loaded whenever it is empty. A load adds every enum value, so after
                // the first load it is empty only if the enum has no values.
                if (quoteFieldNameDic.Count <= 0)
                {
                    LoadQuoteFieldNameList();
                }
                return quoteFieldNameDic;
            }
        }

        /// <summary>
        /// 自定义名称列表
        /// </summary>
        /// <returns></returns>
        private static void LoadQuoteFieldNameList()
        {
            var fieldList = Serializer.XmlDeserializerFromFile<List<QuoteFieldName>>(QuoteFieldNameFile);
            if (fieldList == null)
            {
                // A missing or unreadable file is treated as no saved names, so only defaults are
                // built.
                fieldList = new List<QuoteFieldName>();
            }

            quoteFieldNameDic.Clear();
            foreach (var item in fieldList)
            {
                // Only entries with an empty ParentID are cached; for duplicate FieldIDs the later
                // entry in the file wins.
                if (item.ParentID == Guid.Empty)
                {
                    quoteFieldNameDic.AddOrUpdate(item.FieldID, item,
                     (key, value) =>
                     {
                         return item;
                     });
                }
            }

            // Fills every enum value not in the file with a new entry that has the default name.
            foreach (QuoteCustomField item in Enum.GetValues(typeof(QuoteCustomField)))
            {
                if (!quoteFieldNameDic.ContainsKey(item))
                {
                    var newField = new QuoteFieldName() { FieldID = item, FieldName = GetFieldText(item) };
                    quoteFieldNameDic.AddOrUpdate(item, newField,
                     (key, value) =>
                     {
                         return newField;
                     });
                }
            }
        }

        /// <summary>
        /// 获取枚举的自定义分类名称
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        private static string GetFieldText(QuoteCustomField fieldId)
        {
            // The default name replaces "CustomField" in the enum value's name; a value named
            // CustomField1, for example, would become "分类1".
            return fieldId.ToString().Replace("CustomField", "分类");
        }
    }
}
