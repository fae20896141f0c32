<%@ Page Language="C#" Src="t__quarimex_tra_xfliact.aspx.cs" Inherits="t__quarimex_tra_xfliact" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
