/*
 * Drives the example site's admin pages over HTTP after making entries through its contact form
 * with FormSiteTests.Submit. Each test then checks both the rendered HTML and the rows that the
 * Site helper's Query returns. Every test marks its own entries with a fresh GUID, so it can find
 * them among the rows that other tests have left. Page numbers come from the stored row count at
 * five entries per page. The tests cover the listing's headings and paging, in-place edits and
 * deletes posted to Admin.aspx, the CSV export's date range, and Update.aspx rewriting an existing
 * entry.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Formsy.Tests
{
    /// <summary>
    /// FormsyExample.Web's Admin.aspx, CSVDownload.aspx and Update.aspx, on entries made through
    /// its form.
    /// </summary>
    public class AdminSiteTests
    {
        private readonly Site m_Site = new Site("FormsyExample.Web", 8008);

        [Fact]
        public void AdminListsEntriesWithHeadingsCountAndPaging()
        {
            // Six submissions give at least six entries, so there are always at least two pages at
            // five per page. That means page 2 and its Prev link exist even when the database
            // starts empty.
            for (int i = 0; i < 6; i++)
                FormSiteTests.Submit(m_Site, Guid.NewGuid().ToString("N"));
            int count = m_Site.Query("SELECT Id FROM FormsyEntry WHERE FormId = (SELECT Id FROM FormsyForm WHERE Name = 'Contact')").Count;
            // Ceiling division at five per page: 6 entries give (6 + 4) / 5 = 2 pages, 10 give 2,
            // and 11 give 3.
            int pages = (count + 4) / 5;

            string first = m_Site.Get("Admin.aspx");
            string second = m_Site.Get("Admin.aspx?page=2");

            // Takes the text of each heading div in page order; the class after "heading" varies
            // by column, hence the [^"]* part.
            var headings = Regex.Matches(first, "<div class=\"heading [^\"]*\">([^<]*)</div>").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The three fixed columns come first, then the form's fields; Password must be absent
            // and the last column is the delete one.
            Assert.Equal(new[] { "Id", "Created", "Updated", "Name", "Email" }, headings.Take(5));
            Assert.Contains("Comments", headings);
            Assert.DoesNotContain("Password", headings);
            Assert.Equal("Delete?", headings.Last());
            Assert.Contains("Number of entries: <span class=\"entrycountvalue\">" + count + "</span>", first);
            Assert.Contains("Page 1 of <span class=\"pagecountvalue\">" + pages + "</span>", first);
            // Five value rows on the first page hold only because at least six entries exist.
            Assert.Equal(5, Regex.Matches(first, "<div class=\"value id\">").Count);
            Assert.Contains("href=\"/Admin.aspx?page=2\">Next</a>", first);
            Assert.Contains("Page 2 of", second);
            Assert.Contains("href=\"/Admin.aspx?page=1\">Prev</a>", second);
        }

        [Fact]
        public void AdminEditsAValueInPlaceAndDeletesAnEntry()
        {
            string marker = Guid.NewGuid().ToString("N");
            string entryId = FormSiteTests.Submit(m_Site, marker);
            string edited = "edited " + Guid.NewGuid().ToString("N");
            // The new entry is looked for on the last page, found by the same ceiling division
            // over the stored entry count; for example, 12 entries give (12 + 4) / 5 = page 3.
            string lastPageUrl = "Admin.aspx?page=" + (m_Site.Query("SELECT Id FROM FormsyEntry").Count + 4) / 5;

            // A change made in the database by another writer shows on the next request.
            m_Site.Query("UPDATE FormsyEntry SET Xml = replace(Xml, @p0, @p1) WHERE Id = @p2", marker, "stored " + marker, entryId);
            // Only the Xml column was changed, so seeing "stored <marker>" on the page shows that
            // the listing is drawn from each entry's Xml snapshot.
            Assert.Contains(">stored " + marker + "</div>", m_Site.Get(lastPageUrl));

            // An in-place update must change both the FormsyEntryData row and the entry's Xml
            // snapshot, and the new value must show on the listing.
            var update = m_Site.Post("Admin.aspx", Site.Fields("Action", "Update", "EntryId", entryId, "FieldName", "Comments", "Value", edited));

            Assert.Equal(HttpStatusCode.OK, update.StatusCode);
            Assert.Equal(new[] { edited }, m_Site.Query("SELECT Value FROM FormsyEntryData WHERE EntryId = @p0 AND Name = 'Comments'", entryId));
            Assert.Contains(edited, m_Site.Query("SELECT Xml FROM FormsyEntry WHERE Id = @p0", entryId).Single());
            Assert.Contains(">" + edited + "</div>", m_Site.Get(lastPageUrl));

            var delete = m_Site.Post("Admin.aspx", Site.Fields("Action", "Delete", "EntryId", entryId));

            Assert.Equal(HttpStatusCode.OK, delete.StatusCode);
            // A delete must remove both the entry row and every value row that belongs to it.
            Assert.Empty(m_Site.Query("SELECT Id FROM FormsyEntry WHERE Id = @p0", entryId));
            Assert.Empty(m_Site.Query("SELECT Id FROM FormsyEntryData WHERE EntryId = @p0", entryId));
        }

        /// <summary>
        /// Posts the from and to dates with the Get Csv button back to the given page. It checks
        /// that the reply is a text/csv attachment before returning the body.
        /// </summary>
        private string Csv(string page, string from, string to)
        {
            var response = m_Site.PostBack(page, Site.Fields("textboxfrom", from, "textboxto", to, "buttonsubmit", "Get Csv"));
            Assert.Equal("text/csv", response.Content.Headers.ContentType.MediaType);
            Assert.StartsWith("attachment", response.Content.Headers.ContentDisposition.ToString());
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void TheCsvExtractGivesTheEntriesBetweenTheDates()
        {
            string marker = Guid.NewGuid().ToString("N");
            FormSiteTests.Submit(m_Site, marker);
            // Dates are posted as yyyy-MM-dd, the form the browser's date input gives in the
            // CalendarExtender stub.
            string today = DateTime.Today.ToString("yyyy-MM-dd"), tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

            foreach (string page in new[] { "Admin.aspx", "CSVDownload.aspx" })
            {
                string csv = Csv(page, today, tomorrow);
                Assert.StartsWith("\"Id\",\"Created\",\"Updated\",\"Name\"", csv);
                Assert.DoesNotContain("Password", csv.Split('\n')[0]);
                // The range keeps the start day and leaves out the end day. Today to tomorrow
                // holds today's entry, blank dates give every entry, and tomorrow to the day after
                // leaves it out.
                Assert.Contains("\"" + marker + "\"", csv);
                Assert.Contains("\"" + marker + "\"", Csv(page, "", ""));
                Assert.DoesNotContain(marker, Csv(page, tomorrow, DateTime.Today.AddDays(2).ToString("yyyy-MM-dd")));
            }
        }

        [Fact]
        public void AnUpdatableFormChangesTheExistingEntry()
        {
            string entryId = FormSiteTests.Submit(m_Site, Guid.NewGuid().ToString("N"));
            // Concatenating with '' makes the stored timestamp come back as a string, so the
            // before and after values compare exactly.
            string created = m_Site.Query("SELECT Created || '' FROM FormsyEntry WHERE Id = @p0", entryId).Single();
            string updated = m_Site.Query("SELECT Updated || '' FROM FormsyEntry WHERE Id = @p0", entryId).Single();
            int entries = m_Site.Query("SELECT Id FROM FormsyEntry").Count;
            string changed = "changed " + Guid.NewGuid().ToString("N");

            // hiddenfieldformsyentryid names the entry to rewrite; only the name and comments
            // fields are posted.
            var response = m_Site.PostBack("Update.aspx", Site.Fields("hiddenfieldformsyentryid", entryId, "textboxname", "Ann", "textareacomments", changed, "buttonsubmit", "Submit"));

            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // The row count stays the same, because the update rewrites the entry rather than
            // adding one; Created is kept and Updated moves on.
            Assert.Equal(entries, m_Site.Query("SELECT Id FROM FormsyEntry").Count);
            Assert.Equal(new[] { "Ann", changed }, new[] { "Name", "Comments" }.Select(name =>
                m_Site.Query("SELECT Value FROM FormsyEntryData WHERE EntryId = @p0 AND Name = @p1", entryId, name).Single()));
            Assert.Equal(created, m_Site.Query("SELECT Created || '' FROM FormsyEntry WHERE Id = @p0", entryId).Single());
            Assert.NotEqual(updated, m_Site.Query("SELECT Updated || '' FROM FormsyEntry WHERE Id = @p0", entryId).Single());
            // Since the count did not change, (entries + 4) / 5 is still the last page, where the
            // rewritten entry shows.
            string lastPage = m_Site.Get("Admin.aspx?page=" + (entries + 4) / 5);
            Assert.Contains(">" + changed + "</div>", lastPage);
        }
    }
}
