<%@ Page Language="C#" Inherits="quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Compras</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblmens" runat="server" /><br />
  Operacion 1: <asp:TextBox ID="txtnope1" runat="server" /> Archivo 1: <asp:TextBox ID="txtarchi1" runat="server" /><br />
  Operacion 2: <asp:TextBox ID="txtnope2" runat="server" /> Archivo 2: <asp:TextBox ID="txtarchi2" runat="server" /><br />
  <asp:LinkButton ID="lnkprep" runat="server" Text="Preparar" CommandArgument="quarimex_tra_xcmppre.aspx" OnCommand="lnk_Command" />
</form>
</body>
</html>
