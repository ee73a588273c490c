/*
 * A plain holder pairing a module title with an optional image. The parameterless constructor
 * leaves both null, and the other constructor sets only the title.
 */
using System.Drawing;
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 模块类型
    /// </summary>
    public class ModuleType
    {
        public ModuleType()
        {

        }

        public ModuleType(string moduleTitle)
        {
            ModuleTitle = moduleTitle;
        }

        /// <summary>
        /// 模块类型
        /// </summary>
        public string ModuleTitle { get; set; }

        public Image ModuleImage { get; set; }
    }
}
