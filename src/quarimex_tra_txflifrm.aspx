<%@ Page Language="C#" Inherits="quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Tiendas</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblmens" runat="server" /><br />
  Archivo: <asp:TextBox ID="txtarchi" runat="server" /><br />
  <asp:LinkButton ID="lnkenvi" runat="server" Text="Enviar" CommandArgument="quarimex_tra_txflienv.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkform" runat="server" Text="Formatos" CommandArgument="quarimex_tra_tfflienv_i.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkespe" runat="server" Text="Actualizacion" CommandArgument="quarimex_tra_xlsfact_i.aspx" OnCommand="lnk_Command" />
</form>
</body>
</html>
