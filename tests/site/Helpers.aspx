<%@ Page Language="C#" Inherits="TelraTix.Config.ClientPage" %>
<script runat="server">
	// Calls ClientPage's script helpers on the query's "text" and "url"s.
	protected void Page_Load(object sender, EventArgs e)
	{
		string text = Request["text"];
		ScriptShowAlert(text);
		ScriptShowAlert(Alert, text);
		ScriptShowConfirm(Confirm, text);
		ScriptGetFocus(Input);
		ScriptSetPressEnterFire(Input, Enter);
		ScriptSetMainframeTo("~/Main.aspx");
		ScriptSetMainframeTo(Main, "Main.aspx");
		ScriptReturnComePage(Back);
		ScriptOpenBlankWindow("Win.aspx", "width=100");
		ScriptOpenBlankWindow(Open, "Open.aspx");
		ScriptOnfocusGetDate(Input);
		ScriptSetClickGetGroupman(Group, true, "USER", Input, false);
		ScriptSetClickGetDataDict(Dict, "Dict Name", false, Input, "Code", true);
		ScriptSetClickOneFilePath(this, FilePath, "/Files", Input);
		ScriptSetClickOpenSendMsg(Msg, "12", "Name");
		ScriptSetGoMainBox(Box, "3");
		ScriptCloseWindow(Close);
		ScriptGetValueFromInput(Input, From);
		ScriptHiddenControl(Hide);
		foreach(string url in Request.QueryString.GetValues("url"))
			Urls.Text += GetSetMaintoUrlScript(url) + "\n";
	}
</script>
<html><body><form runat="server">
<asp:TextBox ID="Input" runat="server" /><asp:TextBox ID="From" runat="server" />
<asp:Button ID="Alert" runat="server" /><asp:Button ID="Confirm" runat="server" /><asp:Button ID="Enter" runat="server" />
<asp:Button ID="Main" runat="server" /><asp:Button ID="Back" runat="server" /><asp:Button ID="Open" runat="server" />
<asp:Button ID="Group" runat="server" /><asp:Button ID="Dict" runat="server" /><asp:Button ID="FilePath" runat="server" />
<asp:Button ID="Msg" runat="server" /><asp:Button ID="Box" runat="server" /><asp:Button ID="Close" runat="server" />
<asp:Button ID="Hide" runat="server" />
<asp:Literal ID="Urls" runat="server" />
</form></body></html>
