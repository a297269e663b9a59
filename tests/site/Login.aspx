<%@ Page Language="C#" %>
<script runat="server">
	// Signs in as the user code "user" and lists the pages "pages" in Session["AppMenuPageList"].
	protected void Page_Load(object sender, EventArgs e)
	{
		FormsAuthentication.SetAuthCookie(Request["user"], false);
		Session["AppMenuPageList"] = new System.Collections.ArrayList(Request["pages"].Split(','));
	}
</script>
