/*
 * Exposes application configuration, here only a list of authentication address strings.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Interfaces
{
	public interface IAppConfigService
	{
		List<string> AuthenAddrList { get; }
	}
}
