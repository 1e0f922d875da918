/*
 * Names the two kinds of computer component: processor and network adapter.
 */
namespace HARDMonitor
{
	public enum ComputerComponentType
	{
		Processor,
		NetworkAdapter
	}
}
