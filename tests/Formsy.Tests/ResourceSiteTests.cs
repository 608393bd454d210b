/*
 * Puts an entry into the example site, reads its form and Admin pages, fetches every
 * WebResource.axd address their HTML links, and checks each answer's status and, by content type,
 * its body.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Formsy.Tests
{
    /// <summary>
    /// Formsy.Core's embedded scripts, styles and images, as the form and Admin pages of
    /// FormsyExample.Web link them.
    /// </summary>
    public class ResourceSiteTests
    {
        [Fact]
        public void EveryWebResourceThePagesLinkAnswersWithItsContent()
        {
            var site = new Site("FormsyExample.Web", 8008);
            FormSiteTests.Submit(site, System.Guid.NewGuid().ToString("N"));
            string html = site.Get("Default.aspx") + site.Get("Admin.aspx");
            var client = new HttpClient();

            // The pattern stops at the closing quote; HtmlDecode turns &amp; back into &, Distinct
            // fetches a link both pages share once, and Substring(1) drops the leading slash since
            // site.Url ends with one.
            var resources = Regex.Matches(html, "/WebResource\\.axd\\?d=[^'\"]+").Cast<Match>()
                .Select(m => WebUtility.HtmlDecode(m.Value)).Distinct()
                .Select(url => client.GetAsync(site.Url + url.Substring(1)).Result).ToList();

            Assert.All(resources, r => Assert.Equal(HttpStatusCode.OK, r.StatusCode));
            var bodies = resources.ToLookup(r => r.Content.Headers.ContentType.MediaType, r => r.Content.ReadAsStringAsync().Result);
            Assert.Equal(3, bodies["text/css"].Distinct().Count());
            Assert.Equal(4, bodies["image/gif"].Count(b => b.StartsWith("GIF89a")));
            // Scripts are joined so each expected function may sit in any of the script resources.
            string scripts = string.Join("\n", bodies["text/javascript"]);
            foreach (string part in new[] { "function FormsyClearFileUpload(", "function FormsyValidateChecked(", "function InsertLogoLink(", "jQuery", "Action: 'Update'", "Action: 'Delete'" })
                Assert.Contains(part, scripts);
        }
    }
}
