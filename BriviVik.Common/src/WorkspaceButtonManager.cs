/*
 * Builds the flat WinForms buttons that list workspaces, in a large icon tile style and a small
 * list-row style. Both styles share a per-path image cache and the same info-column data. Sizes
 * are DPI-scaled once at type initialization. Each button gets its title, image and info columns
 * from one cache item. The five info strings line up with the five ButtonInfoWidths entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik.Common;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace BriviVik.Common
{
    public static class WorkspaceButtonManager
    {
        /// <summary>
        /// Each image path is loaded at most once and kept for the process lifetime, including
        /// fallback results for paths that failed to load.
        /// </summary>
        private static Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

        public static Bitmap GetModulePhoto(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                // An empty path returns the default icon directly, without adding a cache entry.
                return BriviVik.Common.Resources.nav_03_32;
            }
            if (!bitmaps.TryGetValue(imagePath, out var value))
            {
                // Existing files are loaded from disk; any other string is tried as a resource
                // name.
                if (System.IO.File.Exists(imagePath))
                {
                    value = ImageHelper.LoadImageFile(imagePath);
                }
                else
                {
                    value = ImageResUtils.GetBitmapResource(imagePath);
                }
                if (value == null)
                {
                    value = Resources.nav_03_32;
                }
                // The fallback is cached too, so a file added later under the same path is not
                // picked up.
                bitmaps.Add(imagePath, value);
            }
            return value;
        }

        /// <summary>
        /// 大按钮宽度
        /// </summary>
        private static readonly int BigButtonWidth = Win32Helper.DpiW(76);

        /// <summary>
        /// 大按钮高度
        /// </summary>
        private static readonly int BigButtonHeight = Win32Helper.DpiH(76);

        /// <summary>
        /// 大按钮边距
        /// </summary>
        private static readonly System.Windows.Forms.Padding BigButtonMargin = new System.Windows.Forms.Padding(2);

        /// <summary>
        /// 大按钮的鼠标悬浮背景色
        /// </summary>
        private static readonly Color BigMouseOverBackColor = Color.FromArgb(216, 230, 242);

        /// <summary>
        /// 大按钮的鼠标按下背景色
        /// </summary>
        private static readonly Color BigMouseDownBackColor = Color.FromArgb(192, 220, 243);

        /// <summary>
        /// ButtonEx信息栏宽度集合
        /// </summary>
        public static readonly int[] ButtonInfoWidths = new[]
        {
            Win32Helper.DpiW(150),
            Win32Helper.DpiW(100),
            Win32Helper.DpiW(130),
            Win32Helper.DpiW(130),
            Win32Helper.DpiW(180),
        };
        /// <summary>
        /// 列表表头: 首列为默认排序, 其余与 ButtonInfoWidths 同序
        /// </summary>
        public static readonly BriviVik.Modules.Model.Settings.EWorkspaceSortType[] HeaderInfos = new[]
        {
            BriviVik.Modules.Model.Settings.EWorkspaceSortType.Default,
            BriviVik.Modules.Model.Settings.EWorkspaceSortType.Title,
            BriviVik.Modules.Model.Settings.EWorkspaceSortType.Type,
            BriviVik.Modules.Model.Settings.EWorkspaceSortType.CreateTime,
            BriviVik.Modules.Model.Settings.EWorkspaceSortType.LastTime,
            BriviVik.Modules.Model.Settings.EWorkspaceSortType.Remark,
        };
        /// <summary>
        /// 小按钮高度
        /// </summary>
        private static readonly int SmlButtonHeight = Win32Helper.DpiH(24);

        /// <summary>
        /// 小按钮边距
        /// </summary>
        private static readonly System.Windows.Forms.Padding SmlButtonMargin = new System.Windows.Forms.Padding(2);

        /// <summary>
        /// 小按钮的鼠标悬浮背景色
        /// </summary>
        private static readonly Color SmlMouseOverBackColor = Color.FromArgb(216, 230, 242);

        /// <summary>
        /// 小按钮的鼠标按下背景色
        /// </summary>
        private static readonly Color SmlMouseDownBackColor = Color.FromArgb(192, 220, 243);

        private static void AttachPageInfos(ButtonEx buttonPage, WorkspaceCacheItem moduleItem)
        {
            // The Tag set by the creators to the raw item is replaced here with the converted
            // instance; code reading Tag gets the converted object.
            var moduleItemInstance = moduleItem .ConvertTo();
            buttonPage.Tag = moduleItemInstance;
            buttonPage.TagEx = moduleItemInstance;
            // Order must match ButtonInfoWidths: title, modules, creation time, last time, remark.
            buttonPage.Infos = new[]
                {
                    moduleItem.ModuleTitle,
                    moduleItem.Modules,
                    GetTimeString(moduleItem.FileCreateTime),
                    GetTimeString(moduleItem.FileLastTime),
                    moduleItem.Remark,
                };
            buttonPage.InfosWidth = ButtonInfoWidths;
        }

        public static void ReattachPageInfos(this ButtonEx buttonPage, WorkspaceCacheItem moduleItem)
        {
            AttachPageInfos(buttonPage, moduleItem);
        }

        public static ButtonEx CreateWorkspaceButton(WorkspaceCacheItem moduleItem)
        {
            var buttonPage = new ButtonEx
            {
                Text = moduleItem.ModuleTitle,
                Image = GetModulePhoto(moduleItem.ModuleImage),
                Width = BigButtonWidth,
                Height = BigButtonHeight,
                Margin = BigButtonMargin,
                FlatStyle = FlatStyle.Flat,
                TextImageRelation = TextImageRelation.ImageAboveText,
                UseVisualStyleBackColor = true,
                UseCompatibleTextRendering = true,
                Tag = moduleItem,
            };
            // Setting the border to the back color makes the flat border invisible until hover or
            // press changes the background.
            buttonPage.FlatAppearance.BorderColor = buttonPage.BackColor;
            buttonPage.FlatAppearance.MouseOverBackColor = BigMouseOverBackColor;
            buttonPage.FlatAppearance.MouseDownBackColor = BigMouseDownBackColor;
            AttachPageInfos(buttonPage, moduleItem);
            return buttonPage;
        }

        /// <summary>
        /// Recomputed on each access. With unscaled DPI values, the widths sum to
        /// 150+100+130+130+180 = 690, plus 60 gives 750.
        /// </summary>
        public static int SmlButtonWidth => ButtonInfoWidths.Sum() + Win32Helper.DpiH(60);


        public static ButtonEx CreateWorkspaceSmallButton(WorkspaceCacheItem moduleItem)
        {
            var buttonPage = new ButtonEx
            {
                ShowAsList = true,
                Text = moduleItem.ModuleTitle,
                Image = GetModulePhoto(moduleItem.ModuleImage),
                ImageAlign = ContentAlignment.MiddleLeft,
                Width = SmlButtonWidth,
                Height = SmlButtonHeight,
                Margin = SmlButtonMargin,
                FlatStyle = FlatStyle.Flat,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                UseVisualStyleBackColor = true,
                UseCompatibleTextRendering = true,
                Tag = moduleItem,
            };
            buttonPage.FlatAppearance.BorderColor = buttonPage.BackColor;
            buttonPage.FlatAppearance.MouseOverBackColor = SmlMouseOverBackColor;
            buttonPage.FlatAppearance.MouseDownBackColor = SmlMouseDownBackColor;
            AttachPageInfos(buttonPage, moduleItem);
            return buttonPage;
        }

        private static string GetTimeString(DateTime dateTime)
        {
            // MinValue and MaxValue are treated as "no time" and shown as blank columns instead of
            // a formatted date.
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
            {
                return string.Empty;
            }
            return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
