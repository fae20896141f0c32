<%@ Page Language="C#" CodeFile="quarimex_tra_rep_ir.aspx.cs" Inherits="_quarimex_tra_rep_ir" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <asp:PlaceHolder ID="phofor" runat="server" />
</form>
</body>
</html>
