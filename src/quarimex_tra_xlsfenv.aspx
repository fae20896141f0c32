<%@ Page Language="C#" Src="quarimex_tra_xlsfenv.aspx.cs" Inherits="quarimex_tra_xlsfenv" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <asp:LinkButton ID="lnkmenu" runat="server" OnClick="lnkmenu_Click" />
  <asp:LinkButton ID="lnkregr" runat="server" OnClick="lnkregr_Click" />
  <asp:LinkButton ID="lnkacce" runat="server" OnClick="lnkacce_Click" />
  <asp:LinkButton ID="lnkelim" runat="server" OnClick="lnkelim_Click" /><br />
  <asp:Label ID="lbltran" runat="server" /> <asp:Label ID="lbloper" runat="server" /><br />
  <asp:Label ID="lblemp" runat="server" /><br />
  <asp:ListBox ID="lstseg" runat="server" Rows="8" OnSelectedIndexChanged="lstseg_SelectedIndexChanged" />
  <div><%# LX_body %></div>
</form>
</body>
</html>
