/*
 * Shows, submits and inspects the example site's contact form over HTTP. The results are checked
 * in three places: the database through the Site helper's Query, the uploads under the site's
 * Uploads folder, and the captured mails. GoodInput builds a post that is expected to succeed, and
 * the refusal tests change one part of it. Submit is shared with AdminSiteTests, which uses it to
 * make entries and learn their ids.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace Formsy.Tests
{
    /// <summary>
    /// FormsyExample.Web's form (Forms/Contact.xml): shown, refused, stored, saved and mailed.
    /// </summary>
    public class FormSiteTests
    {
        private readonly Site m_Site = new Site("FormsyExample.Web", 8008);

        /// <summary>
        /// The confirm fields repeat their originals, and the birthday is yyyy-MM-dd as the
        /// CalendarExtender stub's date input posts it. checkboxlistcountry$1 is the list's item at
        /// index 1, posting FR.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> GoodInput(string name, string comments)
        {
            return Site.Fields("textboxname", name, "textboxemail", "ann@example.com",
                "textboxworkemail", "w@example.com", "textboxworkemailconfirm", "w@example.com",
                "textboxpassword", "pw", "textboxpasswordconfirm", "pw", "textboxbirthday", "2000-01-02",
                "textareacomments", comments, "dropdownlistcolour", "blue", "radiobuttonlistsize", "value2",
                "checkboxlistcountry$1", "FR", "checkboxterms", "on", "buttonsubmit", "Submit");
        }

        /// <summary>
        /// Submits the form with the marker as its comments and returns the new entry's id.
        /// </summary>
        public static string Submit(Site site, string marker)
        {
            var files = new System.Collections.Generic.Dictionary<string, byte[]> { { "fileuploadphoto", Site.Png() } };
            // Success is a 302 redirect. The new entry's id is then found through the marker,
            // which is stored as the Comments value.
            Assert.Equal(HttpStatusCode.Found, site.PostBack("Default.aspx", GoodInput("Obvevia", marker), files).StatusCode);
            return site.Query("SELECT EntryId FROM FormsyEntryData WHERE Value = @p0", marker).Single();
        }

        [Fact]
        public void TheFormShowsEveryFieldRegionalizedAndPrefilled()
        {
            string html = m_Site.Get("Default.aspx");

            foreach (string id in new[] { "textboxname", "textboxemail", "textboxworkemailconfirm", "textboxpin",
                "textboxpasswordconfirm", "textboxbirthday", "hiddenfieldsource", "textareacomments", "dropdownlistcolour",
                "radiobuttonlistsize", "checkboxlistcountry", "radiobuttonreply", "checkboxterms", "fileuploadphoto",
                "customfieldreference", "validationsummarycontact", "regularexpressionvalidatorpasswordconfirm" })
                Assert.Contains("id=\"" + id + "\"", html);
            Assert.Contains("Only Obvevia may send this form.", html);
            Assert.Contains("This a the Custom Field message", html);
            Assert.Contains(">text2</label>", html);
            Assert.Contains(">France</label>", html);
            Assert.Contains("<option value=\"blue\">Blue</option>", html);
            Assert.Contains(">E-mail address</label>", html);
            Assert.Contains("Please enter your e-mail address", html);
            Assert.Contains("Please choose a photograph", html);
            // The e-mail pattern reaches the page with its backslash escaped, so it reads
            // [^@\\s]+@ there.
            Assert.Contains("[^@\\\\s]+@", html);
            Assert.Contains("value=\"Your name\" name=\"textboxname\"", html);
            Assert.Contains("value=\"Your name\" name=\"customfieldreference\"", html);
        }

        [Fact]
        public void ASubmitRefusedByTheValidationProviderStoresNothing()
        {
            string marker = Guid.NewGuid().ToString("N");

            var response = m_Site.PostBack("Default.aspx", GoodInput("Someone", marker), Site.Fields().ToDictionary(f => "fileuploadphoto", f => Site.Png()));

            // A refused post re-renders the page with 200 instead of redirecting with 302, and no
            // value row holds its marker.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Empty(m_Site.Query("SELECT Id FROM FormsyEntryData WHERE Value = @p0", marker));
        }

        [Fact]
        public void AnEmptyRequiredFieldShowsItsMessage()
        {
            var response = m_Site.PostBack("Default.aspx", GoodInput("", "x"));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The message is expected as a list item, the way the form's validation summary lists
            // it.
            Assert.Contains("<li>Please enter your name</li>", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void AGoodSubmitIsStoredSavedMailedAndRedirected()
        {
            string marker = Guid.NewGuid().ToString("N");

            var response = m_Site.PostBack("Default.aspx", GoodInput("Obvevia", marker), new System.Collections.Generic.Dictionary<string, byte[]> { { "fileuploadphoto", Site.Png() } });

            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal("/Success.aspx", response.Headers.Location.OriginalString);
            string entryId = m_Site.Query("SELECT EntryId FROM FormsyEntryData WHERE Value = @p0", marker).Single();
            // Uploaded file names are built from the entry id, so entry 42 stores 42_Photo.png and
            // 42_Photo_thumb.png. The country and size store the chosen item's value.
            Assert.Equal(new[] { "Obvevia", "FR", "value2", entryId + "_Photo.png", entryId + "_Photo_thumb.png" },
                new[] { "Name", "Country", "Size", "Photo", "Photo_thumb" }.Select(name =>
                    m_Site.Query("SELECT Value FROM FormsyEntryData WHERE EntryId = @p0 AND Name = @p1", entryId, name).Single()));
            Assert.Contains("Contact", m_Site.Query("SELECT Name FROM FormsyForm"));
            string folder = Path.Combine(m_Site.Folder, "Uploads", "Contact");
            // The photo is saved byte for byte, while the thumbnail is resized to 100 by 100.
            Assert.Equal(Site.Png(), File.ReadAllBytes(Path.Combine(folder, entryId + "_Photo.png")));
            using (var thumbnail = Image.FromFile(Path.Combine(folder, entryId + "_Photo_thumb.png")))
                Assert.Equal(new Size(100, 100), thumbnail.Size);
            // Mails are matched by the unique comments line, so mails from other tests are not
            // counted. Exactly two are expected: one to the office address carrying the name, and
            // one to sales.
            var mails = m_Site.Mails().Where(m => m.Contains("Comments: " + marker)).ToList();
            Assert.Equal(2, mails.Count);
            Assert.Contains(mails, m => m.Contains("To: office@example.com") && m.Contains("Name: Obvevia"));
            Assert.Contains(mails, m => m.Contains("To: sales@example.com"));
        }
    }
}
