/*
 * Serves the library's localized strings by name from the TelraTix.Config.Resource resources of
 * this assembly, through one shared ResourceManager.
 */
using System;
using System.Resources;

namespace TelraTix.Config
{
	/// <summary>
	/// 本库的字符串资源（Resource.resx）。
	/// </summary>
	internal class Resource
	{
		static ResourceManager m_ResourceManager = new ResourceManager("TelraTix.Config.Resource", typeof(Resource).Assembly);

		/// <summary>
		/// appSettings 中缺少配置项时的消息，后接配置项的名称。
		/// </summary>
		internal static string NotFineConfigElement
		{
			get { return m_ResourceManager.GetString("NotFineConfigElement"); }
		}
	}
}
