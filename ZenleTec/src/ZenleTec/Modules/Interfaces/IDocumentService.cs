/*
 * Declares how view-model types are registered against navigation items and how document names are
 * generated. It also declares how documents, including tactic documents, are created or loaded
 * from a workspace. Created is raised with the navigation item involved.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Interfaces
{
	public interface IDocumentService
	{
		void RegistorDocument(Type vmtype, INavigationItem doc);

		string GenericDocumentName(Type vmtype);

		void CreateDocument(string dockey);

		void CreateTacticDocument(CFuncModel func);

		void CreateTacticDocumentSync(CFuncModel func);

		void CreateTacticDocumentWithFuncModel(CFuncModel func);

		List<string> LoadWorkSpace(List<string> filenames);

		event EventHandler<INavigationItem> Created;
	}
}
