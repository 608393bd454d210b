<%@ Page Language="C#" CodeBehind="CSVDownload.aspx.cs" Inherits="Test1.CSVDownload" %>
<%@ Register Assembly="Formsy.Core" Namespace="Formsy.Core" TagPrefix="formsy" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Formsy example: CSV extract</title>
</head>
<body>
    <form id="form1" runat="server">
        <formsy:CSVDownload ID="MyCsvDownload" runat="server" FormName="Test1Form" IgnoreList="" UseDefaultStyle="true" RequiredValidatorsEnabled="true" />
    </form>
</body>
</html>
