<%@ Page Language="C#" %>
<%@ Register Assembly="Formsy.Core" Namespace="Formsy.Core" TagPrefix="formsy" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Formsy example: change an entry</title>
</head>
<body>
    <form id="form1" runat="server">
        <formsy:FormEngine ID="MyForm" runat="server" FormDefinitionPath="~/Forms/Update.xml" />
    </form>
</body>
</html>
