<%@ Page Language="C#" Inherits="quarimex_tra_frm" %>
<!DOCTYPE html>
<html>
<head><title>Excel</title></head>
<body>
<form id="form1" runat="server">
  <asp:Label ID="lblmens" runat="server" /><br />
  Archivo: <asp:TextBox ID="txtarchi" runat="server" /><br />
  Renglon: <asp:TextBox ID="txtid" runat="server" />
  Registro: <asp:TextBox ID="txtxreg" runat="server" /><br />
  <asp:LinkButton ID="lnkprep" runat="server" Text="Preparar" CommandArgument="quarimex_tra_xlsprep.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkvali" runat="server" Text="Validar" CommandName="vali" CommandArgument="quarimex_tra_xlsvali_i.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkfenv" runat="server" Text="Enviar" CommandArgument="quarimex_tra_xlsfenv.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkactu" runat="server" Text="Actualizar" CommandArgument="quarimex_tra_xlsfact.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkmodi" runat="server" Text="Guardar registro" CommandArgument="quarimex_tra_xlsfmodxls.aspx" OnCommand="lnk_Command" />
  <asp:LinkButton ID="lnkagre" runat="server" Text="Agregar" CommandArgument="quarimex_tra_xxlsins_i.aspx" OnCommand="lnk_Command" />
  <asp:GridView ID="grdren" runat="server" />
</form>
</body>
</html>
