<%@ Page Language="C#" Src="t__quarimex_tra_acer.aspx.cs" Inherits="t__quarimex_tra_acer" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblsistem" runat="server" />
  <div><%# LX_body %></div>
  <asp:ImageButton ID="imbinicio" runat="server" ImageUrl="../$im/XB_iniciar.gif" AlternateText="Iniciar" OnClick="imbinicio_Click" />
</form>
</body>
</html>
