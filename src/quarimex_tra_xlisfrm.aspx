<%@ Page Language="C#" Inherits="quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Lista</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblmens" runat="server" /><br />
  Archivo: <asp:TextBox ID="txtarchi" runat="server" /><br />
  <asp:LinkButton ID="lnkbarr" runat="server" Text="Barra" CommandArgument="quarimex_tra_xlisenc.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkarep" runat="server" Text="Actualizar con reporte" CommandArgument="Sa_Adoc1_ds_xfliactrep.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkform" runat="server" Text="Formatos" CommandArgument="t__quarimex_tra_fenv_ir.aspx" OnCommand="lnk_Command" />
</form>
</body>
</html>
