/*
 * Attaches an event handler to a control on an ASP.NET page at runtime, as an EventBindingInfo
 * describes. BindEvent loads the handler class from an assembly under the site's bin folder and
 * creates it with the page as its only constructor argument. It then finds the target control, or
 * uses the page itself, and adds a delegate of the named handler type bound to the named method.
 * The call returns silently when the postback state differs or the assembly file is missing, and
 * throws for the other lookup failures.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Web.UI;

namespace TelraTix.Config
{
	public class EventHanderBindingLater
	{
		Page m_page;
		public EventHanderBindingLater(Page page)
		{
			if(page == null)
				throw new ArgumentNullException("page");
			m_page = page;
		}

		public void BindEvent(EventBindingInfo bindingInfo)
		{
			if(bindingInfo == null)
				throw new ArgumentNullException("bindingInfo");
			// A binding with IsPagePostBack false applies only on a first load, and one with true
			// applies only on postbacks.
			if(bindingInfo.IsPagePostBack != m_page.IsPostBack)
				return;
			// DllVirtualPath is relative to the bin folder; for example, "X.dll" maps to the
			// physical bin\X.dll.
			String dllPath = m_page.MapPath("~/bin/" + bindingInfo.DllVirtualPath);
			if(!File.Exists(dllPath))
				return;
			String className = bindingInfo.ClassFullName;
			String eventHanderName = bindingInfo.EventHanderFullName;
			String eventName = bindingInfo.EventName;
			String controlID = bindingInfo.ControlID;
			String HanderFunctionName = bindingInfo.HanderFunctionName;
			Assembly ass = Assembly.LoadFrom(dllPath);
			// If an assembly with the same full name is already loaded in the domain, that
			// instance is used for the type lookup.
			foreach(Assembly asstemp in AppDomain.CurrentDomain.GetAssemblies())
			{
				if(asstemp.FullName == ass.FullName)
				{
					ass = asstemp;
					break;
				}
			}
			Type cls = ass.GetType(className);
			if(cls == null)
				throw new Exception("type [" + className +"] not find in [" + 
					Path.GetFileName(dllPath) + "].");
			// Type.GetType without an assembly-qualified name searches only the calling assembly
			// and mscorlib, so the fallback scans every loaded assembly and takes the first match.
			Type evhandertype = Type.GetType (eventHanderName);
			if(evhandertype == null)
			{
				foreach(Assembly asstemp in AppDomain.CurrentDomain.GetAssemblies())
				{
					evhandertype = asstemp.GetType (eventHanderName);
					if(evhandertype != null)
						break;
				}
			}
			if(evhandertype == null)
			{
				throw new Exception("EventHander [" + eventHanderName + "] not find.");
			}
			// Needs a public constructor that accepts the Page; the type name is matched with
			// case.
			Object binder = ass.CreateInstance(cls.FullName, false, 
				BindingFlags.CreateInstance, null, 
				new object[]{m_page}, null, null);
			if(binder == null)
			{
				throw new Exception("Create instance [" + cls.FullName + "] failure.");
			}
			Control c = null;
			// A null or empty ControlID targets the page itself.
			if(controlID == null || controlID.Length == 0 )
				c = m_page;
			else
				c = m_page.FindControl(controlID);
			if(c == null)
			{
				throw new Exception("control [" + controlID + "] not find.");
			}
			Type controlType = c.GetType();
			// GetEvent finds only public events, and it matches the name with case.
			EventInfo controlEvent = controlType.GetEvent(eventName);
			if(controlEvent == null)
			{
				throw new Exception(" Event Name [" + eventName + "] not find." );
			}
			// Binds to an instance method of that name on the created object; it throws if no
			// method fits the delegate's signature.
			Delegate eh = Delegate.CreateDelegate(evhandertype, binder, HanderFunctionName);
			controlEvent.AddEventHandler(c,eh);
		}
	}
}
