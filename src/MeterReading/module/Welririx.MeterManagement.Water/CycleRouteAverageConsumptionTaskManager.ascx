<%@ Control Language="C#" Inherits="Welririx.MeterManagement.Water.CycleRouteAverageConsumptionTaskManager" %>
<%@ Register TagPrefix="wrx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wrx:GroupArea ID="gaReconcileAccount" runat="server" GroupingText="Cycle route average consumption">
	<wrx:Label ID="lblParameter" runat="server" Text="Parameters" />
	<p>Reading cycle <wrx:EditBox ID="ebBillingCycle" runat="server" /></p>
	<p>Account class <wrx:EditBox ID="ebAccountClass" runat="server" /></p>
	<p>Period from <wrx:EditBox ID="ebFromDate" runat="server" /></p>
	<p>Period to <wrx:EditBox ID="ebToDate" runat="server" /></p>
</wrx:GroupArea>
