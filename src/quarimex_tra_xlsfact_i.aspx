<%@ Page Language="C#" Src="quarimex_tra_xlsfact_i.aspx.cs" Inherits="quarimex_tra_txfliact_i" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="refresh" content="2" /><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <div><%# LX_body %></div>
</form>
</body>
</html>
