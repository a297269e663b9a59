using System;
using System.Configuration;

namespace TelraTix.WebSysModule
{
	/// <summary>
	/// 应用程序配置（appSettings）。
	/// </summary>
	public class ConfigInfo
	{
		/// <summary>
		/// 数据库连接字符串。
		/// </summary>
		public static readonly string CONNECTION_STRING = ConfigurationManager.AppSettings["CONNECTION_STRING"];

		/// <summary>
		/// 主窗口（框架）的名称，SetMainToUrl 在其中打开页面。
		/// </summary>
		public static readonly string UrlShowTarget = ConfigurationManager.AppSettings["UrlShowTarget"];
	}
}
