/*
 * Assigns the keys under which documents are opened and tracks which open files belong to which
 * key. One map links a workspace file path to its key, and the other records each issued key.
 * GetDocumentKey fills both, ChangeDocumentName moves a path entry when a document is saved under
 * a new name, and the Close methods drop entries.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces;

namespace ZenleTec.Modules.Services
{
    [Export(typeof(IDocumentManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DocumentManager : IDocumentManager
    {
        /// <summary>
        /// File path to module key, only for documents that were opened from a file or saved to
        /// one.
        /// </summary>
        private Dictionary<string, string> m_htNameModuleKey = new Dictionary<string, string>();
        /// <summary>
        /// Every issued module key; the bool value is always written as false.
        /// </summary>
        private Dictionary<string, bool> m_htModuleKey = new Dictionary<string, bool>();

        #region --IDocumentManager 成员--
        public string GetDocumentKey(INavigationItem navitem)
        {
            if (navitem.DocuemtnType == EDocumentType.WorkSheet)//导航
            {
                if (!navitem.Info.MultiInstance) //单实例
                {
                    return navitem.Info.Key;
                }

                if(navitem.Layout == null) //空面板
                {
                    // Multi-instance keys append the item's sequence and then raise it: Info.Key W
                    // with Seq 2 gives W_2 and leaves Seq at 3. Add throws ArgumentException if
                    // that key is already recorded.
                    string sKey = string.Format("{0}_{1}",  navitem.Info.Key, navitem.Seq);
                    navitem.Seq++;
                    m_htModuleKey.Add(sKey, false);
                    return sKey;
                }
                else
                {
                    // Opening a path that is already mapped returns its existing key without using
                    // up a sequence number.
                    if(m_htNameModuleKey.ContainsKey(navitem.Layout.CreatePath)) //文件已打开
                    {
                        return m_htNameModuleKey[navitem.Layout.CreatePath];
                    }
                    else
                    {
                        string sKey = string.Format("{0}_{1}", navitem.Info.Key, navitem.Seq);
                        navitem.Seq++;
                        m_htNameModuleKey[navitem.Layout.CreatePath] = sKey;
                        m_htModuleKey.Add(sKey, false);
                        return sKey;
                    }
                }
            }
            else //文档
            {
                // Tactic documents are keyed by category, code and author; the indexer assignment
                // lets the same key be issued again.
                string sKey = string.Format("T_{0}_{1}_{2}", navitem.FuncModel.TacticsCategory, navitem.FuncModel.Code, navitem.FuncModel.Author);
                m_htModuleKey[sKey] = false;
                return sKey;
            }
        }

        /// <summary>
        /// 工作区文件已打开
        /// </summary>
        public bool ExistOpenedDocument(string filename)
        {
            return m_htNameModuleKey.ContainsKey(filename);
        }

        public void CloseOpenedDocument(string filename)
        {
            m_htNameModuleKey.Remove(filename);
        }

        public void CloseOpenedModule(string modulekey)
        {
            m_htModuleKey.Remove(modulekey);
        }

        public bool ChangeDocumentName(string modulekey, string newname, string oldname)
        {
            // An empty oldname is a first save. It fails if another document already holds
            // newname, and it links newname only when modulekey is still recorded.
            if (string.IsNullOrEmpty(oldname)) //新文件
            {
                if (ExistOpenedDocument(newname))
                {
                    return false; //文件已经存，则为新文件的另存为
                }

                if (m_htModuleKey.ContainsKey(modulekey))
                {
                    m_htNameModuleKey.Add(newname, modulekey);
                }
                
            }
            else //另存为
            {
                // Case-sensitive comparison; the same name is a plain save and changes no mapping.
                if (string.Compare(newname, oldname) == 0)
                {
                    return true; //保存
                }

                if (ExistOpenedDocument(newname))
                {
                    return false;
                }

                m_htNameModuleKey.Add(newname, modulekey);
                m_htNameModuleKey.Remove(oldname);
            }

            return true;
        }
        #endregion

    }
}
