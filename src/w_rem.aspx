<%@ Page Language="C#" CodeFile="w_rem.aspx.cs" Inherits="_quarimex_tra_grf" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <%# G_scrip[1] %><%# G_scrip[2] %><%# G_scrip[3] %><%# G_scrip[4] %><%# G_scrip[5] %><%# G_scrip[6] %><%# G_scrip[7] %><%# G_scrip[8] %>
  <asp:Label ID="lbltit" runat="server" /><br />
  <asp:Image ID="imgcat" runat="server" /><br />
  <asp:TextBox ID="txtbusc" runat="server" />
  <asp:ImageButton ID="imgbusc" runat="server" ImageUrl="../$im/XB_buscar.gif" AlternateText="Buscar" OnClick="imgbusc_Click" />
  Renglones: <asp:TextBox ID="txtrxp" runat="server" Text="10" /><br />
  <asp:ListBox ID="liscata" runat="server" Rows="10" AutoPostBack="true" OnSelectedIndexChanged="liscata_SelectedIndexChanged" /><br />
  <asp:ImageButton ID="imbtope" runat="server" ImageUrl="../$im/XB_primera.gif" AlternateText="Primera" OnClick="imbtope_Click" />
  <asp:ImageButton ID="imbatra" runat="server" ImageUrl="../$im/XB_anterior.gif" AlternateText="Anterior" OnClick="imbatra_Click" />
  <asp:ImageButton ID="imbadel" runat="server" ImageUrl="../$im/XB_siguiente.gif" AlternateText="Siguiente" OnClick="imbadel_Click" />
  <asp:ImageButton ID="imbfondo" runat="server" ImageUrl="../$im/XB_ultima.gif" AlternateText="Ultima" OnClick="imbfondo_Click" />
  <asp:Label ID="lbltem" runat="server" />
</form>
</body>
</html>
