/*
 * Calls the form service's data jobs directly on a fresh database. The static constructor points
 * DataDirectory at a new temporary folder and runs Schema.sql through FormsyDataContext before any
 * test reaches the service. Each test uses a form named with a new GUID, so the tests share one
 * database without reading each other's rows. An assembly-level orderer puts this collection ahead
 * of the site tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Formsy.Data.Interfaces;
using Formsy.Data.Linq;
using Formsy.Data.Services;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("Formsy.Tests.DataServiceTestsFirst", "Formsy.Tests")]

namespace Formsy.Tests
{
    /// <summary>
    /// Runs the data tests before the others: under Mono, a control's ClientID or a ScriptManager
    /// reads the web configuration, after which the test domain's own connection string is no
    /// longer found.
    /// </summary>
    public class DataServiceTestsFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // Collections whose display name contains DataServiceTests sort to 0 and all others to
            // 1. OrderBy is stable, so each group keeps the order it came in.
            return testCollections.OrderBy(c => c.DisplayName.Contains(nameof(DataServiceTests)) ? 0 : 1);
        }
    }

    /// <summary>
    /// The data jobs, through HttpDataService.Instance.FormsyService as the controls call it, on a
    /// database made from the shipped schema.
    /// </summary>
    public class DataServiceTests
    {
        static DataServiceTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), "formsy-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Set before the first context is created, so any |DataDirectory| path in the
            // connection string resolves to this new folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder + Path.DirectorySeparatorChar);
            using (var db = new FormsyDataContext())
                db.ExecuteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
        }

        private static IFormsyService Service { get { return HttpDataService.Instance.FormsyService; } }

        /// <summary>
        /// Turns alternating name and value arguments into a dictionary: Values("B", "2", "A", "1")
        /// gives B to 2 and A to 1. An odd count throws IndexOutOfRangeException, and a repeated
        /// name makes Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, string> Values(params string[] pairs)
        {
            var values = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                values.Add(pairs[i], pairs[i + 1]);
            return values;
        }

        private static string NewFormName()
        {
            return "form" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void InsertEntryCreatesTheFormOnFirstUseAndStoresValues()
        {
            string name = NewFormName();
            IFormsyEntry entry = Service.InsertEntry(name);
            // Looking the form up by the upper-cased name expects form names to match regardless
            // of case.
            IFormsyForm form = Service.GetForm(name.ToUpper());

            Assert.True(entry.Id > 0);
            Assert.Equal(form.Id, entry.FormId);
            // Entry ids are expected to run consecutively: the next insert's id is this one's plus
            // one.
            Assert.Equal(entry.Id, Service.InsertEntry(name).Id - 1);

            Service.InsertEntryData(form.Id, entry.Id, Values("B", "2", "A", "1"));
            Service.InsertEntryData(form.Id, Service.InsertEntry(name).Id, Values("C", "3", "A", "4"));

            // Fields collects names in first-seen order across inserts. The first entry gives B
            // and A, and the second adds only the new C, giving B,A,C.
            Assert.Equal("B,A,C", Service.GetForm(name).Fields);
            // The values are sorted so that the check does not depend on the order GetEntryDatas
            // returns them in.
            Assert.Equal(new[] { "A=1", "B=2" }, Service.GetEntryDatas(entry.Id).Select(d => d.Name + "=" + d.Value).OrderBy(s => s));
            IFormsyEntry stored = Service.GetEntry(entry.Id);
            // The entry's Xml snapshot is expected to hold its values as serialized elements, such
            // as <Value>2</Value>.
            Assert.Contains("<Value>2</Value>", stored.Xml);
            Assert.True(stored.Updated >= stored.Created);
        }

        [Fact]
        public void UpdateEntryDataChangesOnlyNamesTheEntryHas()
        {
            string name = NewFormName();
            IFormsyEntry entry = Service.InsertEntry(name);
            Service.InsertEntryData(entry.FormId, entry.Id, Values("A", "1"));

            // Z is not among the entry's values, so no value row is added for it. It is still
            // appended to the form's Fields, giving A,Z.
            Service.UpdateEntryData(entry.Id, Values("A", "9", "Z", "new"));

            Assert.Equal(new[] { "A=9" }, Service.GetEntryDatas(entry.Id).Select(d => d.Name + "=" + d.Value));
            Assert.Contains("<Value>9</Value>", Service.GetEntry(entry.Id).Xml);
            Assert.Equal("A,Z", Service.GetForm(name).Fields);
        }

        [Fact]
        public void DeleteEntryAndDataRemovesTheEntryAndItsValues()
        {
            IFormsyEntry entry = Service.InsertEntry(NewFormName());
            Service.InsertEntryData(entry.FormId, entry.Id, Values("A", "1"));

            Assert.True(Service.DeleteEntryAndData(entry.Id));

            Assert.Null(Service.GetEntry(entry.Id));
            Assert.Empty(Service.GetEntryDatas(entry.Id));
        }

        [Fact]
        public void GetEntriesKeepsTheStartDayAndLeavesOutTheEndDay()
        {
            string name = NewFormName();
            IFormsyEntry entry = Service.InsertEntry(name);
            DateTime today = DateTime.Today;

            // An entry made today falls in [today, tomorrow) but in neither [yesterday, today) nor
            // [tomorrow, the day after).
            Assert.Single(Service.GetEntries(name, today, today.AddDays(1)));
            Assert.Empty(Service.GetEntries(name, today.AddDays(-1), today));
            Assert.Empty(Service.GetEntries(name, today.AddDays(1), today.AddDays(2)));
        }

        [Fact]
        public void HeadingsAndCsvLeaveOutTheIgnoreListAndBlankMissingValues()
        {
            string name = NewFormName();
            IFormsyEntry first = Service.InsertEntry(name);
            Service.InsertEntryData(first.FormId, first.Id, Values("A", "1", "Secret", "x"));
            IFormsyEntry second = Service.InsertEntry(name);
            Service.InsertEntryData(second.FormId, second.Id, Values("B", "2"));
            var ignore = new List<string> { "Secret" };

            // Headings are Id, Created and Updated followed by the fields in Fields order, less
            // the ignore list; here A and B remain once Secret is left out.
            Assert.Equal(new[] { "Id", "Created", "Updated", "A", "B" }, Service.GetHeadings(name, ignore));

            var table = Service.GetCSV(name, DateTime.Today, DateTime.Today.AddDays(1), "", ignore);
            Assert.Equal(new[] { "Id", "Created", "Updated", "A", "B" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            // Rows come in insertion order and Id cells hold strings. A field an entry lacks gives
            // an empty string, so the first row's B and the second row's A are blank.
            Assert.Equal(new object[] { first.Id.ToString(), "1", "" }, new[] { table.Rows[0][0], table.Rows[0]["A"], table.Rows[0]["B"] });
            Assert.Equal(new object[] { second.Id.ToString(), "", "2" }, new[] { table.Rows[1][0], table.Rows[1]["A"], table.Rows[1]["B"] });
        }
    }
}
