using System.Web.UI;

// The files named in EmbededResource.resx, served by their web resource names.
[assembly: WebResource("Formsy.Core.Resources.Scripts.formsy.js", "text/javascript")]
[assembly: WebResource("Formsy.Core.Resources.Scripts.formsy.admin.js", "text/javascript")]
[assembly: WebResource("Formsy.Core.Resources.Scripts.formsy.csv.js", "text/javascript")]
[assembly: WebResource("Formsy.Core.Resources.Scripts.jquery.js", "text/javascript")]
[assembly: WebResource("Formsy.Core.Resources.Styles.formsy.css", "text/css")]
[assembly: WebResource("Formsy.Core.Resources.Styles.formsy.admin.css", "text/css")]
[assembly: WebResource("Formsy.Core.Resources.Styles.formsy.csv.css", "text/css")]
[assembly: WebResource("Formsy.Core.Resources.Images.accept.gif", "image/gif")]
[assembly: WebResource("Formsy.Core.Resources.Images.add.gif", "image/gif")]
[assembly: WebResource("Formsy.Core.Resources.Images.cancel.gif", "image/gif")]
[assembly: WebResource("Formsy.Core.Resources.Images.delete.gif", "image/gif")]
[assembly: WebResource("Formsy.Core.Resources.Images.logo.gif", "image/gif")]
