<%@ Page Title="Home" Language="C#" MasterPageFile="~/Site.Master" Inherits="CascadeDropDown.Web._Default" %>
<%@ Register Assembly="CascadeDropDown" Namespace="CascadeDropDown.Component" TagPrefix="my" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Address</h2>
    <my:MyDropDownList ID="ddlIl" runat="server" BindColumnName="IlID" DataTextField="Title" DataValueField="ID" />
    <my:MyDropDownList ID="ddlIlce" runat="server" BindColumnName="IlceID" DataTextField="Title" DataValueField="ID" />
    <my:MyDropDownList ID="ddlSemt" runat="server" BindColumnName="SemtID" DataTextField="Title" DataValueField="ID" />
</asp:Content>
