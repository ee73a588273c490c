/*
 * Describes one menu entry as a bindable entity. Each settable property raises a change
 * notification under its own name. ShowCaptionText, ShowContent and MenuItemType are computed from
 * Text, Content and SubMenuItems. Those computed properties raise no notification of their own, so
 * a view reading them is not told when Text, Content or the submenu list changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model {
    public enum MenuItemType {
        Default,
        Separator,
        Menu,
    }


    public class MenuItemEntity : ObservableEntity {
        private string text;

        public string Text {
            get {
                return text;
            }
            set {
                text = value;
                RaisePropertyChanged("Text");
            }
        }

        /// <summary>
        /// A null or empty Text collapses the caption, while a single space still counts as text
        /// and shows it.
        /// </summary>
        public Visibility ShowCaptionText {
            get {
                if (!String.IsNullOrEmpty(Text)) {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        private object content;

        public object Content {
            get {
                return content;
            }
            set {
                content = value;
                RaisePropertyChanged("Content");
            }
        }

        /// <summary>
        /// Any non-null Content shows, even an empty string.
        /// </summary>
        public Visibility ShowContent {
            get {
                if (Content != null) {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        private ICommand clickCommand;

        public ICommand ClickCommand {
            get {
                return clickCommand;
            }
            set {
                clickCommand = value;
                RaisePropertyChanged("ClickCommand");
            }
        }

        private object cmdParams;

        public object CmdParams {
            get {
                return cmdParams;
            }
            set {
                cmdParams = value;
                RaisePropertyChanged("CmdParams");
            }
        }

        private bool isCheckable = false;

        public bool IsCheckable {
            get {
                return isCheckable;
            }
            set {
                isCheckable = value;
                RaisePropertyChanged("IsCheckable");
            }
        }

        private bool isChecked = false;

        public bool IsChecked {
            get {
                return isChecked;
            }
            set {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// The order of checks matters: an entry with submenus is a Menu even with empty Text, and
        /// only an entry with no children and no text becomes a Separator; for example, Text ""
        /// with zero children gives Separator.
        /// </summary>
        public MenuItemType MenuItemType {
            get {
                if (SubMenuItems.Count > 0) {
                    return MenuItemType.Menu;
                }
                else if (String.IsNullOrEmpty(Text)) {
                    return MenuItemType.Separator;
                }
                else {
                    return MenuItemType.Default;
                }
            }
        }

        /// <summary>
        /// Starts empty so MenuItemType can read Count at once; adding to this list raises no
        /// notification, and only replacing it does.
        /// </summary>
        private List<MenuItemEntity> subMenuItems = new List<MenuItemEntity>();

        public List<MenuItemEntity> SubMenuItems {
            get {
                return subMenuItems;
            }
            set {
                subMenuItems = value;
                RaisePropertyChanged("SubMenuItems");
            }
        }
    }
}
