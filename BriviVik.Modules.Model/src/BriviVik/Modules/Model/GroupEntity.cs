/*
 * Observable group record carrying an ID, a string id, a title, a colour and a selection flag.
 * Each setter stores its value and then raises a change notification by property name. Clone
 * builds a separate GroupEntity with the same five values.
 */
using DevExpress.Mvvm;
using System;
using System.Drawing;

namespace BriviVik.Modules.Model
{
    public class GroupEntity : BriviVik.Modules.Entities.ObservableEntity, ICloneable
    {
        private GroupID id;

        private string idStr;

        private string title;

        private Color gpColor;

        private bool isSelected;

        public GroupID ID
        {
            get
            {
                return this.id;
            }

            // Setters notify even when the new value equals the old one, and the name strings must
            // match the property names for bindings to update.
            set
            {
                this.id = value;
                this.RaisePropertyChanged("ID");
            }
        }



        public string IdStr
        {
            get
            {
                return this.idStr;
            }

            set
            {
                this.idStr = value;
                this.RaisePropertyChanged("IdStr");
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        public Color GpColor
        {
            get
            {
                return this.gpColor;
            }

            set
            {
                this.gpColor = value;
                this.RaisePropertyChanged("GpColor");
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }


        public object Clone()
        {
            // Values go through the public setters, so each one raises a notification on the copy.
            // GroupID is assigned as is, so whether the copy shares it depends on GroupID's type.
            GroupEntity newEntity = new GroupEntity()
            {
                ID = this.ID,
                IdStr = this.idStr,
                Title = this.Title,
                GpColor = this.GpColor,
                IsSelected = this.IsSelected
            };
            return newEntity;
        }
    }
}
