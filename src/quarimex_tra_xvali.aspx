<%@ Page Language="C#" CodeFile="quarimex_tra_xvali.aspx.cs" Inherits="_quarimex_tra_xvali" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
