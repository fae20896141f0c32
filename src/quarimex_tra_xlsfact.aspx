<%@ Page Language="C#" Src="quarimex_tra_xlsfact.aspx.cs" Inherits="quarimex_tra_xlsact" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
