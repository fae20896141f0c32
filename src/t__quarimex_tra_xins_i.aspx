<%@ Page Language="C#" Src="t__quarimex_tra_xins_i.aspx.cs" Inherits="t__quarimex_tra_xins_i" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="refresh" content="2" /><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <div><%# LX_body %></div>
</form>
</body>
</html>
