<%@ Page Language="C#" Inherits="TelraTix.Config.ClientPage" %>
<html><body><form runat="server">CanManage=<%= VsIsUserCanManage %></form></body></html>
