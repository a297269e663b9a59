<%@ Page Language="C#" %>
<script runat="server">
	// Shows the site's settings; with "name", "var" and "value" sets them and saves them first,
	// with "accept" after taking the loaded rows as unchanged.
	protected void Page_Load(object sender, EventArgs e)
	{
		TelraTix.Config.WebSiteSetting setting = new TelraTix.Config.WebSiteSetting();
		if(Request["accept"] != null)
			setting.AcceptChanges();
		if(Request["name"] != null)
		{
			setting.WebSiteName = Request["name"];
			setting[Request["var"]] = Request["value"];
			setting.SaveToXml();
		}
		Response.Write(setting.WebSiteName + "|" + setting.TopTableBackImage + "|" + setting["Copyright"] + "|" +
			setting["Motto"] + "|" + setting.WebSiteQuickNavigation.Rows[0]["Url"]);
	}
</script>
