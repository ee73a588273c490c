/*
 * Gives the two directions that IDocumentModule.SplitScreen can split a screen in.
 */
namespace ZenleTec.Modules.Interfaces
{
	public enum EOrientation
	{
		Horizontal,
		Vertical
	}
}
