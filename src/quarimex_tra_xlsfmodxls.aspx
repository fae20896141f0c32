<%@ Page Language="C#" Src="quarimex_tra_xlsfmodxls.aspx.cs" Inherits="quarimex_tra_modxls" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
