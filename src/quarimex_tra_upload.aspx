<%@ Page Language="C#" CodeFile="quarimex_tra_upload.aspx.cs" Inherits="_quarimex_tra_upload" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Quarimex</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
  <%# G_scrip[1] %><%# G_scrip[2] %><%# G_scrip[3] %><%# G_scrip[4] %><%# G_scrip[5] %><%# G_scrip[6] %><%# G_scrip[7] %><%# G_scrip[8] %>
  <img id="img_base" runat="server" alt="" /><br />
  <asp:FileUpload ID="fup_logo" runat="server" />
  <asp:LinkButton ID="lnkfunl" runat="server" OnClick="lnkfunl_Click" /><br />
  <asp:TextBox ID="txtgraf" runat="server" />
  <asp:LinkButton ID="lnkbotg" runat="server" />
</form>
</body>
</html>
