// Stand-in for Welririx.Core: the result, null defaults, conversion and string table that the module calls.
using System;
using System.Web.Configuration;


namespace Welririx.Core
{
	/// <summary>
	/// Severity of a result's message.
	/// </summary>
	public enum ResultSeverity
	{
		Information,
		Error
	}

	/// <summary>
	/// Outcome of a call: a success, possibly with no data found, or a coded message.
	/// </summary>
	public class Result
	{
		#region Constructors

		private Result()
		{
		}

		public Result(long p_lCode, ResultSeverity p_Severity, string p_sMessage)
		{
			Code = p_lCode;
			Message = p_sMessage;
		}

		public Result(object p_Source, long p_lCode, ResultSeverity p_Severity, string p_sMessage) : this(p_lCode, p_Severity, p_sMessage)
		{
		}

		#endregion

		#region Properties

		public static Result Success
		{
			get{return new Result();}
		}

		/// <summary>
		/// A success that found no data.
		/// </summary>
		public static Result NoDataFound
		{
			get{return new Result() { IsNoDataFound = true };}
		}

		public long Code { get; private set; }

		public string Message { get; private set; }

		/// <summary>
		/// A result with a message, information or error, is not a success.
		/// </summary>
		public bool IsSuccess
		{
			get{return Message == null;}
		}

		public bool IsNoDataFound { get; private set; }

		#endregion

		/// <summary>
		/// Keeps the first result that is not a success, else takes the latter.
		/// </summary>
		public static Result operator +(Result p_First, Result p_Second)
		{
			return p_First.IsSuccess ? p_Second : p_First;
		}
	}

	/// <summary>
	/// Values that stand for "not set".
	/// </summary>
	public static class NullDefault
	{
		public const string StringDefault = "";
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}

	public static class Converter
	{
		public static string CastToString(object p_Value)
		{
			return Convert.ToString(p_Value);
		}
	}

	public static class ServerApplication
	{
		private static readonly LocalStrings m_Strings = new LocalStrings();

		public static LocalStrings Strings
		{
			get{return m_Strings;}
		}
	}

	/// <summary>
	/// The string table: the host's appSettings, by string id.
	/// </summary>
	public class LocalStrings
	{
		/// <summary>
		/// Sets p_sText to the string of p_sId; leaves it as it is where the table has none.
		/// </summary>
		public Result LoadLocalString(ref string p_sText, object p_Source, string p_sId, string[] p_Args)
		{
			string sText = WebConfigurationManager.AppSettings[p_sId];
			if (sText != null)
			{
				p_sText = string.Format(sText, p_Args);
			}
			return Result.Success;
		}
	}
}
