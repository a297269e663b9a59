/*
 * Runs against a live copy of the site and its database, checking rendered pages, headers and the
 * rows the pages write. xUnit builds a new instance for each test, so each test gets its own
 * HttpClient and cookie jar. A Login.aspx request made first carries its cookies into the requests
 * after it. Read requires status 200 and HTML-decodes the body, so expected strings are written
 * unencoded.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;
using TelraTix.WebSysModule;
using Xunit;

namespace TelraTix.Config.Tests
{
	/// <summary>
	/// Requests the pages of the site that "bash run test" starts with the pages of site/ beside it.
	/// </summary>
	public class SiteTests
	{
		static readonly string Site = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SITE_PORT") ?? "8080") + "/";
		/// <summary>
		/// Redirects are not followed, so a 302 and its Location and Set-Cookie headers reach the
		/// test.
		/// </summary>
		readonly HttpClient m_client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });

		string Read(HttpResponseMessage response)
		{
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result);
		}

		string Get(string page)
		{
			return Read(m_client.GetAsync(Site + page).Result);
		}

		static long Query(string sql, params object[] values)
		{
			using(MySqlConnection conn = new MySqlConnection(ConfigInfo.CONNECTION_STRING))
			using(MySqlCommand cmd = new MySqlCommand(sql, conn))
			{
				// Values bind by position as @p0, @p1 and so on.
				for(int i = 0; i < values.Length; i++)
					cmd.Parameters.AddWithValue("@p" + i, values[i]);
				conn.Open();
				// Statements without a result set, such as REPLACE, return null here, which
				// Convert.ToInt64 turns into 0.
				return Convert.ToInt64(cmd.ExecuteScalar());
			}
		}

		[Fact]
		public void PageRulesBindPluginHandlers()
		{
			string page = Get("Bound.aspx");

			// Rules with IsFireLater false are bound before base.OnInit raises Init, the others after it.
			Assert.Contains("Plugin:Init;", page);
			Assert.DoesNotContain("Plugin:Late;", page);
			Assert.Contains("Plugin:Load;", page);
			// Click is bound but only raised by a postback from Button1, which this GET is not.
			Assert.DoesNotContain("Plugin:Click;", page);
		}

		[Fact]
		public void PostBackFromButtonRegistersSetToFiredControl()
		{
			// Collects the hidden fields whose names start with __, such as the view state, so the
			// POST counts as a postback of this page. The Button1 entry names the button as the
			// submitting control.
			var form = Regex.Matches(Get("Bound.aspx"), "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
				.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
			form["Button1"] = "Go";

			string page = Read(m_client.PostAsync(Site + "Bound.aspx", new FormUrlEncodedContent(form)).Result);

			Assert.Contains("<script language=javascript>SetToFiredControl('Button1');</script>", page);
			Assert.Contains("Plugin:Click;", page);
			Assert.DoesNotContain("Plugin:Load;", page);
		}

		[Fact]
		public void ListedPageIsLoggedSignedOutAndRedirected()
		{
			// A random user code keeps log rows from earlier runs out of the count, so exactly 1
			// is expected.
			int user = new Random().Next(1000, 1000000);
			Get("Login.aspx?user=" + user + "&pages=OTHER.ASPX,DEFAULT.ASPX");

			HttpResponseMessage response = m_client.GetAsync(Site + "Default.aspx").Result;

			// Default.aspx is in the list, so instead of the page the site sends a 302 to
			// Default.aspx?NoAllow, empties the AUTH cookie and logs the page name.
			Assert.Equal(HttpStatusCode.Found, response.StatusCode);
			Assert.Equal("/Default.aspx?NoAllow", response.Headers.Location.OriginalString);
			Assert.Contains(response.Headers.GetValues("Set-Cookie"), c => c.Contains("AUTH=;"));
			Assert.Equal(1, Query("SELECT COUNT(*) FROM SysOperateLog WHERE UserCode=@p0 AND LogText LIKE '%DEFAULT.ASPX%'", user));
			// The session has ended with its page list.
			Get("Default.aspx");
		}

		[Fact]
		public void UnlistedPageRendersWithScriptsAndNoCache()
		{
			Get("Login.aspx?user=5&pages=OTHER.ASPX");

			HttpResponseMessage response = m_client.GetAsync(Site + "Default.aspx").Result;

			string page = Read(response);
			Assert.Contains("<script language=javascript type='text/javascript'  src='/ScriptFiles/WorkFlowPage.js'></script>", page);
			Assert.Contains("try{changeControlCss(\"input\");", page);
			// An Expires time already past keeps clients from caching the page.
			Assert.True(response.Content.Headers.Expires < DateTimeOffset.Now);
			Assert.Contains("function SetMainToUrl(url, target)", Get("ScriptFiles/WorkFlowPage.js"));
		}

		string Helpers()
		{
			// The text holds a quote, a backslash, a newline and a closing script tag, which all
			// need escaping in a JavaScript string. The url values cover a ~/ path, an encoded
			// backslash and an absolute URL.
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, Site + "Helpers.aspx?text=" +
				Uri.EscapeDataString("He said \"hi\" \\ back\n</script>") + "&url=~/A.aspx&url=B%5CC.aspx&url=http://example.org/x");
			// The Referer becomes the target of the Back button.
			request.Headers.Referrer = new Uri("http://127.0.0.1/From.aspx?a=1");
			return Read(m_client.SendAsync(request).Result);
		}

		[Fact]
		public void ScriptHelpersAlertConfirmFocusAndEnterKey()
		{
			string page = Helpers();

			// Quotes become \", the backslash becomes \\, the newline becomes \n, and </script> is
			// split as <"+"/script> so it cannot end the script block.
			string text = "He said \\\"hi\\\" \\\\ back\\n<\"+\"/script>";
			Assert.Contains("<script language=javascript>alert(\"" + text + "\");</script>", page);
			Assert.Contains("onclick=\"alert(\"" + text + "\");\"", page);
			Assert.Contains("onclick=\"if(!confirm(\"" + text + "\")) return false;\"", page);
			Assert.Contains("<script language=\"JavaScript\">CSP_focus('Input');</script>", page);
			Assert.Contains("<script event='onkeydown' for='Input'> \n\tif(event.keyCode==13) \n\t\tdocument.getElementById('Enter').focus();", page);
		}

		[Fact]
		public void ScriptHelpersMainFrameUrls()
		{
			string page = Helpers();

			// ~/A.aspx resolves to /A.aspx, the backslash in B%5CC.aspx turns into a slash, and
			// the absolute URL is kept; the calls are joined by newlines.
			Assert.Contains("SetMainToUrl(\"/A.aspx\",'main')\nSetMainToUrl(\"/B/C.aspx\",'main')\nSetMainToUrl(\"http://example.org/x\",'main')", page);
			Assert.Contains("<script  language=JavaScript>SetMainToUrl(\"/Main.aspx\",'main')</script>", page);
			Assert.Contains("name=\"Main\" value=\"\" onclick=\"SetMainToUrl(\"/Main.aspx\",'main');return false;\"", page);
			Assert.Contains("onclick=\"SetMainToUrl(\"/DesktopModules/ReceiveAndSendDoc/MainBox.aspx?BoxID=3\",'main');return false;\"", page);
		}

		static void AssertPicker(string page, string button, string dialog, string result)
		{
			// Reads the generated function name from the button's onclick. It then checks that
			// this function opens the dialog URL and copies the decoded dialog result into Input
			// before returning result.
			string function = Regex.Match(page, "name=\"" + button + "\" value=\"\" onclick=\"return (\\w+)\\(\\);\"").Groups[1].Value;
			Assert.Matches("function " + function + "\\(\\) \\{[^}]*window.showModalDialog\\(\"" + Regex.Escape(dialog) + "\"[^}]*" +
				Regex.Escape("document.all['Input'].value=decodeURIComponent(rtnstr);\nreturn " + result + "\n}"), page);
		}

		[Fact]
		public void ScriptHelpersOpenersPickersAndControls()
		{
			string page = Helpers();

			Assert.Contains("name=\"Back\" value=\"\" onclick=\"window.location.href=\"http://127.0.0.1/From.aspx?a=1\";return false;\"", page);
			Assert.Contains("<script language=javascript>window.open(\"/Win.aspx\",'_blank','width=100')</script>", page);
			Assert.Contains("onclick=\"window.open(\"/Open.aspx\");return false;\"", page);
			Assert.Contains("<SCRIPT src='/ScriptFiles/Calendar.js' type=text/javascript></SCRIPT>", page);
			Assert.Contains("name=\"Input\" id=\"Input\" onfocus=\"if(!this.disabled && !this.readOnly)calendar();return false;\"", page);
			// Dict's node name is form-encoded with + for the space, and FilePath's path is
			// percent-encoded; only the Dict picker returns true.
			AssertPicker(page, "Group", "/DesktopModules/ReceiveAndSendDoc/GetGroupUsers.aspx?CanSelectMul=TRUE&IsShowUser=TRUE" +
				"&SelectType=USER&GroupCodes=1&rtnValueType=Name/GroupCode", "false");
			AssertPicker(page, "Dict", "/DesktopModules/DataDictionary/GetDataDict.aspx?CanSelectMul=FALSE&NodeName=Dict+Name&ReturnType=Code", "true");
			AssertPicker(page, "FilePath", "/Admin/SelectOneWebFile.aspx?selectedPath=%2fFiles", "false");
			Assert.Contains("window.open (\"/DesktopModules/Message/MessageShow.aspx?SendToname=\"", page);
			Assert.Contains("name=\"Msg\" value=\"\" onclick=\"return OpenSendMsg('12','Name');\"", page);
			Assert.Contains("name=\"Close\" value=\"\" onclick=\"window.opener=null;if(!window.close())top.close();return false;\"", page);
			Assert.Contains("name=\"From\" id=\"From\" onblur=\"document.all['Input'].value = document.all['From'].value;\"", page);
			Assert.Contains("name=\"Hide\" value=\"\" id=\"Hide\" style=\"visibility:hidden;\"", page);
		}

		[Fact]
		public void UserCanManageAsTheMenuTreeGivesRight()
		{
			// REPLACE makes the seeding repeatable across runs: user 701 may edit the function of
			// Manage.aspx and user 702 may not.
			Query("REPLACE INTO MenuTree(FunCode,PageUrl) VALUES('TestManage','Manage.aspx')");
			Query("REPLACE INTO MenuTreeRight(UserCode,FunCode,CanEdit) VALUES(701,'TestManage',1),(702,'TestManage',0)");

			Get("Login.aspx?user=701&pages=X");
			Assert.Contains("CanManage=True", Get("Manage.aspx"));
			Get("Login.aspx?user=702&pages=X");
			Assert.Contains("CanManage=False", Get("Manage.aspx"));
		}

		[Fact]
		public void WebSiteSettingIsReadSetAndSaved()
		{
			// Fields are joined by |; the fourth stays empty until the Motto value is set.
			Assert.Equal("TelraTix|Images/Top.gif|TelraTix||~/Default.aspx", Get("Setting.aspx").Trim());
			Assert.Equal("New|Images/Top.gif|TelraTix|Hi|~/Default.aspx", Get("Setting.aspx?name=New&var=Motto&value=Hi").Trim());
			// A later plain GET still shows the change, so it outlived the request that made it.
			Assert.Equal("New|Images/Top.gif|TelraTix|Hi|~/Default.aspx", Get("Setting.aspx").Trim());
			Assert.Equal("Next|Images/Top.gif|TelraTix|Hi|~/Default.aspx",
				Get("Setting.aspx?accept=1&name=Next&var=Slogan&value=Go").Trim());
		}
	}
}
