<%@ Page Language="C#" Inherits="TelraTix.Config.ClientPage" %>
<!DOCTYPE html>
<html>
<head runat="server">
	<title>TelraTix.Config</title>
</head>
<body>
	<form id="form1" runat="server">
		<h1>TelraTix.Config</h1>
	</form>
</body>
</html>
