<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/Site.Master" Inherits="CascadeDropDown.Web.Account.ChangePassword" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Change Password</h2>
    <%-- Mono shows the success view and goes on to ContinueDestinationPageUrl from its Continue button; .NET redirects to SuccessPageUrl at once. --%>
    <asp:ChangePassword ID="ChangeUserPassword" runat="server" SuccessPageUrl="ChangePasswordSuccess.aspx" ContinueDestinationPageUrl="ChangePasswordSuccess.aspx" />
</asp:Content>
