/*
 * Builds an ASP.NET control tree from an XML form definition and handles the submitted entry.
 * OnInit creates the shared m_FormFields list, and CreateChildControls, run from OnLoad, fills it:
 * it loads the definition, reads form attributes and provider names, and then walks FieldSet and
 * Field elements to register each control. OnPreRender passes that same list to the
 * regionalization and pre-population providers, so both need the controls to be built first. On
 * submit, ButtonClicked turns the list into name/value pairs and file payloads and validates them.
 * Inside one transaction it then stores the entry, saves files, records the data and optionally
 * sends email, and after that it redirects.
 */
using System;
namespace Formsy.Core
{
    using System.Transactions;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using AjaxControlToolkit;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Xml.Linq;
    using Formsy.Common;
    using Formsy.Config;
    using Formsy.Data.Interfaces;
    using Formsy.Data.Services;
    using Formsy.Core.Resources;
    using Formsy.Providers;
    using Formsy.Providers.CustomField;
    using Formsy.Providers.DataStore;
    using Formsy.Providers.Email;
    using Formsy.Providers.FileSystem;
    using Formsy.Providers.Regionalization;
    using Formsy.Providers.Validation;
    using Formsy.Providers.PrePopulate;



    ///<summary>
    /// This Class participates in building a Formsy form and
    /// processing form entries.</summary>
    public class FormEngine : WebControl
    {
        /// <summary>
        /// Count used to give different names to FieldSets
        /// with unspecified names.
        /// </summary>
        protected int fieldSetCount = 0;

        /// <summary>
        /// Builds the server controls described by the XML definition.
        /// </summary>
        protected ControlBuilder m_ControlFactory;
        /// <summary>
        /// Name of the Form element. It is used as the ID of the wrapping div and is passed to the
        /// control builder, the data store, the file system folder path and the email provider.
        /// </summary>
        protected string m_FormName;
        /// <summary>
        /// Redirect target after a successful submit, read from the SuccessPage attribute.
        /// </summary>
        protected string m_SuccessPage;
        /// <summary>
        /// When true, the entry id used for files and data comes from the FormsyEntryId hidden
        /// field rather than from the entry the data store returns.
        /// </summary>
        protected bool m_Updatable;
        /// <summary>
        /// Every control registered during building. Regionalization, pre-population, validation,
        /// GetDictionary, GetBinaryFields and GetUpdateEntryId all read it, so it must be filled
        /// before any of them run.
        /// </summary>
        protected List<FormField> m_FormFields;
        /// <summary>
        /// Set only when EmailEnabled is true and an Email provider element exists; otherwise the
        /// initial value stays.
        /// </summary>
        protected string m_RecipientAddresses = string.Empty;
        protected string m_SenderAddress = string.Empty;
        /// <summary>
        /// Each provider name is the Name of the first Provider element with the matching Type, or
        /// StandardProvider when there is none. The name is the key into that provider manager.
        /// </summary>
        protected string m_DataStoreProvider;
        protected string m_FileSystemProvider;
        protected string m_ValidationProvider;
        protected string m_EmailProvider;
        protected string m_PrePopulateProvider;
        /// <summary>
        /// The whole matching Provider element, handed to the provider as its parameters, or null
        /// when the form declares none of that type.
        /// </summary>
        protected XElement m_PrePopulateParams;
        protected XElement m_DataStoreParams;
        protected XElement m_FileSystemParams;
        protected XElement m_EmailParams;
        protected XElement m_ValidationParams;
        protected bool m_EmailEnabled;


        #region Public Fields

        /// <summary>
        /// Path passed to the data service to load the form XML. It must be set before
        /// CreateChildControls runs.
        /// </summary>
        private string m_FormDefinitionPath;
        public string FormDefinitionPath { get { return m_FormDefinitionPath; } set { m_FormDefinitionPath = value; } }
        /// <summary>
        /// Optional. Null or empty skips regionalization entirely.
        /// </summary>
        private string m_DictionaryPath;
        public string DictionaryPath { get { return m_DictionaryPath; } set { m_DictionaryPath = value; } }
        private string m_Error;
        public string Error { get { return m_Error; } set { m_Error = value; } }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ensure ID is never rendered
        /// </summary>
        public override string ClientID
        {
            // Every instance reports this same fixed string instead of a generated id.
            get
            {
                return "Formsy";
            }
        }

        /// <summary>
        /// Create an list of FormField
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Must exist before CreateChildControls adds to it, which happens in OnLoad.
            m_FormFields = new List<FormField>();
        }

        /// <summary>
        /// OnLoad is raised when the control is loaded.
        /// Ensures the child controls are created.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Builds the controls during load so that the postback click that follows can reach
            // the Submit button and its handler.
            EnsureChildControls();
        }


        /// <summary>
        /// OnPreRender is raised after the control is loaded, and is scheduled
        /// to be rendered.  Begin your code behind events here
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Runs after click handling. Both calls work on m_FormFields, which
            // CreateChildControls has already filled.
            Regionalize();
            PrePopulate();
        }

        /// <summary>
        /// PrePopulate Controls within the FormField class using a
        /// SelectQuery method within the provider.
        /// </summary>
        protected void PrePopulate()
        {
            // When the form names no PrePopulate provider, StandardProvider is used and its
            // parameters are null.
            PrePopulateProviderManager.Providers[m_PrePopulateProvider].PrePopulate(m_FormFields, m_PrePopulateParams);
        }

        /// <summary>
        /// Regionalizes Fields, Validation Messages, and RegEx Filters
        /// </summary>
        protected void Regionalize()
        {
            // With no dictionary, labels and messages stay as the builder created them.
            if (String.IsNullOrEmpty(DictionaryPath))
                return;
            XDocument xDoc = HttpDataService.Instance.FormsyService.LoadXDocument(DictionaryPath);
            // The first Dictionary element must exist and carry a Provider attribute; otherwise
            // the next line throws a NullReferenceException.
            XElement xDictionary = xDoc.Descendants("Dictionary").FirstOrDefault();
            string providerName = xDictionary.Attribute("Provider").Value;

            // Three passes over the same field list with the same dictionary element: labels,
            // validation messages, then regular expressions.
            RegionalizationProviderManager.Providers[providerName].RegionalizeLabels(m_FormFields, xDictionary);
            RegionalizationProviderManager.Providers[providerName].RegionalizeValidationMessages(m_FormFields, xDictionary);
            RegionalizationProviderManager.Providers[providerName].RegionalizeRegex(m_FormFields, xDictionary);
        }

        /// <summary>
        /// Process Server Controls
        /// </summary>
        protected override void CreateChildControls()
        {
            m_ControlFactory = new ControlBuilder();
            // Loads the definition and takes the first Form element; every later step reads from
            // it.
            XDocument xDoc = HttpDataService.Instance.FormsyService.LoadXDocument(FormDefinitionPath);
            XElement xmlForm = xDoc.Descendants("Form").FirstOrDefault();

            // Must run first, because the steps below use m_FormName, m_Updatable and the provider
            // settings.
            LoadFormAttributes(xmlForm);

            // A missing UseDefaultStyle is treated as "False". bool.Parse accepts only true or
            // false in any letter case, so a value like "yes" throws.
            string useDefaultStyle = xmlForm.GetAttributeOrDefault("UseDefaultStyle") != null ? xmlForm.GetAttributeOrDefault("UseDefaultStyle") : bool.FalseString;
            
            if (bool.Parse(useDefaultStyle))
            {                
                m_ControlFactory.AddResource(EmbededResource.FormDefaultStyle, ResourceType.Style);
            }

            // Begin Building Controls...
            HtmlGenericControl div = m_ControlFactory.CreateHtmlControl(ControlType.Div, m_FormName, string.Empty);

            // Set Validation Summary
            string validationSummaryEnabled = xmlForm.Attribute("ValidationSummary").Value;
            // The ValidationSummary attribute read just above is required, unlike the attributes
            // read through GetAttributeOrDefault; a missing one throws before this call.
            ValidationSummary vSummary = m_ControlFactory.CreateValidationSummary(m_FormName, validationSummaryEnabled);
            div.Controls.Add(vSummary);

            CreateFieldSets(xmlForm, div);

            // Receives m_FormFields so the builder can register the field that GetUpdateEntryId
            // later finds by name.
            if (m_Updatable)
                m_ControlFactory.CreateEntryUpdateField(div, m_FormFields);
            
            Button submit = m_ControlFactory.CreateButton("Submit", m_FormName, "Submit");
            // The handler is attached on every build, including postbacks, which is what lets
            // ButtonClicked run when the form is submitted.
            submit.Click += new EventHandler(ButtonClicked);
            div.Controls.Add(submit);

            this.Controls.Add(div);
        }

        /// <summary>
        /// Create HtmlGenericControls to Hold Controls and Build each of them
        /// </summary>
        /// <param name="xmlForm">Form Definition</param>
        /// <param name="div">Wraps Entire Form</param>
        protected void CreateFieldSets(XElement xmlForm, HtmlGenericControl div)
        {
            // Descendants returns FieldSet elements at any depth, in document order.
            var fields = xmlForm.Descendants("FieldSet");
            HtmlGenericControl fieldSet;
            HtmlGenericControl fieldSetHeader;
            string name;

            foreach (XElement x in fields)
            {
               // A null result means the FieldSet has no Name attribute. Named sets get an H3
               // header showing the name; unnamed sets get a generated id and no header.
               name = GetFieldSetName(x);
                if (name != null)
                    {
                        fieldSet = m_ControlFactory.CreateHtmlControl("fieldset", name, ClientStrings.Default.FieldSetClass);
                        fieldSetHeader = m_ControlFactory.CreateHtmlControl(ControlType.H3, name, string.Empty);
                        LiteralControl literalCtl = new LiteralControl(name);
                        fieldSetHeader.Controls.Add(literalCtl);
                        fieldSet.Controls.Add(fieldSetHeader);
                    }
                else
                        fieldSet = m_ControlFactory.CreateHtmlControl("fieldset", GetFieldSetName(null), ClientStrings.Default.FieldSetClass);
                
                CreateFields(x, fieldSet);
                div.Controls.Add(fieldSet);
                // Advances for named and unnamed sets alike, so a generated id reflects position.
                // For example, an unnamed set after two others gets "fieldset2".
                fieldSetCount++;
            }
        }

        /// <summary>
        /// Create HtmlGenericControls to Hold Controls and Build each of them
        /// </summary>
        /// <param name="xmlFieldSet">Field Set Definition</param>
        /// <param name="fieldSet">Wraps Fields</param>
        protected HtmlGenericControl CreateFields(XElement xmlFieldSet, HtmlGenericControl fieldSet)
        {
            // Field elements at any depth under this FieldSet.
            var fields = xmlFieldSet.Descendants("Field");
            string name;
            HtmlGenericControl div;
            string fieldType;

            foreach (XElement x in fields)
            {
                name = x.GetName();
                // Each wrapper div gets the field class plus the field's type as an extra class.
                div = m_ControlFactory.CreateHtmlControl(ControlType.Div, name, ClientStrings.Default.FieldClass);                
                fieldType = x.GetFieldType();
                m_ControlFactory.AddTypeAsClass(div, fieldType);

                // Types marked non-standard go to the custom path; everything else must be a
                // standard type, or CreateStandardField throws.
                if (ControlType.IsNonStandardField(fieldType))
                    CreateCustomField(x, div, fieldSet);
                else
                    CreateStandardField(x, div, fieldSet);
            }
            
            return fieldSet;
        }

        /// <summary>
        /// Create Controls and append them to HtmlGenericControls
        /// </summary>
        /// <param name="field">Field Definition</param>
        /// <param name="fieldSet">Contains Fields as Children</param>
        /// <param name="div">Wraps Label and Controls</param>
        protected HtmlGenericControl CreateCustomField(XElement field, HtmlGenericControl div, HtmlGenericControl fieldSet)
        {
            string type = field.GetFieldType();

            // Stays null for the password and email pairs, whose builder calls receive fieldSet
            // directly. For other types, any returned control is appended to fieldSet below.
            System.Web.UI.Control control = null;

            if (type == ControlType.PasswordPair)
            {
                m_ControlFactory.CreatePasswordPair(field, div, m_FormName, m_FormFields, fieldSet);
            }
            else if (type == ControlType.EmailPair)
            {
                m_ControlFactory.CreateEmailPair(field, div, m_FormName, m_FormFields, fieldSet);
            }
            else if (type == ControlType.FileUpload)
            {
                control = m_ControlFactory.CreateFileUpload(field, div, m_FormFields, m_FormName, EmbededResource.FormClearFileUploadFunction, fieldSet);
            }
            else if (type == ControlType.DatePicker)
            {
                control = m_ControlFactory.CreateDatePicker(field, div, this, m_FormFields, m_FormName, fieldSet);
            }
            else if (type == ControlType.Literal)
            {
                string name = field.GetName();
                HtmlGenericControl literal = m_ControlFactory.CreateLiteral(name, field.GetText());
                div.Controls.Add(literal);
                control = div;
                // Registers the literal with no label, so later passes over m_FormFields can reach
                // it. The final flag is true, whereas standard fields pass false.
                FormField f = new FormField(literal.ID, name, literal, null, ControlType.Literal, true);
                m_FormFields.Add(f);
            }
            else if (type == ControlType.CustomField)
            {
                // SingleOrDefault throws if the field holds more than one Provider element. A
                // missing element or Name attribute fails on the next line.
                XElement xProvider = field.Descendants("Provider").SingleOrDefault();
                string providerName = xProvider.Attribute("Name").Value;
                control = CustomFieldProviderManager.Providers[providerName].CreateCustomField(field, div, fieldSet, m_FormFields);
            }

            if (control != null)
                fieldSet.Controls.Add(control);

            return div;
        }

        /// <summary>
        /// Create Controls and append them to HtmlGenericControls
        /// </summary>
        /// <param name="field">Field Definition</param>
        /// <param name="fieldSet">Contains Fields as Children</param>
        /// <param name="div">Wraps Label and Controls</param> 
        protected HtmlGenericControl CreateStandardField(XElement field, HtmlGenericControl div, HtmlGenericControl fieldSet)
        {
            string type = field.GetFieldType();

            System.Web.UI.Control control = null;

            // Only these standard types are accepted; any other type string throws with the type
            // in the message.
            if (type == ControlType.TextBox)
                control = m_ControlFactory.CreateTextBox(field.GetName(), string.Empty);
            else if (type == ControlType.CheckBox)
                control = m_ControlFactory.CreateCheckBox(field.GetName());
            else if (type == ControlType.TextArea)
                control = m_ControlFactory.CreateTextArea(field.GetName());
            else if (type == ControlType.RadioButton)
                control = m_ControlFactory.CreateRadioButton(field.GetName());
            else if (type == ControlType.HiddenField)
                control = m_ControlFactory.CreateHiddenField(field.GetName(), field.GetValue());
            else if (type == ControlType.DropDownList)
                control = m_ControlFactory.CreateDropDownList(field);
            else if (type == ControlType.RadioButtonList)
                control = m_ControlFactory.CreateRadioButtonList(field);
            else if (type == ControlType.CheckBoxList)
                control = m_ControlFactory.CreateCheckBoxList(field);
            else if (type == ControlType.PasswordField)
                control = m_ControlFactory.CreatePasswordField(field.GetName(), string.Empty);
            else
                throw new Exception(type + " not supported.");
                                
            // Hidden fields keep this unattached Label, whose Text is empty, so the FormField
            // construction below works for every type.
            Label label = new Label();

            if (type != ControlType.HiddenField)
            {
                // The label is linked to control.ID. An explicit Label attribute, used when
                // binding to a dictionary, replaces the text the builder set.
                label = m_ControlFactory.CreateLabel(field.GetName(), control.ID, string.Empty);

                // Label attribute used for binding to a dictionary
                string labelStr = field.GetAttributeOrDefault("Label");

                if (labelStr != null)
                    label.Text = labelStr;

                div.Controls.Add(label);
            }
            else
            {
                // Hidden fields still get a wrapper div, but it is not displayed.
                div.Attributes["style"] = "display:none;";            }
            
            div.Controls.Add(control);

            string ignoreData = field.GetAttributeOrDefault("IgnoreData");
            
            // Absent or empty IgnoreData registers the field, "false" also registers it, and
            // "true" leaves it out of m_FormFields and therefore out of GetDictionary. Any other
            // string makes bool.Parse throw.
            if (string.IsNullOrEmpty(ignoreData))
                m_FormFields.Add(new FormField(control.ID, label.Text, control, label, field.GetFieldType(), false));
            else
            {
                if (!bool.Parse(ignoreData))
                    m_FormFields.Add(new FormField(control.ID, label.Text, control, label, field.GetFieldType(), false));
            }

            // Validators are created whether or not the field was registered. The builder receives
            // the field list, field set, div and control.
            m_ControlFactory.CreateValidators(field, m_FormName, fieldSet, div, control, m_FormFields, string.Empty);
            
            // The div is added to the field set only after its label, control and validators are
            // in place.
            fieldSet.Controls.Add(div);

            return div;
        }

        /// <summary>
        /// Load Form Attributes From Xml
        /// </summary>
        /// <param name="xmlForm">XElement</param>
        protected void LoadFormAttributes(XElement xmlForm)
        {
            m_FormName = xmlForm.GetName();
            m_SuccessPage = xmlForm.GetAttributeOrDefault("SuccessPage");
            string updatable = xmlForm.GetAttributeOrDefault("Updatable");
            // An absent Updatable means false; any value other than true or false throws.
            m_Updatable = string.IsNullOrEmpty(updatable) ? false : bool.Parse(updatable);
            // More than one Providers element makes SingleOrDefault throw. None means every
            // provider falls back to StandardProvider.
            XElement xProviders = xmlForm.Descendants("Providers").SingleOrDefault();
            
            List<XElement> providers;
            
            if (xProviders != null)
                providers = xProviders.Descendants("Provider").ToList();
            else
                providers = new List<XElement>();

            m_ValidationProvider = GetProvider(providers, "Validation", out m_ValidationParams);
            m_DataStoreProvider = GetProvider(providers, "DataStore", out m_DataStoreParams);
            m_FileSystemProvider = GetProvider(providers, "FileSystem", out m_FileSystemParams);
            m_PrePopulateProvider = GetProvider(providers, "PrePopulate", out m_PrePopulateParams);
            m_EmailProvider = GetProvider(providers, "Email", out m_EmailParams);

            string emailEnabled = xmlForm.GetAttributeOrDefault("EmailEnabled");            
            // EmailEnabled follows the same rule: absent means false, and an invalid value throws.
            m_EmailEnabled = !string.IsNullOrEmpty(emailEnabled) ? bool.Parse(emailEnabled) : false;

            if (m_EmailEnabled)
            {
                // The addresses come from the Email provider element's own attributes. With no
                // such element they keep their initial empty values.
                var providerDef = providers.Where(x => x.GetAttributeOrDefault("Type") == "Email").FirstOrDefault();

                if (providerDef != null)
                {
                    m_RecipientAddresses = providerDef.GetAttributeOrDefault("RecipientAddress");
                    m_SenderAddress = providerDef.GetAttributeOrDefault("SenderAddress");
                }
            }
        }

        protected string GetProvider(IEnumerable<XElement> field, string name, out XElement parameters)
        {
            // Every Provider element must have a Type attribute, or .Value throws. The first match
            // wins, and later duplicates are ignored.
            var definition = field.Where(x => x.Attribute("Type").Value == name).FirstOrDefault();
            
            if (definition != null)
            {
                parameters = definition;
                return definition.GetName();
            }

            // The fallback used when no element of that Type exists.
            parameters = null;
            return "StandardProvider";
        }

        protected string GetFieldSetName(XElement x)
        {
            // Three outcomes: null input gives a generated name from fieldSetCount, a Name
            // attribute gives that name, and an element without a Name gives null.
            if (x == null)
                return "fieldset" + fieldSetCount;
            else if(x.HasAttribute("Name"))
                return x.GetName();
            else
                return null;
        }

        protected string GetFormsyFilePath()
        {
             // Backslashes become forward slashes before mapping. For example, a FormsyFilePath of
             // ~\Uploads and form Contact map ~/Uploads/Contact/ to a physical directory.
             string path = Settings.Instance.FormsyAppSettings.FormsyFilePath.Replace('\\', '/');
            string directory = System.Web.HttpContext.Current.Server.MapPath(path + "/" + m_FormName + "/");

            // The FileSystem provider creates the folder before the path is returned.
            FileSystemProviderManager.Providers[m_FileSystemProvider].CreateFolder(directory);
            return directory;
        }

        #endregion

        #region Events

        /// <summary>
        /// Validates and stores the form entry
        /// </summary>
        public void ButtonClicked(Object sender, EventArgs e)
        {
            // Both collections are read from the posted control values referenced by m_FormFields
            // before validation.
            Dictionary<string, string> fields = GetDictionary();
            List<FormsyFile> files = GetBinaryFields();

            // The validation provider gets this control, the field list and the name/value map. A
            // false result returns without storing or redirecting, so the page renders again.
            bool valid = ValidationProviderManager.Providers[m_ValidationProvider].Validate(this, m_FormFields, fields);
         
            if (!valid)
                return;

            // Entry insert, file save, data insert and email run in one TransactionScope. If any
            // of them throws before Complete, the scope is disposed without committing the work
            // enlisted in it.
            using (TransactionScope scope = new TransactionScope())
            {
                IFormsyEntry formsyEntry = DataStoreProviderManager.Providers[m_DataStoreProvider].InsertEntry(m_FormName, m_Updatable);

                // Updates use the id from the hidden FormsyEntryId field; new entries use the id
                // of the entry just inserted.
                int formId = m_Updatable ? GetUpdateEntryId() : formsyEntry.Id;

                // Creates List with Filenames    
                List<FormsyFile> uploadedFiles = FileSystemProviderManager.Providers[m_FileSystemProvider].Save(m_FormName, formId, files, GetFormsyFilePath());

                // Each saved file replaces or adds the value under its field name with the stored
                // filename, so the data and email receive filenames rather than file content.
                foreach (FormsyFile uploadedFile in uploadedFiles)
                {
                    if (fields.ContainsKey(uploadedFile.FieldName))
                        fields[uploadedFile.FieldName] = uploadedFile.Filename;
                    else
                        fields.Add(uploadedFile.FieldName, uploadedFile.Filename);
                }

                // For updates, the owning form id is looked up from the existing entry; otherwise
                // it comes from the entry just inserted.
                DataStoreProviderManager.Providers[m_DataStoreProvider].InsertEntryData(m_Updatable ? HttpDataService.Instance.FormsyService.GetEntry(formId).FormId : formsyEntry.FormId, formId, fields, m_Updatable);
                
                if(m_EmailEnabled)
                    EmailProviderManager.Providers[m_EmailProvider].Send(m_FormName, m_SenderAddress, m_RecipientAddresses, fields);

                // Marks the transaction to commit when the using block disposes the scope.
                scope.Complete();
            }

            // Sits outside the using block so the scope is completed and disposed before Redirect
            // ends the response.
            HttpContext.Current.Response.Redirect(m_SuccessPage);
        }

        #endregion

        #region Utility Methods

        public Dictionary<string, string> GetDictionary()
        {
            // Keys are the control ID for hidden fields and FieldName for the rest. Two fields
            // producing the same key make Add throw.
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string value;

            foreach (FormField f in m_FormFields)
            {
                value = f.Value;

                // Hidden fields are keyed by control ID even when FieldName differs.
                if (f.Type == ControlType.HiddenField && !f.IgnoreData)
                    fields.Add(f.Control.ID, value);
                else
                {
                    if (!f.IgnoreData)
                        fields.Add(f.FieldName, value);
                }
            }

            return fields;
        }

        /// <summary>
        /// Only FileUpload fields contribute, each giving its bytes, label text and extension.
        /// </summary>
        protected List<FormsyFile> GetBinaryFields()
        {
            List<FormsyFile> files = new List<FormsyFile>();
            byte[] fileBytes;
            FileUpload fileUpload;
            string ext;
            string extension;

            foreach (FormField f in m_FormFields)
            {
                if (f.Type == ControlType.FileUpload)
                {
                    fileUpload = ((FileUpload)f.Control);
                    fileBytes = fileUpload.FileBytes;
                    // Takes the text after the last dot of the client file name. For example,
                    // "report.v2.pdf" gives "pdf", "photo" gives "photo" and an empty name gives
                    // "".
                    ext = fileUpload.FileName.Split(".".ToCharArray()).LastOrDefault();
                    extension = ext == null ? string.Empty : ext;
                    files.Add(new FormsyFile(f.Label.Text, fileBytes, extension));
                }
            }

            return files;
        }

        protected int GetUpdateEntryId()
        {
            // Looks up the field by the exact name FormsyEntryId. A missing field fails when its
            // Control is read, and a non-numeric value makes int.Parse throw.
            FormField idField = m_FormFields.Where(x => x.FieldName == "FormsyEntryId").FirstOrDefault();

            string value = ((HiddenField)idField.Control).Value;

            return int.Parse(value);
        }

        #endregion
    }
}
