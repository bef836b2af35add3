// Stand-in for Welririx.MeterManagement.Water's business components: the reading cycle.
using Welririx.Core.Business;


namespace Welririx.MeterManagement.Water
{
	public interface IReadingCycle : IBusinessComponent
	{
	}

	/// <summary>
	/// Meter reading cycle; codes in App_Data/ReadingCycle.txt.
	/// </summary>
	public class ReadingCycle : BusinessComponent, IReadingCycle
	{
	}
}
