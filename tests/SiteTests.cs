// Tests of the task condition screen through the example site, posting the page back as a browser does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;


namespace Welririx.MeterManagement.Water.Tests
{
	/// <summary>
	/// One browser session on the example page; Main runs the tests and ends with "N passed, N failed".
	/// </summary>
	public class SiteTests
	{
		#region Variables

		/// <summary>
		/// Set once by Main from the first argument; every session posts to this same page.
		/// </summary>
		private static string m_sUrl;
		/// <summary>
		/// Each instance has its own HttpClient and so its own cookies, which makes every Open a
		/// separate server session with its own state values.
		/// </summary>
		private readonly HttpClient m_Client = new HttpClient();
		/// <summary>
		/// HTML of the last page received; Form reads the inputs from it, and Ok replaces it with
		/// the postback's response.
		/// </summary>
		private string m_sPage;

		#endregion

		#region Browser

		/// <summary>
		/// Opens the page in a new session.
		/// </summary>
		private static SiteTests Open()
		{
			SiteTests pBrowser = new SiteTests();
			pBrowser.m_sPage = pBrowser.m_Client.GetStringAsync(m_sUrl).Result;
			return pBrowser;
		}

		private static string Attribute(string p_sTag, string p_sName)
		{
			// The attribute must follow a space and be double-quoted; where it is absent the
			// result is null, not an empty string.
			Match pMatch = Regex.Match(p_sTag, " " + p_sName + "=\"([^\"]*)\"");
			return pMatch.Success ? WebUtility.HtmlDecode(pMatch.Groups[1].Value) : null;
		}

		/// <summary>
		/// The form's inputs as the browser posts them, buttons aside.
		/// </summary>
		private Dictionary<string, string> Form()
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			// Only input tags are scanned, so hidden fields such as the page's state are posted
			// back along with the boxes.
			foreach (Match pInput in Regex.Matches(m_sPage, "<input [^>]*>"))
			{
				// Submit buttons are left out so that only the button Ok adds counts as clicked.
				if (Attribute(pInput.Value, "type") != "submit")
				{
					form[Attribute(pInput.Value, "name")] = Attribute(pInput.Value, "value") ?? "";
				}
			}
			return form;
		}

		private string Box(string p_sId)
		{
			// Box names carry the applet's and view's prefix joined by "$", as GetDecoratedName
			// builds them; a missing box throws KeyNotFoundException.
			return Form()["applet$view$" + p_sId];
		}

		/// <summary>
		/// The cycle, account class, from and to boxes, joined by "|".
		/// </summary>
		private string Condition()
		{
			return string.Join("|", Box("ebBillingCycle"), Box("ebAccountClass"), Box("ebFromDate"), Box("ebToDate"));
		}

		private bool IsRequired(string p_sId)
		{
			// The name must come before " required=" in the same tag, which EditBox renders only
			// when Required is set.
			return Regex.IsMatch(m_sPage, "<input [^>]*name=\"applet\\$view\\$" + p_sId + "\"[^>]* required=");
		}

		/// <summary>
		/// Fills the boxes given as ID and value pairs, clicks OK and returns the result shown.
		/// </summary>
		private string Ok(params string[] p_Boxes)
		{
			Dictionary<string, string> form = Form();
			// Arguments go in pairs, ID then value; an odd count throws on the missing value.
			for (int i = 0; i < p_Boxes.Length; i += 2)
			{
				form["applet$view$" + p_Boxes[i]] = p_Boxes[i + 1];
			}
			form["btnOk"] = "OK";
			m_sPage = m_Client.PostAsync(m_sUrl, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
			// Where the page has no result label, the empty group gives "". A success shows "0 ",
			// code 0 followed by an empty message.
			return WebUtility.HtmlDecode(Regex.Match(m_sPage, "<span id=\"lblResult\">([^<]*)</span>").Groups[1].Value);
		}

		private static void Equal(object p_Expected, object p_Actual)
		{
			if (!Equals(p_Expected, p_Actual))
			{
				throw new Exception("expected [" + p_Expected + "], got [" + p_Actual + "]");
			}
		}

		#endregion

		#region Tests

		private static void OpeningShowsSavedCondition()
		{
			SiteTests pBrowser = Open();
			Equal("MR01|RES|2026-01-01|2026-01-31", pBrowser.Condition());
			Equal(true, pBrowser.IsRequired("ebFromDate") && pBrowser.IsRequired("ebToDate"));
		}

		private static void UnknownCodesAreRefusedAndNotSaved()
		{
			// Each refused OK uses its own session. A fresh session then still shows MR01 and RES,
			// which proves nothing was saved.
			Equal("100 The reading cycle is unknown.", Open().Ok("ebBillingCycle", "XX", "ebAccountClass", "COM"));
			Equal("200 The account class is unknown.", Open().Ok("ebBillingCycle", "MR02", "ebAccountClass", "XX"));
			SiteTests pBrowser = Open();
			Equal("MR01|RES", pBrowser.Box("ebBillingCycle") + "|" + pBrowser.Box("ebAccountClass"));
		}

		private static void KnownCodesAndNewDateAreSaved()
		{
			SiteTests pBrowser = Open();
			Equal("0 ", pBrowser.Ok("ebBillingCycle", "MR02", "ebAccountClass", "COM", "ebFromDate", "2026-02-01"));
			// The condition's XML shows on the page HTML-encoded, with the date written as
			// 2026-02-01T00:00:00.
			Equal(true, pBrowser.m_sPage.Contains("&lt;MeterReadingCycle&gt;MR02&lt;") && pBrowser.m_sPage.Contains("&lt;periodFrom&gt;2026-02-01T00:00:00&lt;"));
			pBrowser = Open();
			Equal("MR02|COM|2026-02-01|2026-01-31", pBrowser.Condition());
		}

		private static void EmptyBoxKeepsSavedValue()
		{
			string sSavedCycle = Open().Box("ebBillingCycle");
			// Posting an empty cycle box still saves IND, and the earlier cycle stays in place.
			Equal("0 ", Open().Ok("ebBillingCycle", "", "ebAccountClass", "IND"));
			SiteTests pBrowser = Open();
			Equal(sSavedCycle + "|IND", pBrowser.Box("ebBillingCycle") + "|" + pBrowser.Box("ebAccountClass"));
		}

		#endregion

		public static int Main(string[] p_Args)
		{
			m_sUrl = p_Args[0];
			// Polls for up to 180 seconds, one try a second, until the site answers; if it never
			// does, the tests run anyway and fail.
			for (int i = 0; i < 180; i++)
			{
				try
				{
					Open();
					break;
				}
				catch (Exception)
				{
					Thread.Sleep(1000);
				}
			}
			int iPassed = 0, iFailed = 0;
			// The order matters because tests save the site's condition: the first expects MR01
			// and RES, and the third saves MR02 and COM.
			foreach (Action pTest in new Action[] { OpeningShowsSavedCondition, UnknownCodesAreRefusedAndNotSaved, KnownCodesAndNewDateAreSaved, EmptyBoxKeepsSavedValue })
			{
				try
				{
					pTest();
					iPassed++;
					Console.WriteLine("pass " + pTest.Method.Name);
				}
				catch (Exception e)
				{
					iFailed++;
					// Failures from .Result come wrapped in an AggregateException, so the inner
					// message is shown.
					Console.WriteLine("FAIL " + pTest.Method.Name + ": " + (e.InnerException ?? e).Message);
				}
			}
			Console.WriteLine(iPassed + " passed, " + iFailed + " failed");
			return iFailed == 0 ? 0 : 1;
		}
	}
}
