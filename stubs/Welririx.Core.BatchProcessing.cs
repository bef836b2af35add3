// Stand-in for Welririx.Core.BatchProcessing: the batch scheduler's interfaces of a task's condition screen.
using Welririx.Core;


namespace Welririx.Core.BatchProcessing
{
	/// <summary>
	/// A task applet that the scheduler opens on a schedule's saved condition.
	/// </summary>
	public interface ICalendarBasedTaskApplet
	{
		Result InitViewEx(object p_Key, string p_Id, string p_sConfig);
		Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int taskKey);
	}

	/// <summary>
	/// A task applet that hands its condition, and the condition's XML, to the scheduler.
	/// </summary>
	public interface ITaskApplet
	{
		string TaskConfig { get; set; }
		Result GetCondition(int scheduleKey, out object condition);
	}
}
