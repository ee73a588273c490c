/*
 * Declares how header templates are listed and selected, and how the applied header items are read
 * and then selected by index.
 */
using System.Collections.Generic;
using BriviVik.Modules.Common.Model;

namespace ZenleTec.Modules.Interfaces.Common
{
	public interface IHeaderTemplateSettings
	{
		List<HeaderTemplateModel> GetTemplateList();

		void SelectDgTemplate(HeaderTemplateModel templateModel);

		List<HeaderItemModel> GetApplyHeaderItemList();

		void SelectItemModel(int index);
	}
}
