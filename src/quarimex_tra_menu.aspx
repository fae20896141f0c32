<%@ Page Language="C#" CodeFile="quarimex_tra_menu.aspx.cs" Inherits="_quarimex_tra_menu" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Quarimex</title></head>
<body>
<form id="form1" runat="server">
  <asp:Menu ID="men_rec" runat="server" Orientation="Horizontal" OnMenuItemClick="men_rec_MenuItemClick" />
  <asp:Menu ID="men_journal0" runat="server" OnMenuItemClick="men_journal0_MenuItemClick" />
  <asp:Label ID="lbltem" runat="server" />
  <div><%# LX_body %></div>
  <iframe id="frame1" name="frame1" width="100%" height="500" src='<%# LX_frame.Length > 0 ? LX_frame : "t__quarimex_tra_acer.aspx" %>'></iframe>
</form>
</body>
</html>
