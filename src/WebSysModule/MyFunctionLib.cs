/*
 * Holds two standalone helpers that share no state.
 */
using System;
using System.IO;
using System.Web;

namespace TelraTix.WebSysModule
{
	public class MyFunctionLib
	{
		/// <summary>
		/// 应用程序的虚拟路径，不带结尾的“/”：根目录为""，虚拟目录为"/app"。
		/// </summary>
		public static string GetApplicationPath(HttpRequest request)
		{
			return request.ApplicationPath.TrimEnd('/');
		}

		/// <summary>
		/// 去掉文件的只读属性，使其可以被覆盖。
		/// </summary>
		public static void CoverReadOnlyFile(string fileName)
		{
			// A missing file is skipped; all other attributes are kept and only ReadOnly is
			// cleared.
			if(File.Exists(fileName))
				File.SetAttributes(fileName, File.GetAttributes(fileName) & ~FileAttributes.ReadOnly);
		}
	}
}
