// Stand-in for Obvevia.Library, which can't be had here: a table sent as a CSV attachment.
using System.Data;
using System.Linq;
using System.Web;

namespace Obvevia.Library
{
    public static class FileResponse
    {
        public static void OutputCSV(DataView view, string name)
        {
            var response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "text/csv";
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + name.Replace('"', '\'') + ".csv\"");
            var columns = view.Table.Columns.Cast<DataColumn>().ToList();
            response.Write(string.Join(",", columns.Select(c => Quote(c.ColumnName))) + "\r\n");
            foreach (DataRowView row in view)
                response.Write(string.Join(",", columns.Select(c => Quote(row[c.ColumnName].ToString()))) + "\r\n");
            response.End();
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
