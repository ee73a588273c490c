/*
 * Declares how open documents are found, closed and renamed. A navigation item is mapped to a
 * document key, documents are looked up or closed by file name, and whole modules are closed by
 * module key. Renaming takes both the new and old names and reports success as a bool.
 */
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces
{
	public interface IDocumentManager
	{
        string GetDocumentKey(INavigationItem navitem);
        bool ExistOpenedDocument(string filename);
        void CloseOpenedDocument(string filename);
        void CloseOpenedModule(string modulekey);

        /// <summary>
        /// 更新当前文档的名字
        /// </summary>
        /// <param name="modulekey"></param>
        /// <param name="newname">新名字</param>
        /// <param name="oldname">旧名字</param>
        /// <returns>更新是否成功</returns>
        bool ChangeDocumentName(string modulekey,string newname, string oldname);
	}
}
