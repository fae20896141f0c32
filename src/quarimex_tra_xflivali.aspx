<%@ Page Language="C#" CodeFile="quarimex_tra_xflivali.aspx.cs" Inherits="_quarimex_tra_xflivali" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
