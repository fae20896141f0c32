<%@ Page Language="C#" Src="t__quarimex_tra_rep.aspx.cs" Inherits="t__quarimex_tra_rep" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <asp:PlaceHolder ID="phofor" runat="server" />
</form>
</body>
</html>
