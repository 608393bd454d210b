<%@ Page Language="C#" CodeBehind="Admin.aspx.cs" Inherits="FormsyExample.Web.Admin" %>
<%@ Register Assembly="Formsy.Core" Namespace="Formsy.Core" TagPrefix="formsy" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Formsy example: entries</title>
</head>
<body>
    <form id="form1" runat="server">
        <formsy:Admin ID="MyAdmin" runat="server" FormName="Contact" IgnoreList="Pin,Password,Photo_thumb" EntriesPerPage="5" UseDefaultStyle="true" />
    </form>
</body>
</html>
