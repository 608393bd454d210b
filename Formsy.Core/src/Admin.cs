/*
 * Renders a paged admin grid of one form's stored entries and answers posted edit and delete
 * requests for it. A post carrying an Action field goes to HandleAjax, and no grid is built on
 * that request. Otherwise CreateChildControls adds a CSVDownload extract control and calls
 * CreateTable. CreateTable loads all entries, lets AddPagination fix the current page, builds one
 * column div per heading in m_Columns, then appends each entry's cells to those columns. The grid
 * is therefore laid out column by column. colNumber, rowNumber and m_AlternateRow carry the cell
 * position across CreateCell, CreateEditPanel and CreateDeletePanel.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI.HtmlControls;
using Formsy.Common;
using Obvevia.Library;
using Formsy.Data;
using Formsy.Data.Services;
using Formsy.Core.Resources;

namespace Formsy.Core
{
    public class Admin : WebControl
    {
        #region Declarations

        protected ControlBuilder m_ControlBuilder;
        /// <summary>
        /// Every entry of the form, unpaged; CreateTable fills it, and GetEntriesForPage and
        /// GetPageCount read it.
        /// </summary>
        protected List<Data.Interfaces.IFormsyEntry> m_Entries;

        /// <summary>
        /// One-based page being shown, set by AddPagination before GetEntriesForPage uses it.
        /// </summary>
        protected int m_CurrentPage;
        protected HiddenField m_HfCurrentPage;

        /// <summary>
        /// Column container per heading, keyed by heading text. AddHeadings fills it, and cells are
        /// appended to it later, so each heading must already be a key when CreateCell or
        /// CreateDeletePanel runs.
        /// </summary>
        protected Dictionary<string, HtmlGenericControl> m_Columns;

        public string FormName { get; set; }

        /// <summary>
        /// Comma-separated headings to leave out of both the grid and the nested CSV extract.
        /// </summary>
        public string IgnoreList { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Returns the same value whatever ID is set, so every instance on a page reports the same
        /// client id.
        /// </summary>
        public override string ClientID
        {
            get
            {
                return "FormsyAdmin";
            }
        }

        /// <summary>
        /// Rows per page; GetEntriesForPage and GetPageCount both split the full entry list by it.
        /// </summary>
        public int EntriesPerPage { get; set; }

        public bool UseDefaultStyle { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Created before the AJAX branch because OnPreRender uses it on both paths.
            m_ControlBuilder = new ControlBuilder();
            m_Columns = new Dictionary<string, HtmlGenericControl>();

            // Posts with an Action field are edit or delete requests, so the grid controls are
            // never created on such a request.
            if (this.Page.Request.Form["Action"] != null)
                HandleAjax();
            else
                this.EnsureChildControls();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // OnPreRender also runs on AJAX posts, so these resources are registered on every
            // request.
            m_ControlBuilder.AddResource(EmbededResource.AdminJQueryScript, ResourceType.Script);
            m_ControlBuilder.AddResource(EmbededResource.AdminScript, ResourceType.Script);

            if (UseDefaultStyle)
            {
                m_ControlBuilder.AddResource(EmbededResource.AdminDefaultStyle, ResourceType.Style);
            }
        }

        #endregion

        #region AJAX Functions

        protected void HandleAjax()
        {
            string action = this.Page.Request.Form["Action"];
            // int.Parse throws if EntryId is absent or not an integer, whichever action is posted.
            int entryId = int.Parse(this.Page.Request.Form["EntryId"]);

            // Any Action other than Delete or Update passes through and does nothing.
            if (action == "Delete")
            {
                HttpDataService.Instance.FormsyService.DeleteEntryAndData(entryId);
            }
            else if (action == "Update")
            {
                string fieldName = this.Page.Request.Form["FieldName"];
                string value = this.Page.Request.Form["Value"];

                // Each Update post carries one field, so the dictionary always holds a single name
                // and value.
                Dictionary<string, string> updatedEntries = new Dictionary<string, string>();
                updatedEntries.Add(fieldName, value);

                HttpDataService.Instance.FormsyService.UpdateEntryData(entryId, updatedEntries);
            }
        }

        #endregion

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            HtmlGenericControl mainDiv = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, this.ID, string.Empty);
            m_ControlBuilder.AddEnclosedLiteral(mainDiv, Config.ControlType.H3, "Form Name", FormName, string.Empty);

            // The extract always gets the default style and no required validators, whatever this
            // control's UseDefaultStyle is. It shares the form name and ignore list, so the CSV
            // leaves out the same columns as the grid.
            CSVDownload csv = new CSVDownload();
            csv.FormName = FormName;
            csv.UseDefaultStyle = true;
            csv.RequiredValidatorsEnabled = false;
            csv.IgnoreList = IgnoreList;
            mainDiv.Controls.Add(csv);

            AddHiddenField(mainDiv, "FormName", FormName);

            CreateTable(mainDiv);
        }

        protected void CreateTable(HtmlGenericControl mainDiv)
        {
            // The form is made to exist before its entries and headings are read.
            HttpDataService.Instance.FormsyService.EnsureFormExists(FormName);

            // The full SqlDateTime range selects every entry regardless of date; paging is then
            // done in memory.
            m_Entries = HttpDataService.Instance.FormsyService.GetEntries(FormName, SqlDateTime.MinValue.Value, SqlDateTime.MaxValue.Value);

            // Must come after m_Entries is loaded, because the page count depends on it, and
            // before GetEntriesForPage, which needs m_CurrentPage.
            AddPagination(mainDiv);

            // IgnoreList is split on commas only, so spaces next to a comma stay part of the name,
            // and a null list gives one empty name.
            var headings = HttpDataService.Instance.FormsyService.GetHeadings(FormName, (IgnoreList ?? string.Empty).Split(",".ToArray()).ToList());

            // AddHeadings appends Delete? to this same list, so the cell loop below also visits it
            // and adds a delete panel for each entry.
            AddHeadings(mainDiv, headings);

            var entries = GetEntriesForPage();
            foreach (var entry in entries)
            {
                // Each entry stores its field values as XML of a FormsyEntryData list; CreateCell
                // matches them to headings by name.
                var data = (List<Data.Linq.FormsyEntryData>)XmlSerializing.FromXml(entry.Xml, typeof(List<Data.Linq.FormsyEntryData>));

                foreach (var heading in headings)
                {
                    HtmlGenericControl divCell = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, "cell", string.Empty);

                    CreateCell(divCell, data, heading, entry);

                    if (m_AlternateRow)
                        m_ControlBuilder.AddClass(divCell, "alternate");

                    colNumber++;
                }

                m_AlternateRow = !m_AlternateRow;
                // colNumber restarts for each entry and rowNumber counts entries on this page, so
                // generated ids begin at 0_0 on every page.
                colNumber = 0;
                rowNumber++;
            }

            // mainDiv is attached only here, after all columns and cells are built.
            this.Controls.Add(mainDiv);
        }

        #region Helpers

        protected List<Data.Interfaces.IFormsyEntry> GetEntriesForPage()
        {
            // Example: 10 per page, 25 entries, page 3. From is 20; 20 plus 10 exceeds 25, so
            // count becomes 5 and entries 20 to 24 are returned. With no entries, page 1 gives
            // from 0 and count 0, an empty list.
            int from = EntriesPerPage * (m_CurrentPage - 1);
            int count = EntriesPerPage;

            if (from + EntriesPerPage > m_Entries.Count)
            {
                count = m_Entries.Count - from;
            }

            return m_Entries.GetRange(from, count);
        }

        protected void AddPagination(HtmlGenericControl mainDiv)
        {
            int currentPage = 1;

            if (!string.IsNullOrEmpty(this.Page.Request.QueryString["page"]))
            {
                // If parsing fails, TryParse leaves currentPage at 0, which the clamp below turns
                // into page 1.
                int.TryParse(this.Page.Request.QueryString["page"], out currentPage);
            }

            // A page that is not a number, or lies outside the pages there are, shows the nearest page.
            m_CurrentPage = Math.Max(1, Math.Min(currentPage, GetPageCount()));

            m_HfCurrentPage = m_ControlBuilder.CreateHiddenField("CurrentPage", m_CurrentPage.ToString());
            mainDiv.Controls.Add(m_HfCurrentPage);

            HtmlGenericControl divPageInfo = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, "PageInfo", string.Empty);

            HtmlGenericControl divEntryCount = (HtmlGenericControl)m_ControlBuilder.AddEnclosedLiteral(divPageInfo, Config.ControlType.Div, "EntryCount", "Number of entries: ", string.Empty);
            HtmlGenericControl spanEntryCount = m_ControlBuilder.CreateLiteral("EntryCountValue", m_Entries.Count.ToString());

            divEntryCount.Controls.Add(spanEntryCount);

            HtmlGenericControl divPageCount = (HtmlGenericControl)m_ControlBuilder.AddEnclosedLiteral(divPageInfo, Config.ControlType.Div, "Page Count", "Page " + m_CurrentPage + " of ", string.Empty);
            HtmlGenericControl spanPageCount = m_ControlBuilder.CreateLiteral("PageCountValue", GetPageCount().ToString());

            divPageCount.Controls.Add(spanPageCount);

            HtmlGenericControl divPaginate = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, "Pagination", string.Empty);

            // On the first page, Prev is plain faded text instead of a link.
            if (m_CurrentPage == 1)
            {
                m_ControlBuilder.AddEnclosedLiteral(divPaginate, Config.ControlType.Span, "Prev", "Prev", "faded");
            }
            else
            {
                // Links are built from the path alone, so other query string values are not
                // carried to the next page.
                string path = this.Page.Request.Url.AbsolutePath + "?page=" + (m_CurrentPage - 1);
                HtmlAnchor anchorPaginate = m_ControlBuilder.CreateLink("Prev", path, "Prev");
                divPaginate.Controls.Add(anchorPaginate);
            }

            // With a single page, both Prev and Next render as faded text.
            if (m_CurrentPage == GetPageCount())
            {
                m_ControlBuilder.AddEnclosedLiteral(divPaginate, Config.ControlType.Div, "Next", "Next", "faded");
            }
            else
            {
                string path = this.Page.Request.Url.AbsolutePath + "?page=" + (m_CurrentPage + 1);
                HtmlAnchor anchorPaginate = m_ControlBuilder.CreateLink("Next", path, "Next");
                divPaginate.Controls.Add(anchorPaginate);
            }

            divPageInfo.Controls.Add(divPaginate);

            mainDiv.Controls.Add(divPageInfo);
        }

        #endregion

        protected HtmlGenericControl CreateCell(HtmlGenericControl div, List<Formsy.Data.Linq.FormsyEntryData> datas, string heading, Formsy.Data.Interfaces.IFormsyEntry entry)
        {
            string text;

            // The first stored value whose name matches the heading is used.
            Data.Linq.FormsyEntryData data = datas.Where(x => x.Name == heading).FirstOrDefault();
            if (data == null)
            {
                // When no stored field of that name exists, Id, Created and Updated come from the
                // entry itself; any other missing field shows as empty.
                if (heading == "Id")
                    text = entry.Id.ToString().Trim();
                else if (heading == "Created")
                    text = entry.Created.ToString().Trim();
                else if (heading == "Updated")
                    text = entry.Updated.ToString().Trim();
                else
                    text = "";
            }
            else
                text = data.Value.Trim();

            HtmlGenericControl divValue = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, heading, "value");
            divValue.InnerText = text;

            div.Controls.Add(divValue);

            // The Delete? cell div is not added to a column; CreateDeletePanel adds its own panel
            // to that column instead.
            if (heading != "Delete?")
                m_Columns[heading].Controls.Add(div);

            if (heading == "Delete?")
            {
                CreateDeletePanel(heading, entry.Id);
            }
            else if (heading != "Id" && heading != "Created" && heading != "Updated")
            {
                m_ControlBuilder.AddClass(div, "editable");

                CreateEditPanel(div, heading, text, entry.Id);
            }

            // This hidden field ties the cell to its entry; for example, the third heading of the
            // second entry on the page gives Id2_1.
            AddHiddenField(div, "Id" + colNumber + "_" + rowNumber, entry.Id.ToString());

            return div;
        }

        /// <summary>
        /// The text area is filled with the cell's current text, and the area and the accept and
        /// cancel images get ids ending in the same col_row suffix as the cell's hidden field.
        /// </summary>
        protected void CreateEditPanel(HtmlGenericControl cell, string heading, string text, int entryId)
        {
            HtmlGenericControl editPanel = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, "EditPanel", string.Empty);

            TextBox textBox = m_ControlBuilder.CreateTextArea("EditBox" + colNumber + "_" + rowNumber);
            textBox.Text = text;
            editPanel.Controls.Add(textBox);

            HtmlImage imgAccept = m_ControlBuilder.CreateHtmlImage("accept" + colNumber + "_" + rowNumber, Page.ClientScript.GetWebResourceUrl(this.GetType(), EmbededResource.AdminAcceptImage), "Accept", "Accept");
            m_ControlBuilder.AddClass(imgAccept, "accept");
            editPanel.Controls.Add(imgAccept);

            HtmlImage imgCancel = m_ControlBuilder.CreateHtmlImage("cancel" + colNumber + "_" + rowNumber, Page.ClientScript.GetWebResourceUrl(this.GetType(), EmbededResource.AdminCancelImage), "Cancel", "Cancel");
            m_ControlBuilder.AddClass(imgCancel, "cancel");
            editPanel.Controls.Add(imgCancel);

            // The panel starts hidden.
            editPanel.Attributes.Add("style", "display:none");

            cell.Controls.Add(editPanel);
        }

        /// <summary>
        /// Because this panel replaces the cell div in the column, it repeats the alternate class
        /// and the entry id hidden field itself.
        /// </summary>
        protected void CreateDeletePanel(string heading, int entryId)
        {
            HtmlGenericControl editPanel = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, "EditPanel", "Cell");

            if (m_AlternateRow)
                m_ControlBuilder.AddClass(editPanel, "alternate");

            AddHiddenField(editPanel, "Id" + colNumber + "_" + rowNumber, entryId.ToString());

            HtmlImage imgDelete = m_ControlBuilder.CreateHtmlImage("delete" + colNumber + "_" + rowNumber, Page.ClientScript.GetWebResourceUrl(this.GetType(), EmbededResource.AdminDeleteImage), "Delete", "Delete");
            m_ControlBuilder.AddClass(imgDelete, "delete");
            editPanel.Controls.Add(imgDelete);

            m_Columns[heading].Controls.Add(editPanel);
        }

        protected HtmlGenericControl AddHeadings(HtmlGenericControl mainDiv, List<string> headings)
        {
            // This changes the caller's list. Headings must be distinct and must not already
            // include Delete?, since Dictionary.Add throws on a repeated key.
            headings.Add("Delete?");

            foreach (string heading in headings)
            {
                HtmlGenericControl divColumn = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, heading, "column");
                HtmlGenericControl divTitle = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, heading, "heading");
                divTitle.Controls.Add(new LiteralControl(heading));

                divColumn.Controls.Add(divTitle);

                mainDiv.Controls.Add(divColumn);
                m_Columns.Add(heading, divColumn);
            }

            return mainDiv;
        }

        protected void AddHiddenField(HtmlGenericControl div, string name, string value)
        {
            HtmlInputHidden inputHiddenEntryId = m_ControlBuilder.CreateHtmlHiddenField(name, value);
            div.Controls.Add(inputHiddenEntryId);
        }

        protected void AddAddButton(HtmlGenericControl container)
        {
            HtmlGenericControl divAddEntry = m_ControlBuilder.CreateHtmlControl(Config.ControlType.Div, "AddEntryButton", string.Empty);

            HtmlImage imgAddEntry = m_ControlBuilder.CreateHtmlImage("AddEntryButton", Page.ClientScript.GetWebResourceUrl(this.GetType(), EmbededResource.AdminAddImage), "Add", "Add");
            m_ControlBuilder.AddClass(imgAddEntry, "AddEntry");

            divAddEntry.Controls.Add(imgAddEntry);

            container.Controls.Add(divAddEntry);
        }

        /// <summary>
        /// Fewer entries than one page, including none, count as one page; otherwise the count
        /// rounds up, so 25 entries at 10 per page gives 3.
        /// </summary>
        protected int GetPageCount()
        {
            if (m_Entries.Count < EntriesPerPage)
                return 1;

            return (int)Math.Ceiling((double)m_Entries.Count / EntriesPerPage);
        }

        /// <summary>
        /// Position of the cell being built, used only to make control ids unique.
        /// </summary>
        private int colNumber = 0;
        private int rowNumber = 0;
        /// <summary>
        /// Flipped after each entry, so every other row gets the alternate class.
        /// </summary>
        protected bool m_AlternateRow = false;
    }
}
