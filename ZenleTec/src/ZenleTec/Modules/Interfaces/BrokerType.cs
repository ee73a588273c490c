/*
 * Lists the broker kinds that IBrokerInfo reports through its Type property.
 */
namespace ZenleTec.Modules.Interfaces
{
	public enum BrokerType
	{
		Default,
		Enterprise,
		SmartFutr000,
		SmartStk000,
		Terminal
	}
}
