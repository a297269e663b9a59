<%@ Page Language="C#" Inherits="TelraTix.Config.ClientPage" %>
<html><body><form runat="server"><asp:Button ID="Button1" runat="server" Text="Go" /></form></body></html>
