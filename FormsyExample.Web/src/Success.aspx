<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Thank you</title></head>
<body>
    <p>Thank you: your entry has been stored.</p>
</body>
</html>
