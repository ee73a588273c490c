/*
 * Stores named formula templates, each a timestamped list of tactic settings with a default flag.
 * ReadDefaultList filters out the templates flagged as default. Clone deep-copies the templates
 * through the FormularTemplateModel copy constructor, which in turn copies each tactic through
 * CTacticSetting's own constructor. Neither class raises change notifications for its own
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using System.Xml.Serialization;
using BriviVik.Entities.Enums;
using BriviVik.Entities;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 公式模板设置实体
    /// </summary>
    public class FormularTemplateSettingsEntity : ObservableEntity, ICloneable
    {
        public FormularTemplateSettingsEntity()
        {
            TemplateList = new List<FormularTemplateModel>();
        }

        public List<FormularTemplateModel> TemplateList
        {
            get;
            set;
        }

        public List<FormularTemplateModel> ReadDefaultList()
        {
            // Returns a new list, so adding or removing items does not change TemplateList, but
            // the template objects are shared. Several templates may be flagged as default, and if
            // none are the result is an empty list.
            return TemplateList.Where(c => c.IsDefault).ToList();
        }

        public object Clone()
        {
            // Starts from a fresh entity, so TemplateList in the copy is a new list holding new
            // template objects.
            FormularTemplateSettingsEntity uNew =new FormularTemplateSettingsEntity();
            foreach (var item in this.TemplateList)
            {
                uNew.TemplateList.Add(new FormularTemplateModel(item));
            }
            return uNew;
        }
       
    }
 
    /// <summary>
    /// 公式模板类
    /// </summary>
    public class FormularTemplateModel
    {
        public FormularTemplateModel()
        {
            Name=string.Empty;
            // New templates are stamped with the current local time.
            ModifyDateTime=DateTime.Now;
            IsDefault=false;
            TacticList = new List<CTacticSetting>();
        }

        public FormularTemplateModel(FormularTemplateModel src)
        {
            // Keeps the source's ModifyDateTime instead of stamping a new time. Both src and its
            // TacticList must be non-null.
            Name = src.Name;
            ModifyDateTime = src.ModifyDateTime;
            IsDefault = src.IsDefault;
            TacticList = new List<CTacticSetting>();
            foreach (var item in src.TacticList)
            {
                TacticList.Add(new CTacticSetting(item));
            }
        }
       
        public string Name
        {
            get;
            set;
        }

        public DateTime ModifyDateTime
        {
            get;
            set;
        }

        public bool IsDefault
        {
            get;
            set;
        }

        public List<CTacticSetting> TacticList
        {
            get;
            set;
        }
    }
}
