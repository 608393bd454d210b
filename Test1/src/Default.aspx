<%@ Page Language="C#" %>
<%@ Register Assembly="Formsy.Core" Namespace="Formsy.Core" TagPrefix="formsy" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Formsy example</title>
</head>
<body>
    <form id="form1" runat="server">
        <formsy:FormEngine ID="MyForm" runat="server" FormDefinitionPath="~/Forms/Test1Form.xml" />
    </form>
</body>
</html>
