<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="Welririx.Core" %>
<%@ Register TagPrefix="wrx" Namespace="Welririx.MeterManagement.Water" Assembly="Welririx.MeterManagement.Water" %>
<script runat="server">
	// The scheduler's page (the host's part): opens the task condition screen on the schedule's saved condition and saves it on OK.

	private string ConditionFile
	{
		get{return Server.MapPath("~/App_Data/CycleRouteAverageConsumptionTaskCondition.xml");}
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			applet.InitViewEx(1, "CycleRouteAverageConsumption", File.ReadAllText(ConditionFile));
		}
	}

	protected void btnOk_Click(object sender, EventArgs e)
	{
		object condition;
		Result result = applet.OnValidate();
		result += applet.GetCondition(1, out condition);
		lblResult.Text = HttpUtility.HtmlEncode(result.Code + " " + result.Message);
		if (result.IsSuccess)
		{
			string config = applet.TaskConfig;
			File.WriteAllText(ConditionFile, config);
			lblCondition.Text = HttpUtility.HtmlEncode(config);
		}
	}
</script>
<html>
<body>
	<form runat="server">
		<wrx:CycleRouteAverageConsumptionTaskManagerApplet ID="applet" runat="server" />
		<asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
		<p>Result: <asp:Label ID="lblResult" runat="server" /></p>
		<pre><asp:Label ID="lblCondition" runat="server" /></pre>
	</form>
</body>
</html>
