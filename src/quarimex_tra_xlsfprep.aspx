<%@ Page Language="C#" Src="quarimex_tra_xlsfprep.aspx.cs" Inherits="quarimex_tra_xprep" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
