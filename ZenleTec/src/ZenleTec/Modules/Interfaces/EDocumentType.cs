/*
 * Tells tactic documents from worksheet documents; INavigationItem carries one of these values.
 */
namespace ZenleTec.Modules.Interfaces
{
	public enum EDocumentType
	{
		Tactic,
		WorkSheet
	}
}
