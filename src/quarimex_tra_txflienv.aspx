<%@ Page Language="C#" CodeFile="quarimex_tra_txflienv.aspx.cs" Inherits="_quarimex_tra_txflienv" %>
<!DOCTYPE html>
<html>
<head><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
