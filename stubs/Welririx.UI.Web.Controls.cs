// Stand-in for Welririx.UI.Web.Controls: the edit box, label and group area of the views.
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A text box that can be required.
	/// </summary>
	public class EditBox : TextBox
	{
		public bool Required
		{
			get{return ViewState["Required"] is bool && (bool)ViewState["Required"];}
			set{ViewState["Required"] = value;}
		}

		protected override void AddAttributesToRender(HtmlTextWriter p_Writer)
		{
			base.AddAttributesToRender(p_Writer);
			if (Required)
			{
				p_Writer.AddAttribute("required", "required");
			}
		}
	}

	public class Label : System.Web.UI.WebControls.Label
	{
	}

	public class GroupArea : Panel
	{
	}
}
