/*
 * Tests library code directly rather than through the site. It covers the XML save-and-load round
 * trip and parsing rules of EventBindingInfoHelper, AddOptLog against the configured MySQL
 * database, and the WebSiteSetting error when configFile is missing.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using MySqlConnector;
using TelraTix.Config;
using TelraTix.WebSysModule;
using Xunit;

namespace TelraTix.Config.Tests
{
	public class LibraryTests
	{
		/// <summary>
		/// Wraps an inline XML string as UTF-8 bytes in a stream, the form LoadFromXML takes.
		/// </summary>
		static EventBindingInfoHelper Load(string xml)
		{
			return EventBindingInfoHelper.LoadFromXML(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
		}

		[Fact]
		public void RulesSavedAsXmlComeBackFromLoadFromXml()
		{
			EventBindingInfoHelper helper = new EventBindingInfoHelper();
			EventBindingInfo info = new EventBindingInfo();
			info.IsPagePostBack = true;
			info.IsFireLater = false;
			info.DllVirtualPath = "Plugin.dll";
			info.ClassFullName = "Plugin.Handlers";
			info.EventHanderFullName = "System.EventHandler";
			info.EventName = "Click";
			info.ControlID = "Button1";
			info.HanderFunctionName = "OnClick";
			helper.Add(info);
			MemoryStream s = new MemoryStream();
			helper.SaveAsXML(s);
			// Writing leaves the stream at its end, so it is rewound before LoadFromXML reads it.
			s.Position = 0;

			EventBindingInfo loaded = (EventBindingInfo)EventBindingInfoHelper.LoadFromXML(s).BindingInfos[0];

			Assert.True(loaded.IsPagePostBack);
			Assert.False(loaded.IsFireLater);
			Assert.Equal("Plugin.dll", loaded.DllVirtualPath);
			Assert.Equal("Plugin.Handlers", loaded.ClassFullName);
			Assert.Equal("System.EventHandler", loaded.EventHanderFullName);
			Assert.Equal("Click", loaded.EventName);
			Assert.Equal("Button1", loaded.ControlID);
			Assert.Equal("OnClick", loaded.HanderFunctionName);
		}

		[Fact]
		public void LoadFromXmlRules()
		{
			// No rule, or only empty ones, gives null.
			Assert.Null(Load("<EventBindingInfoHelper><BindingInfos /></EventBindingInfoHelper>"));
			// A rule element with no values is dropped, but the helper is still returned, with an
			// empty list instead of null.
			Assert.Empty(Load("<a><EventBindingInfo /></a>").BindingInfos);
			// Names match in any case at any depth, IsFireLater defaults to true, the last repeat wins.
			EventBindingInfo info = (EventBindingInfo)Load(
				"<a><b><EventBindingInfo><eventname>Load</eventname><EVENTNAME>Init</EVENTNAME><Other>x</Other>" +
				"</EventBindingInfo></b></a>").BindingInfos[0];
			Assert.Equal("Init", info.EventName);
			Assert.True(info.IsFireLater);
			// Other is ignored, and IsPagePostBack, being absent, stays false.
			Assert.False(info.IsPagePostBack);
			// IsPagePostBack other than True or False aborts the load.
			Assert.Throws<FormatException>(() => Load("<EventBindingInfo><IsPagePostBack>yes</IsPagePostBack></EventBindingInfo>"));
		}

		[Fact]
		public void AddOptLogWritesItsRow()
		{
			// A GUID makes the text unique, so the query below finds only this run's row.
			string text = "Test " + Guid.NewGuid();

			SysOperateLogCtrl.AddOptLog(42, null, text, ConfigInfo.CONNECTION_STRING, null);

			using(MySqlConnection conn = new MySqlConnection(ConfigInfo.CONNECTION_STRING))
			using(MySqlCommand cmd = new MySqlCommand(
				"SELECT UserCode, TIMESTAMPDIFF(SECOND, OptTime, NOW()) FROM SysOperateLog WHERE LogText=@LogText", conn))
			{
				cmd.Parameters.AddWithValue("@LogText", text);
				conn.Open();
				using(MySqlDataReader r = cmd.ExecuteReader())
				{
					Assert.True(r.Read());
					Assert.Equal(42, r.GetInt32(0));
					// OptTime comes from the server's NOW(), so its age is measured on the server
					// clock; up to 60 seconds allows for a slow run.
					Assert.InRange(r.GetInt64(1), 0, 60);
					Assert.False(r.Read());
				}
			}
		}

		[Fact]
		public void WebSiteSettingNeedsConfigFile()
		{
			ConfigurationErrorsException e = Assert.Throws<ConfigurationErrorsException>(() => new WebSiteSetting());
			// The key name must end the message with other text before it, not stand alone.
			Assert.EndsWith("configFile", e.Message);
			Assert.NotEqual("configFile", e.Message);
		}
	}
}
