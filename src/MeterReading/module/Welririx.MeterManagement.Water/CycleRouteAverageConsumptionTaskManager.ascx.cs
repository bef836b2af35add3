/*
 * Code-behind for the user control holding the task's parameter edit boxes; its load handler is
 * empty, so the applet below fills and reads those boxes.
 */
using System;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// Summary description for CycleRouteAverageConsumptionTaskManager.
	/// </summary>
	public partial class CycleRouteAverageConsumptionTaskManager : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
