/*
 * Decides edit rights per page. The request URL is cut to an upper-case path relative to the
 * application. A parameterized query then counts MenuTree pages joined to MenuTreeRight rows where
 * the user has CanEdit=1.
 */
using System;
using System.Web;
using MySqlConnector;

namespace TelraTix.WebSysModule
{
	/// <summary>
	/// 菜单树（表 MenuTree：功能及其页面；表 MenuTreeRight：用户对功能的权限）。
	/// </summary>
	public class MenuTreeCtrl
	{
		/// <summary>
		/// 用户是否有权管理所请求页面的功能。
		/// </summary>
		/// <param name="UserName">登录用户名，即用户代码。</param>
		/// <param name="request">请求，页面按应用程序的相对路径比较，不分大小写。</param>
		public static bool IsThisManCanEditThisFun(string UserName, HttpRequest request)
		{
			string appPath = request.ApplicationPath.ToUpper();
			string page = request.Url.LocalPath.ToUpper();
			// Example: app /Docs with URL /docs/Sub/X.aspx gives SUB/X.ASPX; at the root, where
			// appPath is /, only the leading slash is cut.
			page = page.Substring(appPath.Length > 1 && page.StartsWith(appPath) ? appPath.Length + 1 : 1);

			using(MySqlConnection conn = new MySqlConnection(ConfigInfo.CONNECTION_STRING))
			using(MySqlCommand cmd = new MySqlCommand(
				"SELECT COUNT(*) FROM MenuTree m INNER JOIN MenuTreeRight r ON r.FunCode=m.FunCode " +
				"WHERE r.UserCode=@UserCode AND UPPER(m.PageUrl)=@PageUrl AND r.CanEdit=1", conn))
			{
				cmd.Parameters.AddWithValue("@UserCode", UserName);
				cmd.Parameters.AddWithValue("@PageUrl", page);
				conn.Open();
				return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
			}
		}
	}
}
