/*
 * Declares an empty public class with no members.
 */
namespace torsafen
{
	public class CNativeConvert
	{
	}
}
