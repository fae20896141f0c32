<%@ Page Language="C#" Inherits="quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Punto de venta</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblmens" runat="server" /><br />
  Estado: <asp:Label ID="lblsta1" runat="server" /> <asp:Label ID="lblsta2" runat="server" /> de <asp:Label ID="lblsta3" runat="server" /><br />
  Ticket: <asp:TextBox ID="txtarchi" runat="server" /><br />
  Codigo de barras: <asp:TextBox ID="txtcbar" runat="server" /> Cantidad: <asp:TextBox ID="txtcant" runat="server" /><br />
  <asp:LinkButton ID="lnkagre" runat="server" Text="Agregar" CommandName="pdv" CommandArgument="t__quarimex_tra_zpdv.aspx" OnCommand="lnk_Command" />
</form>
</body>
</html>
