/*
 * Hosts the task manager user control and keeps one CycleRouteAverageConsumptionTaskCondition in
 * applet state, moving it between XML, state and the form's edit boxes. The TaskConfig setter
 * deserializes XML into state, and the getter serializes the stored condition back to XML.
 * InitialLoad copies the stored condition into the boxes and shows or requires the date boxes from
 * two state flags. OnValidate and GetCondition read the boxes back, check the cycle and account
 * class codes by loading them through components, and save the condition. The condition must
 * already be in state before these run, or they return an error result.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;
using Welririx.Billing;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


namespace Welririx.MeterManagement.Water
{
	/// <summary>
	/// Summary description for CycleRouteAverageConsumptionTaskManagerApplet.
	/// </summary>
	public class CycleRouteAverageConsumptionTaskManagerApplet : ContainedVisualApplet, ICalendarBasedTaskApplet, ITaskApplet
	{
		#region Constants

		/// <summary>
		/// Result codes attached to the error results this applet raises.
		/// </summary>
		private struct AppletResultCodes
		{
			public const long NULLComponent = 0;
			public const long NOTFOUNDControl = 1;
			public static long FAILLoad = 3;
		}

		/// <summary>
		/// The user control's file name, which PageUrl appends to PagePath and TaskConfigPageName
		/// returns.
		/// </summary>
		private const string m_TaskManagerAscx = "CycleRouteAverageConsumptionTaskManager.ascx";

		// Moniker
		private const string m_AccountClassMoniker = "Welririx.Billing.Class";
		/// <summary>
		/// Monikers passed to NewComponent to create the components that look up a code.
		/// </summary>
		private const string m_ReadingCycleMoniker = "Welririx.MeterManagement.Water.ReadingCycle";

		// Task Condition
		private const string m_TaskCondition = "CycleRouteAverageConsumptionTaskCondition";

		// State value
		private const string m_SVSHOWDATEFIELDS = "ShowDateFields";
		/// <summary>
		/// State keys whose bool values InitialLoad uses for the date boxes' Visible and Required;
		/// CleanUpStateSettings clears them.
		/// </summary>
		private const string m_SVREQUIREDATEFIELDS = "RequireDateFields";

		// form control IDs
		private const string m_CycleEditBox = "ebBillingCycle";
		/// <summary>
		/// Raw control IDs, which are always passed through GetDecoratedName before a value is read
		/// or written.
		/// </summary>
		private const string m_AccountClassEditBox = "ebAccountClass";
		private const string m_FromDateEditBox = "ebFromDate";		
		private const string m_ToDateEditBox = "ebToDate";		

		#endregion
		
		#region Variables

		/// <summary>
		/// Cached condition; most methods reload it from state through GetRunStateValue, so the
		/// state copy decides what is used.
		/// </summary>
		private CycleRouteAverageConsumptionTaskCondition runConfig = null;
		/// <summary>
		/// Codes given to ShowErrorMessage when a cycle or account class code is not found.
		/// </summary>
		public int m_iInvalidReadingCycle = 100;
		public int m_iInvalidAccountClass = 200;

		#endregion

		#region Properties

		protected override string PageUrl
		{
			get{return PagePath + "/" + m_TaskManagerAscx;}
		}

		public string TaskConfig
		{
			get
			{
				// Returns an empty string when no condition is stored, and the lookup's error
				// result is dropped.
				XmlSerializer s = new XmlSerializer(typeof(CycleRouteAverageConsumptionTaskCondition));
				StringBuilder sb = new StringBuilder();
				StringWriter sw = new StringWriter(sb);
				Result result = Result.Success;
				// Also overwrites the runConfig field, with null if state holds nothing.
				result = GetRunStateValue(m_TaskCondition, out runConfig);
				if (result.IsSuccess && runConfig != null)
				{
					s.Serialize(sw, runConfig);		
				}
				return sb.ToString();
			}
			set
			{
				XmlSerializer s = new XmlSerializer(typeof(CycleRouteAverageConsumptionTaskCondition));
				StringReader sr = null;
				// value must not be null because Length is read. An empty string skips
				// deserializing, so runConfig keeps whatever it held and that is saved.
				if (value.Length > 0)
				{
					sr = new StringReader(value);
					runConfig = (CycleRouteAverageConsumptionTaskCondition)s.Deserialize(sr);
				}
				this.SaveStateValue(m_TaskCondition, runConfig);
			}
		}

		// Need for Change Task Condition
		public string TaskConfigPageName
		{
			get{return m_TaskManagerAscx;}
		}

		#endregion

		protected override void CleanUpStateSettings()
		{
			// Clears the base settings first, then this applet's three keys.
			base.CleanUpStateSettings ();
			ClearStateValue(m_TaskCondition);
			ClearStateValue(m_SVSHOWDATEFIELDS);
			ClearStateValue(m_SVREQUIREDATEFIELDS);
		}

		#region ICalendarBasedTaskApplet implementation

		public Result InitViewEx(object p_Key, string p_Id, string p_sConfig)
		{
			// Uses task key 1 when none is given.
			return InitViewEx(p_Key, p_Id, p_sConfig, 1);
		}

		public Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int taskKey)
		{
			return InitViewEx(p_Key, p_Id, p_sConfig, taskKey, null, true, true);
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			// The field here is whatever was cached earlier, such as by the TaskConfig setter;
			// SetControlValues then reloads it from state.
			if(runConfig != null)
			{
				//Assign values from Task Condition into different EditBoxes
				result += SetControlValues();
			}

			// check state value for show and require date
			bool bIsShow = (bool)GetStateValue(m_SVSHOWDATEFIELDS);
			// Both keys must hold bool values before this runs, since unboxing a null to bool
			// throws.
			bool bIsRequire = (bool)GetStateValue(m_SVREQUIREDATEFIELDS);
			// A date box that FindControl cannot find is skipped.
			EditBox ebFromDate = FindControl(m_FromDateEditBox) as EditBox;
			if (ebFromDate != null)
			{
				ebFromDate.Visible = bIsShow;
				ebFromDate.Required = bIsRequire;
			}
			EditBox ebToDate = FindControl(m_ToDateEditBox) as EditBox;
			if (ebToDate != null)
			{
				ebToDate.Visible = bIsShow;
				ebToDate.Required = bIsRequire;
			}
			return result;
		}

		public override Result OnValidate()
		{
			Result result = Result.Success;
			// Validation is reading the boxes into the condition, so a failed lookup or a missing
			// box fails validation.
			result += GetControlValues();
			return result;
		}

		#region Tasks

		/// <summary>
		/// Resets the cached condition to run key 1, default dates and codes and not processing,
		/// then saves it; it uses the field as it is, without reloading from state.
		/// </summary>
		private Result SetRunTaskCondition()
		{
			Result result = Result.Success;
			if (runConfig != null)
			{
				runConfig.CycleRouteAvgConsumptionRunKey = 1;
				runConfig.periodFrom = NullDefault.DateTimeDefault;
				runConfig.periodTo = NullDefault.DateTimeDefault;
				runConfig.MeterReadingCycle = NullDefault.StringDefault;
				runConfig.AccountClass = NullDefault.StringDefault;
				runConfig.IsProcessing = false;
				this.SaveStateValue(m_TaskCondition, runConfig);
			}
			else
			{
				result += new Result(this, 0, ResultSeverity.Error, "RunConfig is NULL in SetRunTaskCondition().");
			}
			return result;
		}
		
		#endregion

		#region Common Methods

		private Result GetRunStateValue(string p_sValueType, out CycleRouteAverageConsumptionTaskCondition p_objStateValue)
		{
			Result result = Result.Success;
			CycleRouteAverageConsumptionTaskCondition stateValue = null;
			// Anything stored under the key that is not this condition type makes the cast throw.
			object oStateValue = GetStateValue(p_sValueType);
			if (oStateValue != null)
			{
				stateValue = (CycleRouteAverageConsumptionTaskCondition)oStateValue;
			}	
			else
			{
				result += new Result(this, 0, ResultSeverity.Error, "StateValue NOT FOUND in GetRunStateValue.");
			}
			
			p_objStateValue = stateValue;
			return result;
		}

		#region ITaskApplet implementation

		public Result GetCondition(int scheduleKey, out object condition)
		{
			Result result = Result.Success;
			condition = null;
			// Assigning rather than adding replaces the initial Success. GetControlValues already
			// saves the condition, and the next line reloads it, so the returned object is the
			// stored one.
			result = GetControlValues();
			result += GetRunStateValue(m_TaskCondition, out runConfig);
			if (result.IsSuccess)
			{
				// condition stays null unless reading the boxes and reloading both succeed.
				condition = runConfig; 
			}
			return result;
		}

		#endregion

		private Result GetControlValues()
		{
			Result result = Result.Success;
			result = GetRunStateValue(m_TaskCondition, out runConfig);

			//Loop thru the currently declared RunConfig properties and get those values (from GROUP1)
			string sControlValue = NullDefault.StringDefault;
			DateTime dtControlValue = NullDefault.DateTimeDefault;
			if (result.IsSuccess && runConfig != null)
			{
				//BillingCycle
				result += GetFormControlValue(m_CycleEditBox, ref sControlValue);
				// An empty cycle box leaves MeterReadingCycle unchanged, so clearing the box does
				// not clear the stored value.
				if (result.IsSuccess && sControlValue != NullDefault.StringDefault)
				{
					result += ValidateCycle(sControlValue);
					if (result.IsSuccess)
					{
						runConfig.MeterReadingCycle = sControlValue;
					}
				}

				//Account Class
				if (result.IsSuccess)
				{
					// Each later box is read only if every earlier step succeeded.
					result += GetFormControlValue(m_AccountClassEditBox, ref sControlValue);
					if (result.IsSuccess && sControlValue != NullDefault.StringDefault)
					{
						result += ValidateAccountClass(sControlValue);
						if (result.IsSuccess)
						{
							runConfig.AccountClass = sControlValue;
						}
					}
				}

				if (result.IsSuccess)
				{
					result += GetFormControlValue(m_FromDateEditBox, ref dtControlValue);
					// An empty date box yields DateTimeDefault, which keeps the stored period
					// bound.
					if (result.IsSuccess && dtControlValue != NullDefault.DateTimeDefault)
					{
						runConfig.periodFrom = dtControlValue;
					}
				}

				if (result.IsSuccess)
				{
					result += GetFormControlValue(m_ToDateEditBox, ref dtControlValue);
					if (result.IsSuccess && dtControlValue != NullDefault.DateTimeDefault)
					{
						runConfig.periodTo = dtControlValue;
					}
				}
			}
						
			// set state value for task condition
			if (result.IsSuccess)
			{
				// Saved only when every step succeeded.
				this.SaveStateValue(m_TaskCondition, runConfig);
			}
			
			return result;
		}
		private Result ValidateCycle(string p_sControlValue)
		{
			Result result = Result.Success;
			// A blank or whitespace-only code is accepted without a lookup.
			if (p_sControlValue.Trim() != NullDefault.StringDefault)
			{
				IReadingCycle pComponent = NewComponent(m_ReadingCycleMoniker, CurrentUser) as IReadingCycle;
				if (pComponent != null)
				{
					pComponent.Code = p_sControlValue;
					// The load result replaces the running result. A successful load with no data
					// is turned into code 100 and a localized message by ShowErrorMessage.
					result = pComponent.LoadByKey();
					if (result.IsSuccess)
					{
						if (result.IsNoDataFound == true)
						{
							result += ShowErrorMessage(m_iInvalidReadingCycle, "InvalidReadingCyle");
						}
					}
					else
					{
						result += new Result(this, AppletResultCodes.FAILLoad, ResultSeverity.Error, "Reading Cyle LOAD FAILED in ValidateCycle.");
					}
				}
				else
				{
					result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Reading Cycle is NULL in ValidateCycle.");
				}
			}
			
			return result;
		}
		private Result ShowErrorMessage(int p_iErrorCode, string p_sMessageId)
		{
			Result result = Result.Success;
			// Without a string table, the message ID itself becomes the message text.
			if(ServerApplication.Strings != null)
			{
				// LoadLocalString writes the localized text back into p_sMessageId through the
				// ref.
				result += ServerApplication.Strings.LoadLocalString(ref p_sMessageId, this, p_sMessageId, new string[] { } );
			}
			if(result.IsSuccess)
			{
				// Replaces the accumulated result with an Information-severity result carrying the
				// code and text.
				result = new Result(p_iErrorCode, ResultSeverity.Information, p_sMessageId);
			}
			return result;
		}
		private Result GetFormControlValue(string p_sControlID, ref string p_sControlValue)
		{
			Result result = Result.Success;
			string sControlValue = NullDefault.StringDefault;

			// A null value means no control was found, which yields an error and StringDefault.
			object oValue = GetControlValue(GetDecoratedName(p_sControlID));
			if (oValue != null)
			{
				sControlValue = Converter.CastToString(oValue);
			}			
			else
			{
				result += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Control " + p_sControlID + " NOT FOUND in GetFormControlValue.");
			}

			p_sControlValue = sControlValue;
			return result;
		}
		private Result GetFormControlValue(string p_sControlID, ref DateTime p_dtControlValue)
		{
			Result result = Result.Success;
			DateTime dtControlValue = NullDefault.DateTimeDefault;

			object oValue = GetControlValue(GetDecoratedName(p_sControlID));
			if (oValue != null)
			{
				// An empty value leaves DateTimeDefault; text that cannot be parsed as a date
				// makes Convert.ToDateTime throw.
				if (oValue.ToString().Length > 0)
				{
					dtControlValue = Convert.ToDateTime(oValue);
				}
			}			
			else
			{
				result += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Control " + p_sControlID + " NOT FOUND in GetFormControlValue.");
			}

			p_dtControlValue = dtControlValue;
			return result;
		}
		
		private Result ValidateAccountClass(string p_sAccountClass)
		{
			Result result = Result.Success;
			// Follows the same steps as ValidateCycle, using the account class component and code
			// 200.
			if (p_sAccountClass.Trim() != NullDefault.StringDefault)
			{
				IClass pComponent = NewComponent(m_AccountClassMoniker, CurrentUser) as IClass;
				if (pComponent != null)
				{
					pComponent.Code = p_sAccountClass;
					result = pComponent.LoadByKey();
					if (result.IsSuccess)
					{
						if (result.IsNoDataFound == true)
						{
							result += ShowErrorMessage(m_iInvalidAccountClass, "InvalidAccountClass");
						}
					}
					else
					{
						result += new Result(this, AppletResultCodes.FAILLoad, ResultSeverity.Error, "AccountClass LOAD FAILED in ValidateAccountClass.");
					}
				}
				else
				{
					result += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "AccountClass is NULL in ValidateAccountClass.");
				}
			}
			
			return result;
		}
		
		private Result SetControlValues()
		{
			Result result = Result.Success;
			// Reloads from state so the boxes show the saved copy, not a stale field.
			result = GetRunStateValue(m_TaskCondition, out runConfig);
	
			//Loop thru the currently declared RunConfig properties and assigned values to the controls. (GROUP1)
			if (result.IsSuccess && runConfig != null)
			{
				//BillingCycle
				result += AssignValueToControl(m_CycleEditBox, runConfig.MeterReadingCycle);

				//Account Class
				if (result.IsSuccess)
				{
					result += AssignValueToControl(m_AccountClassEditBox, runConfig.AccountClass);
				}

				if (result.IsSuccess)
				{
					// Dates are written with SetControlValue directly, so a failure gets no extra
					// control-named error.
					result += SetControlValue(GetDecoratedName(m_FromDateEditBox), runConfig.periodFrom);
				}
				if (result.IsSuccess)
				{
					result += SetControlValue(GetDecoratedName(m_ToDateEditBox), runConfig.periodTo);
				}
			}
			
			return result;
		}
		
		private Result AssignValueToControl(string p_sControlID, string p_sValue)
		{
			Result result = Result.Success;

			result += SetControlValue(GetDecoratedName(p_sControlID), p_sValue);
			// On failure a second error naming the undecorated control ID is added.
			if (!result.IsSuccess)
			{
				result += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Control not found " + p_sControlID + " in AssignValueToControl().");
			}
			return result;	
		}

		#endregion

		#endregion
	}
}
