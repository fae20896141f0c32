<%@ Page Language="C#" CodeFile="quarimex_tra_xxlsins_i.aspx.cs" Inherits="_quarimex_tra_xxlsins_i" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="refresh" content="2" /><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <div><%# LX_body %></div>
</form>
</body>
</html>
