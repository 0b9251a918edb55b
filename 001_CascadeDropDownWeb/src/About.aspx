<%@ Page Title="About" Language="C#" MasterPageFile="~/Site.Master" Inherits="CascadeDropDown.Web.About" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>About</h2>
    <p>Linked province, district and neighbourhood lists.</p>
</asp:Content>
