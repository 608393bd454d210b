/*
 * Makes one round trip on each of two example sites, given by name and port. It loads the form,
 * posts it back with a GUID marker as the name, and then checks the rendered custom field and
 * drop-down, the stored values, the marker on the last admin page, and the CSV line. The custom
 * field's id differs per site, so it is the third theory argument.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace Formsy.Tests
{
    /// <summary>
    /// Test1 and Formsy.Example: their own custom field and data source, a submit, Admin and
    /// CSVDownload.
    /// </summary>
    public class ExampleSiteTests
    {
        [Theory]
        [InlineData("Test1", 8001, "literalcustom")]
        [InlineData("Formsy.Example", 8006, "customfieldcustom")]
        public void TheSiteShowsStoresListsAndExportsAnEntry(string name, int port, string customFieldId)
        {
            var site = new Site(name, port);
            string marker = Guid.NewGuid().ToString("N");

            string form = site.Get("Default.aspx");
            var response = site.PostBack("Default.aspx", Site.Fields("textboxname", marker, "dropdownlistchoice", "value3", "buttonsubmit", "Submit"));

            Assert.Contains("<input type=\"text\" value=\"one two three\" name=\"" + customFieldId + "\"", form);
            Assert.Contains("<option value=\"value1\">text1</option>\n\t<option value=\"value2\">text2</option>\n\t<option value=\"value3\">text3</option>", form.Replace("\r", ""));
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // The marker is unique, so exactly one value row holds it, and that row's EntryId
            // leads to the entry's other values.
            string entryId = site.Query("SELECT EntryId FROM FormsyEntryData WHERE Value = @p0", marker).Single();
            Assert.Equal(new[] { "value3", "one two three" }, new[] { "Choice", "Custom" }.Select(field =>
                site.Query("SELECT Value FROM FormsyEntryData WHERE EntryId = @p0 AND Name = @p1", entryId, field).Single()));
            int entries = site.Query("SELECT Id FROM FormsyEntry").Count;
            // (entries + 4) / 5 is the last admin page at five per page, where the newest entry is
            // looked for.
            Assert.Contains(">" + marker + "</div>", site.Get("Admin.aspx?page=" + (entries + 4) / 5));
            var csv = site.PostBack("CSVDownload.aspx", Site.Fields("textboxfrom", DateTime.Today.ToString("yyyy-MM-dd"),
                "textboxto", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), "buttonsubmit", "Get Csv"));
            Assert.Contains("\"" + marker + "\",\"value3\",\"one two three\"", csv.Content.ReadAsStringAsync().Result);
        }
    }
}
