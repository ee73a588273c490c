/*
 * Declares SecuritySettings, a settings class with no members.
 */
namespace BriviVik.Modules.Model.Settings
{
	public class SecuritySettings
	{

	}
}
