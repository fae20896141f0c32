<%@ Page Language="C#" CodeFile="quarimex_tra_xcmppre.aspx.cs" Inherits="_quarimex_tra_xcmppre" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="refresh" content="0;url=quarimex_tra_xcmp.aspx" /><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
