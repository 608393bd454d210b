<%@ Page Language="C#" CodeBehind="Admin.aspx.cs" Inherits="Test1.Admin" %>
<%@ Register Assembly="Formsy.Core" Namespace="Formsy.Core" TagPrefix="formsy" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Formsy example: entries</title>
</head>
<body>
    <form id="form1" runat="server">
        <formsy:Admin ID="MyAdmin" runat="server" FormName="Test1Form" IgnoreList="" EntriesPerPage="5" UseDefaultStyle="true" />
    </form>
</body>
</html>
