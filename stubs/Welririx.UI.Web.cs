// Stand-in for Welririx.UI.Web: the applet base that loads its view, keeps its state in the session and reads its boxes.
using System;
using System.Security.Principal;
using System.Web.Compilation;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.BatchProcessing;


namespace Welririx.UI.Web
{
	/// <summary>
	/// A control that shows the view at PageUrl and keeps its state values in the session.
	/// </summary>
	public abstract class ContainedVisualApplet : Control, INamingContainer
	{
		#region Variables

		private Control m_View;

		#endregion

		#region Properties

		protected abstract string PageUrl { get; }

		/// <summary>
		/// The module's folder of the site, named after the applet's namespace.
		/// </summary>
		protected string PagePath
		{
			get{return "~/" + GetType().Namespace;}
		}

		protected IPrincipal CurrentUser
		{
			get{return Context.User;}
		}

		#endregion

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			m_View = Page.LoadControl(PageUrl);
			m_View.ID = "view";
			Controls.Add(m_View);
		}

		/// <summary>
		/// Opens the view on a task's condition: cleans up the state, stores the date field settings and the condition, then loads the boxes.
		/// </summary>
		public Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int p_iTaskKey, object p_Parameters, bool p_bShowDateFields, bool p_bRequireDateFields)
		{
			CleanUpStateSettings();
			SaveStateValue("ShowDateFields", p_bShowDateFields);
			SaveStateValue("RequireDateFields", p_bRequireDateFields);
			ITaskApplet pTaskApplet = this as ITaskApplet;
			if (pTaskApplet != null)
			{
				pTaskApplet.TaskConfig = p_sConfig;
			}
			return InitialLoad();
		}

		protected virtual void CleanUpStateSettings()
		{
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		public virtual Result OnValidate()
		{
			return Result.Success;
		}

		#region State values

		/// <summary>
		/// The session key of a state value of this applet.
		/// </summary>
		private string StateKey(string p_sName)
		{
			return UniqueID + ":" + p_sName;
		}

		protected object GetStateValue(string p_sName)
		{
			return Context.Session[StateKey(p_sName)];
		}

		protected void SaveStateValue(string p_sName, object p_Value)
		{
			Context.Session[StateKey(p_sName)] = p_Value;
		}

		protected void ClearStateValue(string p_sName)
		{
			Context.Session.Remove(StateKey(p_sName));
		}

		#endregion

		#region Controls

		/// <summary>
		/// Finds a control of the view by its ID.
		/// </summary>
		public new Control FindControl(string p_sId)
		{
			return m_View.FindControl(p_sId);
		}

		/// <summary>
		/// The name of a control of the view in the page's form.
		/// </summary>
		protected string GetDecoratedName(string p_sId)
		{
			return m_View.UniqueID + IdSeparator + p_sId;
		}

		/// <summary>
		/// The text of the control of that decorated name, or null where there is none.
		/// </summary>
		protected object GetControlValue(string p_sDecoratedName)
		{
			ITextControl pControl = Page.FindControl(p_sDecoratedName) as ITextControl;
			return pControl == null ? null : pControl.Text;
		}

		/// <summary>
		/// Shows a value in the control of that decorated name; a null default shows as an empty box.
		/// </summary>
		protected Result SetControlValue(string p_sDecoratedName, object p_Value)
		{
			ITextControl pControl = Page.FindControl(p_sDecoratedName) as ITextControl;
			if (pControl == null)
			{
				return new Result(this, 1, ResultSeverity.Error, "Control " + p_sDecoratedName + " NOT FOUND in SetControlValue.");
			}
			if (p_Value is DateTime)
			{
				DateTime dtValue = (DateTime)p_Value;
				pControl.Text = dtValue == NullDefault.DateTimeDefault ? NullDefault.StringDefault : dtValue.ToString("yyyy-MM-dd");
			}
			else
			{
				pControl.Text = Converter.CastToString(p_Value);
			}
			return Result.Success;
		}

		#endregion

		/// <summary>
		/// Creates the business component whose moniker is its full type name.
		/// </summary>
		protected object NewComponent(string p_sMoniker, IPrincipal p_User)
		{
			Type pType = BuildManager.GetType(p_sMoniker, false);
			return pType == null ? null : Activator.CreateInstance(pType);
		}
	}
}
