/*
 * Renders a date-range form whose button sends a CSV of one form's entries between those dates as
 * the response. OnLoad gives the control a default ID, builds its children and data-binds.
 * CreateChildControls adds two date pickers that register their fields in m_FormFields.
 * Button_Click reads the From and To values back from that list, supplies SqlDateTime limits as
 * fallbacks when converting them, fetches a DataTable from the Formsy service and writes it out as
 * a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Formsy.Common;
using Formsy.Config;
using Obvevia.Library;
using System.Data;
using System.Data.SqlTypes;
using Formsy.Core.Resources;
using Formsy.Data.Services;
using Formsy.Data.Linq;
using Formsy.Data.Interfaces;
using Obvevia.Library.Entensions;

namespace Formsy.Core
{
    public class CSVDownload : WebControl
    {
        #region Declarations

        protected ControlBuilder m_ControlBuilder;
        protected List<FormField> m_FormFields;

        public string IgnoreList { get; set; }

        public string FormName { get; set; }

        public bool UseDefaultStyle { get; set; }

        public bool RequiredValidatorsEnabled { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Returns the same value whatever ID is set; the fieldset is created with it.
        /// </summary>
        public override string ClientID
        {
            get
            {
                return "FormsyCsv";
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            m_ControlBuilder = new ControlBuilder();
            m_FormFields = new List<FormField>();

            // Set only when none was given; for example, FormName Contact gives FormsyContactCsv.
            if (ID == null)
                ID = "Formsy" + FormName + "Csv";

            // Children are built during load, so m_FormFields already holds the date fields when
            // the click handler runs on postback.
            EnsureChildControls();
            DataBind();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            m_ControlBuilder.AddFormsyLogo();

            if (UseDefaultStyle)
            {
                m_ControlBuilder.AddResource(EmbededResource.AdminCSVDefaultStyle, ResourceType.Style);
            }
        }

        #endregion

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            HtmlGenericControl csvDiv = m_ControlBuilder.CreateHtmlControl(ControlType.Div, this.ID, string.Empty);

            ValidationSummary validationSummary = m_ControlBuilder.CreateValidationSummary(FormName, true.ToString());
            csvDiv.Controls.Add(validationSummary);

            HtmlGenericControl fieldset = m_ControlBuilder.CreateHtmlControl(ControlType.FieldSet, ClientID, string.Empty);
            m_ControlBuilder.AddEnclosedLiteral(fieldset, ControlType.H3, "CSV Extract", "CSV Extract", string.Empty);

            HtmlGenericControl divFromDate = m_ControlBuilder.CreateHtmlControl(ControlType.Div, "From Date", ClientStrings.Default.FieldClass);
            HtmlGenericControl divToDate = m_ControlBuilder.CreateHtmlControl(ControlType.Div, "To Date", ClientStrings.Default.FieldClass);

            m_ControlBuilder.AddTypeAsClass(divFromDate, ControlType.DatePicker);
            m_ControlBuilder.AddTypeAsClass(divToDate, ControlType.DatePicker);

            // Both pickers and the button get the same Formsy{FormName}Csv string.
            // RequiredValidatorsEnabled decides whether the dates must be filled in.
            m_ControlBuilder.CreateDatePicker("From", divFromDate, this, m_FormFields, "Formsy" + FormName + "Csv", fieldset, ControlType.RequiredFieldValidator, "*", "Please select a \"from\" date", "Dynamic", RequiredValidatorsEnabled);
            m_ControlBuilder.CreateDatePicker("To", divToDate, this, m_FormFields, "Formsy" + FormName + "Csv", fieldset, ControlType.RequiredFieldValidator, "*", "Please select a \"to\" date", "Dynamic", RequiredValidatorsEnabled);

            fieldset.Controls.Add(divFromDate);
            fieldset.Controls.Add(divToDate);

            Button btnSubmit = m_ControlBuilder.CreateButton("Submit", "Formsy" + FormName + "Csv", "Get Csv");
            btnSubmit.Click += new EventHandler(Button_Click);

            fieldset.Controls.Add(btnSubmit);

            csvDiv.Controls.Add(fieldset);

            this.Controls.Add(csvDiv);
        }

        protected void Button_Click(object sender, EventArgs e)
        {
            var formsyForm = HttpDataService.Instance.FormsyService.GetForm(FormName);
            if (formsyForm == null)
            {
                // An unknown form name fails the request with an exception.
                throw new Exception("Form " + FormName + " does not exist.");
            }

            string formPath = Settings.Instance.FormsyAppSettings.FormsyFilePath + FormName;

            // Line breaks are removed before splitting on commas, so a list written over several
            // lines still parses.
            List<string> ignore = (IgnoreList ?? string.Empty).RemoveLineBreaks().Split(",".ToCharArray()).ToList();

            // Relies on the pickers having added exactly one field named From and one named To;
            // SingleOrDefault throws if a name appears twice.
            string fromString = m_FormFields.Where(x => x.FieldName == "From").SingleOrDefault().Value;
            string toString = m_FormFields.Where(x => x.FieldName == "To").SingleOrDefault().Value;

            // The fallbacks are the SqlDateTime limits, the same span Admin uses to fetch all
            // entries.
            var fromDate = fromString.ToDate(SqlDateTime.MinValue.Value);
            var toDate = toString.ToDate(SqlDateTime.MaxValue.Value);

            DataTable dt = HttpDataService.Instance.FormsyService.GetCSV(FormName, fromDate, toDate, formPath, ignore);

            // The file name is the form name followed by the current time as text.
            FileResponse.OutputCSV(dt.DefaultView, FormName + DateTime.Now);
        }
    }
}
