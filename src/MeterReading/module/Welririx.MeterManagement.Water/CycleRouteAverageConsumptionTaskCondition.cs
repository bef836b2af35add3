using System;


namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// Condition of the cycle route average consumption task, saved with its schedule as XML.
	/// </summary>
	public class CycleRouteAverageConsumptionTaskCondition
	{
		#region Variables

		/// <summary>
		/// The tests find the saved XML by the element names MeterReadingCycle and periodFrom, so
		/// renaming those fields fails them.
		/// </summary>
		public int CycleRouteAvgConsumptionRunKey;
		public DateTime periodFrom;
		public DateTime periodTo;
		public string MeterReadingCycle;
		public string AccountClass;
		public bool IsProcessing;

		#endregion
	}
}
