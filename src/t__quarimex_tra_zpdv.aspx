<%@ Page Language="C#" Src="t__quarimex_tra_zpdv.aspx.cs" Inherits="t__quarimex_tra_zpdv" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="refresh" content="0;url=quarimex_tra_xpdv.aspx" /><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
