<%@ Page Language="C#" CodeBehind="Admin.aspx.cs" Inherits="Formsy.Example.Admin" %>
<%@ Register Assembly="Formsy.Core" Namespace="Formsy.Core" TagPrefix="formsy" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Formsy example: entries</title>
</head>
<body>
    <form id="form1" runat="server">
        <formsy:Admin ID="MyAdmin" runat="server" FormName="ExampleForm" IgnoreList="" EntriesPerPage="5" UseDefaultStyle="true" />
    </form>
</body>
</html>
