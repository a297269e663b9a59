/*
 * Keeps a list of EventBindingInfo entries and moves it to and from XML. Saving hands the whole
 * object to XmlSerializer. Loading does not use the serializer: it parses the text with
 * XmlDocument and finds every EventBindingInfo element at any depth. It then copies the known
 * child elements, matched by name without regard to case, into new entries. Loading returns null
 * when no such element exists, so callers must check for null.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TelraTix.Config
{
	/// <summary>
	///Container class for EventBindingInfo class.
	///This class can serialize and deserialize EventBindingInfo class.
	/// </summary>
	public class EventBindingInfoHelper
	{
		/// <summary>
		/// Tells XmlSerializer that the items in the untyped ArrayList are EventBindingInfo, so
		/// each is written as an EventBindingInfo element, which LoadFromXML then searches for.
		/// </summary>
		[XmlArrayItemAttribute(typeof(EventBindingInfo))]
		public ArrayList BindingInfos;
		public EventBindingInfoHelper()
		{
			BindingInfos = new ArrayList();
		}
		public int Add(EventBindingInfo info)
		{
			// Returns the zero-based index of the added entry.
			return BindingInfos.Add(info);
		}

		public void SaveAsXML(Stream s)
		{
			XmlSerializer ser = new XmlSerializer(this.GetType());
			ser.Serialize(s,this);
		}
		public void SaveAsXML(TextWriter s)
		{
			XmlSerializer ser = new XmlSerializer(this.GetType());
			ser.Serialize(s,this);
		}
		public static EventBindingInfoHelper LoadFromXML(Stream s)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external references in the document are not fetched during Load.
			doc.XmlResolver = null;
			doc.Load(s);
			EventBindingInfoHelper helper = new EventBindingInfoHelper();
			XmlNodeList infoNodeList = doc.GetElementsByTagName("EventBindingInfo");
			if(infoNodeList == null || infoNodeList.Count == 0)
				return null;
			foreach(XmlNode infoNode in infoNodeList)
			{
				// An element with no child nodes is skipped and adds no entry.
				if(infoNode.ChildNodes.Count > 0)
				{
					EventBindingInfo binfo = new EventBindingInfo();
					// An entry with no IsFireLater child keeps true.
					binfo.IsFireLater = true;
					helper.Add(binfo);
					// Unrecognised child names are ignored, and a repeated name leaves the last
					// value.
					foreach(XmlNode node in infoNode.ChildNodes)
					{
						if(string.Compare(node.Name,"ClassFullName",true) == 0)
						{
							binfo.ClassFullName = node.InnerText;
						}
						else if(string.Compare(node.Name,"ControlID",true) == 0)
						{
							binfo.ControlID = node.InnerText;
						}
						else if(string.Compare(node.Name,"DllVirtualPath",true) == 0)
						{
							binfo.DllVirtualPath = node.InnerText;
						}
						else if(string.Compare(node.Name,"EventHanderFullName",true) == 0)
						{
							binfo.EventHanderFullName = node.InnerText;
						}
						else if(string.Compare(node.Name,"EventName",true) == 0)
						{
							binfo.EventName = node.InnerText;
						}
						else if(string.Compare(node.Name,"HanderFunctionName",true) == 0)
						{
							binfo.HanderFunctionName = node.InnerText;
						}
						else if(string.Compare(node.Name,"IsPagePostBack",true) == 0)
						{
							// Convert.ToBoolean accepts "true" or "false" in any case; any other
							// text throws FormatException and aborts the whole load.
							binfo.IsPagePostBack = Convert.ToBoolean(node.InnerText);
						}
						else if(string.Compare(node.Name,"IsFireLater",true) == 0)
						{
							binfo.IsFireLater = Convert.ToBoolean(node.InnerText);
						}
					}
				}
			}
			return helper;
		}
	}
}
