/*
 * Holds the ordered list of module types in the main window layout; the list is created on first
 * read, so MainWindowLayout is never null.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    public class SystemLayout
    {
        private List<ModuleType> mainWindowLayout;
        public List<ModuleType> MainWindowLayout
        {
            get { return mainWindowLayout ?? (mainWindowLayout = new List<ModuleType>()); }
        }
    }
}
