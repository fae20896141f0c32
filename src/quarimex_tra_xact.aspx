<%@ Page Language="C#" CodeFile="quarimex_tra_xact.aspx.cs" Inherits="t__quarimex_tra_xact" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
