<%@ Page Language="C#" Inherits="quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Archivo</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblmens" runat="server" /><br />
  Archivo: <asp:TextBox ID="txtarchi" runat="server" /><br />
  <asp:LinkButton ID="lnkvali" runat="server" Text="Validar" CommandArgument="quarimex_tra_xflivali.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkactu" runat="server" Text="Actualizar" CommandArgument="t__quarimex_tra_xfliact.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkarep" runat="server" Text="Actualizar con reporte" CommandArgument="Sa_Adoc1_ds_xfliactrep.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkform" runat="server" Text="Formatos" CommandArgument="quarimex_tra_fflienv_ir.aspx" OnCommand="lnk_Command" />
</form>
</body>
</html>
