<%@ Page Language="C#" CodeFile="quarimex_tra_xlisenc.aspx.cs" Inherits="_quarimex_tra_xlisenc" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <asp:LinkButton ID="lnkmenu" runat="server" OnClick="lnkmenu_Click" />
  <asp:LinkButton ID="lnkcanc" runat="server" OnClick="lnkcanc_Click" />
  <asp:LinkButton ID="lnksegu" runat="server" OnClick="lnksegu_Click" />
  <asp:LinkButton ID="lnkcamb" runat="server" OnClick="lnkcamb_Click" />
  <asp:LinkButton ID="lnkrecu" runat="server" OnClick="lnkrecu_Click" />
  <asp:LinkButton ID="lnkagre" runat="server" OnClick="lnkagre_Click" />
  <asp:LinkButton ID="lnkprep" runat="server" OnClick="lnkprep_Click" />
  <asp:LinkButton ID="lnkvali" runat="server" OnClick="lnkvali_Click" />
  <asp:LinkButton ID="lnkactu" runat="server" OnClick="lnkactu_Click" />
  <br />
  <asp:Label ID="lbltran" runat="server" /> <asp:Label ID="lbloper" runat="server" /><br />
  <asp:Label ID="lblemp" runat="server" /><br />
  <asp:DropDownList ID="ddlcons" runat="server" OnSelectedIndexChanged="ddlcons_SelectedIndexChanged" />
  <script type="text/javascript">
    function fn_agregar() { window.open('t__quarimex_tra_xins_i.aspx', '', ''); }
  </script>
</form>
</body>
</html>
