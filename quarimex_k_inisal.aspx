<%@ Page Language="C#" CodeFile="quarimex_k_inisal.aspx.cs" Inherits="_quarimex_k_inisal" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  Usuario: <asp:TextBox ID="txtusr" runat="server" /><br />
  Clave: <asp:TextBox ID="txtpwd" runat="server" TextMode="Password" /><br />
  <asp:Button ID="btnentra" runat="server" Text="Entrar" OnClick="btnentra_Click" /><br />
  <asp:Label ID="lblmens" runat="server" />
</form>
</body>
</html>
