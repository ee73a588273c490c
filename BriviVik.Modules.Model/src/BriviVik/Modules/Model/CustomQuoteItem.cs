/*
 * Models one custom quote: an ID, a title that reports its changes, a group name and a contract
 * code list. Clone copies these so the copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    public class CustomQuoteItem : ObservableEntity, ICloneable
    {
        public string ID { get; set; }

        private string title;
        public string Title
        {
            get { return title; }
            // Calls RaisePropertyChanged on every set, even when the new value equals the old one.
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        // 自定义报价是对品种品类分组
        // 需要先保存下分组，以便显示和区分
        public string GroupName { get; set; }

        private List<NativeCodeID> codeList;
        public List<NativeCodeID> CodeList
        {
            // Never returns null; a null list, even one set explicitly, is replaced by a new empty
            // list on the next read.
            get { return codeList ?? (codeList = new List<NativeCodeID>()); }
            set { codeList = value; }
        }

        public bool IsAddNew;

        #region ICloneable
        /// <summary>
        /// IsAddNew isn't copied, so every clone starts with it false; the code list is a new list
        /// holding the same entries.
        /// </summary>
        public object Clone()
        {
            CustomQuoteItem cqi = new CustomQuoteItem
            {
                ID = ID,
                Title = Title,
                GroupName = GroupName
            };

            foreach (var codeID in CodeList)
            {
                cqi.CodeList.Add(codeID);
            }

            return cqi;
        }
        #endregion
    }
}
