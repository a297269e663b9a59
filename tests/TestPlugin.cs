// The plug-in assembly that the rules of site/XMLFile/Bound.xml name: each handler writes its name
// into the response.
using System;
using System.Web.UI;

namespace TestPlugin
{
	public class Handlers
	{
		Page m_page;
		public Handlers(Page page)
		{
			m_page = page;
		}
		public void OnInit(object sender, EventArgs e)
		{
			m_page.Response.Write("Plugin:Init;");
		}
		public void OnLate(object sender, EventArgs e)
		{
			m_page.Response.Write("Plugin:Late;");
		}
		public void OnLoad(object sender, EventArgs e)
		{
			m_page.Response.Write("Plugin:Load;");
		}
		public void OnClick(object sender, EventArgs e)
		{
			m_page.Response.Write("Plugin:Click;");
		}
	}
}
