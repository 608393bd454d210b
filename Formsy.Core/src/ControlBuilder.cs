using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Xml.XPath;

using Formsy.Common;
using Formsy.Config;
using Formsy.Core.Resources;
using Formsy.Data;
using Formsy.Providers.DataSource;

using TextBox = System.Web.UI.WebControls.TextBox;

namespace Formsy.Core
{
  /// <summary>
  /// Central control generator for Formsy
  /// </summary>
  public class ControlBuilder
  {
    #region Properties
    /// <summary>
    /// Set once the form script has been added to the page header, so the file-upload and
    /// required-validator paths add it only once per builder instance.
    /// </summary>
    protected bool hasScript = false;
    /// <summary>
    /// Set once a ScriptManager has been added. A page accepts only one ScriptManager, so date
    /// pickers built by the same builder must share it.
    /// </summary>
    protected bool hasScriptManager = false;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the ControlBuilder class.
    /// </summary>
    public ControlBuilder() { }
    #endregion

    #region Creation Methods

    /// <summary>
    /// Creates an HTML generic control of the provided type, attached to the CSS Class.
    /// </summary>
    /// <param name="controlType">The HTML element tag name.</param>
    /// <param name="name">The container name to be appended to the CSS class.</param>
    /// <param name="cssClass">The string representing the CSS class of the container.</param>
    /// <returns>The requested HtmlGenericControl object.</returns>
    public HtmlGenericControl CreateHtmlControl(string controlType, string name, string cssClass)
    {
      //Set a CSS class for the container accoring to the type of input control it holds
      var control = new HtmlGenericControl(controlType);
      if (!string.IsNullOrEmpty(cssClass.Flatten()))
        AddClass(control, cssClass.Flatten());

      if (!string.IsNullOrEmpty(name.Flatten()))
        AddClass(control, name.Flatten());

      //return the HtmlGenericControl object
      return control;
    }

    /// <summary>
    /// Creates an ASP.NET Button control with the requested settings.
    /// </summary>
    /// <param name="name">The component name given in the XML document (This value is combined with the ControlType.Button variable to serve as the ID of the button).</param>
    /// <param name="validationGroup">The value of the ValidationGroup attribute for validation of the field.</param>
    /// <param name="text">The value to show as the displayed text.</param>
    /// <returns>The requested ASP.NET Button object.</returns>
    public Button CreateButton(string name, string validationGroup, string text)
    {
      //create the Button object with appropriate ID and text displayed
      Button button = CreateButton(ControlBuilderHelper.CreateId(ControlType.Button, name), text);
      button.ValidationGroup = validationGroup;

      //return the Button object
      return button;
    }

    /// <summary>
    /// Creates an ASP.NET Label control with the requested settings.
    /// </summary>
    /// <param name="name">The component name given in the XML document (This value is combined with the ControlType.Label variable to serve as the ID of the label).</param>
    /// <param name="associatedControlID">The ID of the control the label is for, assigned to the AssociatedControlID attribute on the label.</param>
    /// <param name="suffix">a value appended to the Label name and ID (used when building password or email fields with a verification component).</param>
    /// <returns>The requested ASP.NET Label control object.</returns>
    public Label CreateLabel(string name, string associatedControlID, string suffix)
    {
      //create the Label object with appropriate ID and text value
      Label label = (Label)CreateITextControl(name, new Label(), ControlType.Label, suffix);
      label.AssociatedControlID = associatedControlID;

      //return the Label object
      return label;
    }

    public HtmlGenericControl CreateLiteral(string name, string text) {
      HtmlGenericControl container = new HtmlGenericControl("span");
      
      Literal literal = new Literal();
      literal.Text = text;
      literal.ID = ControlBuilderHelper.CreateId(ControlType.Literal, name);

      // The span carries the flattened name as a class, while the literal inside gets the
      // generated ID.
      AddTypeAsClass(container, name.Flatten());
      container.Controls.Add(literal);

      return container;
    }

    public HtmlAnchor CreateLink(string name, string href, string text) {
      return new HtmlAnchor() { ID = ControlBuilderHelper.CreateId(ControlType.Link, name), HRef = href, InnerText = text};
    }

    /// <summary>
    /// Creates an ASP.NET TextBox control, appropriately named.
    /// </summary>
    /// <param name="name">The component name given in the XML document.</param>
    /// <param name="nameSuffix">A value appended to the name used for the ID.</param>
    /// <returns>The requested ASP.NET TextBox object.</returns>
    public TextBox CreateTextBox(string name, string nameSuffix)
    {
      TextBox textbox = (TextBox)CreateControl(name, new TextBox(), ControlType.TextBox, nameSuffix);

      //return the TextBox object
      return textbox;
    }

    public HtmlImage CreateHtmlImage(string name, string url, string title, string alt)
    {
      HtmlImage image = new HtmlImage();

      // The name is used as the ID exactly as given, without CreateId or Flatten.
      image.ID = name;
      image.Src = url;
      image.Attributes.Add("title", title);
      image.Alt = alt;

      return image;
    }

    public TextBox CreateTextArea(string name)
    {
      TextBox textbox = (TextBox)CreateControl(name, new TextBox(), ControlType.TextArea, String.Empty);
      textbox.TextMode = TextBoxMode.MultiLine;

      //return the TextBox object
      return textbox;
    }

    public CheckBox CreateCheckBox(string name)
    {
      CheckBox checkbox = (CheckBox)CreateControl(name, new CheckBox(), ControlType.CheckBox, string.Empty);

      return checkbox;
    }

    public RadioButton CreateRadioButton(string name)
    {
      RadioButton radio = (RadioButton)CreateControl(name, new RadioButton(), ControlType.RadioButton, String.Empty);

      return radio;
    }

    public HiddenField CreateHiddenField(string name, string value)
    {
      HiddenField hidden = (HiddenField)CreateControl(name, new HiddenField(), ControlType.HiddenField, String.Empty);
      hidden.Value = value;

      return hidden;
    }

    public HtmlInputHidden CreateHtmlHiddenField(string name, string value)
    {
      HtmlInputHidden hidden = new HtmlInputHidden();
      // The name and the ID are the same flattened string, so the posted key matches the control's
      // ID.
      string hiddenId = ("hiddenfield" + name).Flatten();

      hidden.Name = hiddenId;
      hidden.Value = value;
      hidden.ID = hiddenId;

      return hidden;
    }

    public TextBox CreatePasswordField(string name, string nameSuffix)
    {
      //create the TextBox for the password field
      TextBox password = CreateTextBox(name, nameSuffix);
      password.TextMode = TextBoxMode.Password;

      //return the TextBox object
      return password;
    }

    public DropDownList CreateDropDownList(XElement field)
    {
      DropDownList ddl = (DropDownList)CreateListControl(field, new DropDownList(), ControlType.DropDownList);

      return ddl;
    }

    public RadioButtonList CreateRadioButtonList(XElement field)
    {
      RadioButtonList rbl = (RadioButtonList)CreateListControl(field, new RadioButtonList(), ControlType.RadioButtonList);

      return rbl;
    }

    public CheckBoxList CreateCheckBoxList(XElement field)
    {
      CheckBoxList cbl = (CheckBoxList)CreateListControl(field, new CheckBoxList(), ControlType.CheckBoxList);

      return cbl;
    }

    public HtmlGenericControl CreateFileUpload(XElement field, HtmlGenericControl div, List<FormField> formFields, string formName, string scriptName, HtmlGenericControl fieldSet)
    {
      // The label is built after the upload control because the label needs the control's ID for
      // AssociatedControlID.
      FileUpload uploadControl = (FileUpload)CreateControl(field.GetName(), new FileUpload(), ControlType.FileUpload, String.Empty);
      Label label = CreateLabel(field.GetName(), uploadControl.ID, String.Empty);
      div.Controls.Add(label);
      div.Controls.Add(uploadControl);

      //Add this FormField and its label to the list of ControlPairs that will be passed to the CreateAcceptElements method
      //  if the form is submitted.  That method will determine which fields were submitted and if they are valid (required,
      //  regex, or custom validators rendering value true).

      /*
       * Stores the valid extensions for file upload fields. Will throw exception if this attribute is not provided. Always use
       * this attribute to specify valid file extensions.
       */
      string[] extensions = field.Attribute("ValidExtensions").Value.Split(",".ToCharArray());

      // The extensions come from splitting the ValidExtensions attribute on commas with no
      // trimming. For example, "jpg, png" yields "jpg" and " png".
      formFields.Add(new FormField(uploadControl.ID, label.Text, uploadControl, label, ControlType.FileUpload, extensions));
      // The FormField goes in first, so that CreateValidators attaches the validators to it.
      CreateValidators(field, formName, fieldSet, div, uploadControl, formFields, String.Empty);

      //add the clear button for the file upload field
      //only add the embedded resource for this script once
      if (!hasScript)
      {
        AddResource(EmbededResource.FormScript, ResourceType.Script);
        hasScript = true;
      }
      Button btnClear = CreateButton(ControlType.Button + uploadControl.ID, "Clear");
      // The button returns the script's result, so a false result cancels the postback.
      btnClear.OnClientClick = "return " + scriptName + "('" + uploadControl.ClientID + "');";
      div.Controls.Add(btnClear);

      return div;
    }

    public HtmlGenericControl CreateDatePicker(string name, HtmlGenericControl div, Control mainContainer, List<FormField> formFields, string formName, HtmlGenericControl fieldSet, string validatorType, string validatorText, string validatorMessage, string validatorDisplay, bool validatorEnabled)
    {
      // Builds a field element on the fly so that the XML-driven overload does all the work. A
      // Validator child is added only when validatorEnabled is true, so a disabled validator
      // produces no validator control at all.
      XElement field = new XElement("Field");
      field.SetAttributeValue("Type", "DatePicker");
      field.SetAttributeValue("Name", name);

      if (validatorEnabled)
      {
        var validatorElement = new XElement("Validator");
        validatorElement.SetAttributeValue("Type", validatorType);
        validatorElement.SetAttributeValue("Text", validatorText);
        validatorElement.SetAttributeValue("ErrorMessage", validatorMessage);
        validatorElement.SetAttributeValue("Display", validatorDisplay);
        field.Add(validatorElement);
      }

      div = CreateDatePicker(field, div, mainContainer, formFields, formName, fieldSet);

      return div;
    }

    public HtmlGenericControl CreateDatePicker(XElement field, HtmlGenericControl div, Control mainContainer, List<FormField> formFields, string formName, HtmlGenericControl fieldSet)
    {
      // The calendar extender below needs a ScriptManager on the page. Only the first date picker
      // adds one, into mainContainer, and every later picker relies on it.
      if (!hasScriptManager)
      {
        var scriptManager = new ScriptManager();
        mainContainer.Controls.Add(scriptManager);
        hasScriptManager = true;
      }

      TextBox textbox = CreateTextBox(field.GetName(), String.Empty);

      var calendarExtender = new AjaxControlToolkit.CalendarExtender();
      calendarExtender.TargetControlID = textbox.ClientID;
      div.Controls.Add(calendarExtender);

      Label label = CreateLabel(field.GetName(), textbox.ID, String.Empty);
      div.Controls.Add(label);
      div.Controls.Add(textbox);

      AddTypeAsClass(div, ControlType.TextBox.Flatten());
      formFields.Add(new FormField(textbox.ID, label.Text, textbox, label, field.GetFieldType(), false));

      CreateValidators(field, formName, fieldSet, div, textbox, formFields, String.Empty);

      return div;
    }

    
    /// <summary>
    /// Creates a pair of containers holding the password field and its confirmation field.
    /// </summary>
    /// <param name="field">A field element of a Formsy from XML.</param>
    /// <param name="fieldSet">The fieldset the two containers are added to.</param>
    /// <param name="formFields">A list to be populated with details about the fields to be used for validation when the form is submitted</param>
    /// <param name="div">An HtmlGenericControl containing a div to be appended to an existing div used in Form's CreateForm method.</param>
    /// <param name="formName">The name of the Formsy from the XML document.</param>
    /// <returns>The fieldset populated with the password field labels and TextBoxes.</returns>
    public HtmlGenericControl CreatePasswordPair(XElement field, HtmlGenericControl div, string formName,
                                                 List<FormField> formFields, HtmlGenericControl fieldSet)
    {
      //Create an appropriately named confirmation field
      const string suffix = "Confirm";

      string fieldName = field.GetName();

      var firstDiv = CreateHtmlControl(ControlType.Div, fieldName, ClientStrings.Default.FieldClass);
      TextBox firstPassword = CreatePasswordField(field.GetName(), String.Empty);
      Label firstLabel = CreateLabel(field.GetName(), firstPassword.ID, String.Empty);
 
        
      //Set the sub label if requested
      string firstSubLabel = field.GetAttributeOrDefault("Label");
      if (!string.IsNullOrEmpty(firstSubLabel)) firstLabel.Text = firstSubLabel;

      firstDiv.Controls.Add(firstLabel);
      firstDiv.Controls.Add(firstPassword);
      AddTypeAsClass(firstDiv, ControlType.TextBox.Flatten());

      var secondDiv = CreateHtmlControl(ControlType.Div, fieldName + suffix, ClientStrings.Default.FieldClass);
      TextBox secondPassword = CreatePasswordField(field.GetName(), suffix);
      Label secondLabel = CreateLabel(field.GetName(), secondPassword.ID, suffix);
      // With a Label of "Password", the confirmation label reads "Confirm Password".
      if (!string.IsNullOrEmpty(firstSubLabel)) secondLabel.Text = suffix + " " + firstSubLabel;

      secondDiv.Controls.Add(secondLabel);
      secondDiv.Controls.Add(secondPassword);
      AddTypeAsClass(secondDiv, ControlType.TextBox.Flatten());

      fieldSet.Controls.Add(firstDiv);
      fieldSet.Controls.Add(secondDiv);

      //Add this FormField and its label to the list of ControlPairs that will be passed to the CreateAcceptElements method
      //  if the form is submitted.  That method will determine which fields were submitted and if they are valid (required,
      //  regex, or custom validators rendering value true).
      formFields.Add(new FormField(firstPassword.ID, fieldName, firstPassword, firstLabel, field.GetFieldType(), false));
      // This entry differs from the first only in the final flag, which is true for the
      // confirmation box.
      formFields.Add(new FormField(secondPassword.ID, fieldName, secondPassword, secondLabel, field.GetFieldType(), true));

      //search to see if there is a validator defined for a compare validator (we need this for the password confirmation field)
      //  if we don't find one, add a validator defaulted to comparing the two password boxes ControlToCompare attribute.
      //  it's usually a needed feature.
      List<XElement> validators = field.Descendants("Validator").ToList<XElement>();
      // Uses the first Validator whose Type is CompareValidator. When there is none, a default
      // that compares the two boxes is built, so the confirmation box is always compared.
      var validator = validators
          .Where(x => x.Attribute("Type") != null)
          .Where(x => x.Attribute("Type").Value == "CompareValidator").FirstOrDefault();

      if (validator == null)
      {
        validator = new XElement("CompareValidator");
        validator.Add(new XAttribute("Text", "*"));
        validator.Add(new XAttribute("ErrorMessage", "Passwords must match"));
        validator.Add(new XAttribute("Display", "Dynamic"));
      }
      var cv = CreateCompareValidator(validator, firstPassword, fieldName, formName, ControlType.TextBox, secondPassword.ID);

      secondDiv.Controls.Add(cv);
      
      //Finally add the field validator to the last FormField we created since the field will need to be validated
      formFields.LastOrDefault().AddFieldValidator(cv, ControlType.CompareValidator);

      //Create the required field validator if it's requested in the XML document
      CreateValidators(field, formName, fieldSet, firstDiv, firstPassword, formFields, String.Empty);

      //Add any other validators we've specified in the XML document
      CreateValidators(field, formName, fieldSet, secondDiv, secondPassword, formFields, suffix);

      return fieldSet;
    }

    
    /// <summary>
    /// Creates an email verification pair similar to the password field.
    /// </summary>
    /// <param name="field">A field element of a Formsy from XML.</param>
    /// <param name="div">An HtmlGenericControl containing a div to be appended to an existing div used in Form's CreateForm method.</param>
    /// <param name="formName">The name of the Formsy from the XML document.</param>
    /// <param name="formFields">A list to be populated with details about the fields to be used for validation when the form is submitted</param>
    /// <param name="fieldSet">The fieldset the two containers are added to.</param>
    /// <returns>The fieldset populated with two TextBox ASP.NET controls and their associated Label controls.</returns>
    public HtmlGenericControl CreateEmailPair(XElement field, HtmlGenericControl div, string formName, 
                                              List<FormField> formFields, HtmlGenericControl fieldSet)
    {
      //Create an appropriately named confirmation field
      const string suffix = "Confirm";

      string fieldName = field.GetName();

      var firstDiv = CreateHtmlControl(ControlType.Div, fieldName, ClientStrings.Default.FieldClass);
      TextBox firstEmail = CreateTextBox(field.GetName(), String.Empty);
      Label firstLabel = CreateLabel(field.GetName(), firstEmail.ID, String.Empty);

      //Set the sub label if requested
      string firstSubLabel = field.GetAttributeOrDefault("Label");
      if (!string.IsNullOrEmpty(firstSubLabel)) firstLabel.Text = firstSubLabel;

      firstDiv.Controls.Add(firstLabel);
      firstDiv.Controls.Add(firstEmail);
      AddTypeAsClass(firstDiv, ControlType.TextBox.Flatten());

      var secondDiv = CreateHtmlControl(ControlType.Div, fieldName + suffix, ClientStrings.Default.FieldClass);
      TextBox secondEmail = CreateTextBox(field.GetName(), suffix);
      Label secondLabel = CreateLabel(field.GetName(), secondEmail.ID, suffix);
      if (!String.IsNullOrEmpty(firstSubLabel)) secondLabel.Text = suffix + " " + firstSubLabel;

      secondDiv.Controls.Add(secondLabel);
      secondDiv.Controls.Add(secondEmail);
      AddTypeAsClass(secondDiv, ControlType.TextBox.Flatten());

      fieldSet.Controls.Add(firstDiv);
      fieldSet.Controls.Add(secondDiv);
      
      //Add this FormField and its label to the list of ControlPairs that will be passed to the CreateAcceptElements method
      //  if the form is submitted.  That method will determine which fields were submitted and if they are valid (required,
      //  regex, or custom validators rendering value true).
      formFields.Add(new FormField(firstEmail.ID, fieldName, firstEmail, firstLabel, field.GetFieldType(), false));
      // As with the password pair, the final flag is true only for the confirmation box.
      formFields.Add(new FormField(secondEmail.ID, fieldName, secondEmail, secondLabel, field.GetFieldType(), true));

      //search to see if there is a validator defined for a compare validator (we need this for the email confirmation field)
      //  if we don't find one, add a validator defaulted to comparing the two email boxes ControlToCompare attribute.
      //  it's usually a needed feature.
      List<XElement> validators = field.Descendants("Validator").ToList<XElement>();
      // Same search as the password pair: the first CompareValidator wins, and otherwise a default
      // is built below.
      var validator = validators
          .Where(x => x.Attribute("Type") != null)
          .Where(x => x.Attribute("Type").Value == ControlType.CompareValidator).FirstOrDefault();
      
      if (validator == null)
      {
        validator = new XElement(ControlType.CompareValidator);
        validator.Add(new XAttribute("Text", "*"));
        validator.Add(new XAttribute("ErrorMessage", "Email addresses must match"));
        validator.Add(new XAttribute("Display", "Dynamic"));
      }
      var cv = CreateCompareValidator(validator, firstEmail, fieldName, formName, ControlType.TextBox, secondEmail.ID);

      secondDiv.Controls.Add(cv);
      
      //Finally add the field validator to the last FormField we created since the field will need to be validated
      formFields.LastOrDefault().AddFieldValidator(cv, ControlType.CompareValidator);

      //Create the required field validator if it's requested in the XML document
      CreateValidators(field, formName, fieldSet, firstDiv, firstEmail, formFields, String.Empty);

      //Add any other validators we've specified in the XML document
      CreateValidators(field, formName, fieldSet, secondDiv, secondEmail, formFields, suffix);

      return fieldSet;
    }

    /// <summary>
    /// Creates all the validators apppropriate for the specified type of input field.
    /// </summary>
    /// <param name="field">A field element of a Formsy from XML.</param>
    /// <param name="div">An HtmlGenericControl containing a div to be appended to an existing div used in Form's CreateForm method.</param>
    /// <param name="inputControl">An input control (TextBox, DropDownList, ListBox, etc.) to which the Validator is attached.</param>
    /// <param name="formFields">A list to be populated with details about the fields to be used for validation when the form is submitted</param>
    /// <param name="formName">The name of the Formsy from the XML document.</param>
    /// <param name="suffix">A string to be appended to the validator and the validator's name (used for password and email fields with a verification component).</param>
    public void CreateValidators(XElement field, string formName, HtmlGenericControl fieldSet, HtmlGenericControl div,
                                 Control inputControl, List<FormField> formFields, string suffix)
    {
      string label = field.GetName().Flatten();
      string inputType = field.GetFieldType();
      List<XElement> validators = field.Descendants("Validator").ToList<XElement>();
      foreach (var validator in validators)
      {
        string type = validator.GetFieldType();

        BaseValidator bv = null;
        if (type == ControlType.RequiredFieldValidator)
        {
          // Input types that cannot be validated on the server get a CustomValidator with the
          // embedded client function instead. For these, CreateValidator leaves ControlToValidate
          // unset.
          if (!ControlType.CanServerValidate(inputType))
          {
            bv = CreateCustomValidator(validator, inputControl, label, formName, inputType);
            if (!hasScript)
            {
              AddResource(EmbededResource.FormScript, ResourceType.Script);
              hasScript = true;
            }
            ((CustomValidator)bv).ClientValidationFunction = EmbededResource.FormCustomValidationFunction;
          }
          else bv = CreateRequiredFieldValidator(validator, inputControl, label + suffix, formName, inputType);
          // The container is marked "required" whichever kind of validator was built for it.
          AddClass(div, "required");
        }
        //create the regular expression validator for the input control
        else if (type == ControlType.RegularExpressionValidator)
        {
          bv = CreateRegExValidator(validator, inputControl, label + suffix, formName, inputType);
        }
        //create the custom validator for the input control
        else if (type == ControlType.CustomValidator)
        {
          bv = CreateCustomValidator(validator, inputControl, label + suffix, formName, inputType);
        }

        if (bv != null)
        {
          div.Controls.Add(bv);
          // Each validator attaches to the last FormField in the list, so the caller must add the
          // field's own FormField before calling this. In the password and e-mail pairs, both
          // calls attach to the confirmation entry, because it was added last.
          if (formFields.Count > 0) formFields.Last().AddFieldValidator(bv, type);
        }
      }
    }

    /// <summary>
    /// Creates a required field validator for the input control.
    /// </summary>
    public RequiredFieldValidator CreateRequiredFieldValidator(Control controlToValidate, string label, string validationGroup, string inputType, 
                                                              string text, string errorMessage, string display)
    {
      XElement validatorElement = new XElement("RequiredFieldValidator");
      validatorElement.SetAttributeValue("Text", text);
      validatorElement.SetAttributeValue("ErrorMessage", errorMessage);
      validatorElement.SetAttributeValue("Display", display);

      RequiredFieldValidator rfv = CreateRequiredFieldValidator(validatorElement, controlToValidate, label, validationGroup, inputType);

      return rfv;
    }

    /// <summary>
    /// Creates a required field validator for the input control.
    /// </summary>
    /// <param name="field">A validator element of a Formsy field of type RequiredFieldValidator defined in the xml for the Formsy.</param>
    /// <param name="controlToValidate">The input control (TextBox, DropDownList, etc.), whose value will be validated.</param>
    /// <param name="label">The name of the input control, used in establishing the ID attribute of the validator.</param>
    /// <param name="validationGroup">The name of the Formsy the input control belongs to.</param>
    /// <returns>A RequiredFieldValidator object with its corresponding settings for the input control.</returns>
    public RequiredFieldValidator CreateRequiredFieldValidator(XElement field, Control controlToValidate, string label, string validationGroup, string inputType)
    {
      RequiredFieldValidator rfv = (RequiredFieldValidator)CreateValidator(field, controlToValidate, new RequiredFieldValidator(), 
                                      ControlType.RequiredFieldValidator, label, validationGroup, inputType);
      return rfv;
    }

    /// <summary>
    /// Creates a regular expression validator for the input control.
    /// </summary>
    /// <param name="field">A validator element of a Formsy field of type RegularExpressionValidator defined in the xml for the Formsy</param>
    /// <param name="controlToValidate">The input control (TextBox, DropDownList, etc.), whose value will be validated.</param>
    /// <param name="label">The name of the input control, used in establishing the ID attribute of the validator.</param>
    /// <param name="validationGroup">The name of the Formsy the input control belongs to.</param>
    /// <returns>A RegularExpressionValidator object with its corresponding settings for the input control.</returns>
    public RegularExpressionValidator CreateRegExValidator(XElement field, Control controlToValidate, string label, string validationGroup, string inputType)
    {
      RegularExpressionValidator rev = (RegularExpressionValidator)CreateValidator(field, controlToValidate, 
                                        new RegularExpressionValidator(), ControlType.RegularExpressionValidator, label, validationGroup, inputType);

      string validationExpression = field.Attribute("ValidationExpression").Value;
      rev.ValidationExpression = validationExpression;

      return rev;
    }

    /// <summary>
    /// Creates a custom validator for the input control.
    /// </summary>
    /// <param name="field">A validator element of a Formsy field of type CustomValidator defined in the xml for the Formsy</param>
    /// <param name="controlToValidate">The input control (TextBox, DropDownList, etc.), whose value will be validated.</param>
    /// <param name="label">The name of the input control, used in establishing the ID attribute of the validator.</param>
    /// <param name="validationGroup">The name of the Formsy the input control belongs to.</param>
    /// <returns>A CustomValidator object with its corresponding settings for the input control.</returns>
    public CustomValidator CreateCustomValidator(XElement field, Control controlToValidate, string label, string validationGroup, string inputType)
    {
      CustomValidator cv = (CustomValidator)CreateValidator(field, controlToValidate, new CustomValidator(), 
                            ControlType.CustomValidator, label, validationGroup, inputType);

      return cv;
    }

    /// <summary>
    /// Creates a compare validator for the input control.
    /// </summary>
    /// <param name="field">A validator element of a Formsy field of type CompareValidator.</param>
    /// <param name="controlToValidate">The input control whose value will be validated.</param>
    /// <param name="label">The name of the input control, used in establishing the ID attribute of the validator.</param>
    /// <param name="validationGroup">The name of the Formsy the input control belongs to.</param>
    /// <param name="controlToCompare">The ID of the control the value is compared against.</param>
    /// <returns>A CompareValidator object with its corresponding settings for the input control.</returns>
    public CompareValidator CreateCompareValidator(XElement field, Control controlToValidate, string label, string validationGroup, string inputType, string controlToCompare)
    {
      CompareValidator cv = (CompareValidator)CreateValidator(field, controlToValidate, new CompareValidator(),
                             ControlType.CompareValidator, label, validationGroup, inputType);
      cv.ControlToCompare = controlToCompare;

      return cv;
    }

    /// <summary>
    /// Creates a validation summary for the form.
    /// </summary>
    /// <param name="validationGroup">The name of the Formsy the summary belongs to.</param>
    /// <param name="enabled">"true" or "false", whether the summary is enabled.</param>
    /// <returns>The requested ValidationSummary object.</returns>
    public ValidationSummary CreateValidationSummary(string validationGroup, string enabled)
    {
      // bool.Parse accepts only "true" or "false", in any case, and throws on anything else,
      // including null.
      return new ValidationSummary()
      {
        ID = ControlBuilderHelper.CreateId(ControlType.ValidationSummary, validationGroup),
        ValidationGroup = validationGroup,
        Enabled = bool.Parse(enabled)
      };
    }

    /// <summary>
    /// A grouped set of properties common across all validators, including information for the validation summary and client-side validation.
    /// </summary>
    /// <param name="x">A validator element of one of Formsy's validator fields defined in the xml for the Formsy.</param>
    /// <param name="controlToValidate">The input control being validated.</param>
    /// <param name="validator">An object inheriting from BaseValidator that will be populated with the submitted values.</param>
    /// <param name="type">The name of the html type of validator you want to create (RequiredFieldValidator, etc.).</param>
    /// <param name="label">The label of the input control.</param>
    /// <param name="validationGroup">The name of the form the input control belongs to.</param>
    /// <param name="inputType">The name of the field (Textbox, DropDownList, etc.)</param>
    /// <returns>An object inheriting from BaseValidator, i.e. RequiredFieldValidator and populated with the required submitted values.</returns>
    protected BaseValidator CreateValidator(XElement x, Control controlToValidate, BaseValidator validator, string type, 
                                         string label, string validationGroup, string inputType)
    {
      validator.ID = ControlBuilderHelper.CreateId(type, label);
      // ControlToValidate is set only for types that can be server-validated. Other types rely on
      // the custom client function.
      if (ControlType.CanServerValidate(inputType))
        validator.ControlToValidate = controlToValidate.ClientID;

      validator.ValidationGroup = validationGroup;
      // A missing Text or ErrorMessage attribute keeps the validator's existing value.
      validator.Text = x.HasAttribute("Text") ? x.GetText() : validator.Text;
      validator.ErrorMessage = x.HasAttribute("ErrorMessage") ? x.Attribute("ErrorMessage").Value : validator.ErrorMessage;

      string displayType = (x.HasAttribute("Display")) ? x.Attribute("Display").Value : String.Empty;
      // Any Display value other than these three exact, case-sensitive strings leaves the
      // validator's default display.
      if (displayType == "Dynamic") validator.Display = ValidatorDisplay.Dynamic;
      else if (displayType == "Static") validator.Display = ValidatorDisplay.Static;
      else if (displayType == "None") validator.Display = ValidatorDisplay.None;

      return validator;
    }

    /// <summary>
    /// Creates a generic ASP.NET Control.
    /// </summary>
    /// <param name="name">The name</param>
    /// <param name="control">The generic control to set the ID of (For a more specific purpose, see <see cref="CreateButton"/>, <see cref="CreateLabel"/>, <see cref="CreateTextBox"/>, and <see cref="CreateListControl"/>)</param>
    /// <param name="type">The ControlType.</param>
    /// <param name="suffix">a value appended to the Label name and ID (used when building password or email fields with a verification component).</param>
    /// <returns>The requested ASP.NET control object.</returns>
    protected Control CreateControl(string name, Control control, string type, string suffix)
    {
      // The ID is built from the type, the name and the suffix, so the two boxes of a pair get
      // different IDs.
      string id = ControlBuilderHelper.CreateId(type, name + suffix);
      control.ID = id;
      return control;
    }

    protected Control CreateITextControl(string name, ITextControl control, string type, string suffix)
    {
      string id = ControlBuilderHelper.CreateId(type, name + suffix);
      // The label's text is the name, plus a space and the suffix when there is one. For example,
      // "Password" with "Confirm" gives "Password Confirm".
      string text = !String.IsNullOrEmpty(suffix) ? name + " " + suffix : name;
      ((Control)control).ID = id;
      control.Text = text;
      return (Control)control;
    }

    /// <summary>
    /// Creates a button with the provided ID and text value.
    /// </summary>
    /// <param name="id">The full ID of the button including the name of the button and it's ControlType (i.e. submit1, clear1).</param>
    /// <param name="text">The text value to be displayed on the button.</param>
    /// <returns>The requested ASP.NET Button object.</returns>
    protected Button CreateButton(string id, string text)
    {
      var button = new Button();
      // The ID is lower-cased. For the file upload's clear button, this means ControlType.Button
      // plus the upload control's ID, in lower case.
      button.ID = id.ToLower();
      button.Text = text;

      return button;
    }

    /// <summary>
    /// Creates an ASP.NET ListControl with the appropriate items and settings.
    /// </summary>
    /// <param name="field">A field element of a Formsy from XML.</param>
    /// <param name="lc">An ASP.NET ListControl object, typically a RadioButtonList, DropDownList, or CheckBoxList.</param>
    /// <param name="type">The input control type.</param>
    /// <returns>The requested ASP.NET ListControl object, fully bound and ready to operate as desired.</returns>
    protected ListControl CreateListControl(XElement field, ListControl lc, string type)
    {
      lc.ID = ControlBuilderHelper.CreateId(type, field.GetName());
      IEnumerable<XElement> items = field.Descendants("Item");
      // Items written inline in the field take precedence, and a provider is consulted only when
      // there are none.
      if (items.Count() > 0)
      {
        foreach (var item in items)
        {
          string itemText = item.GetText();
          // Every Item must carry a Value attribute.
          string itemValue = item.Attribute("Value").Value;
          lc.Items.Add(new ListItem(itemText, itemValue));
        }
        return lc;
      }

      //if the items are not directly in the field element, check for a provider
      XElement providerElement = field.Descendants("Provider").SingleOrDefault();
      if (providerElement != null)
      {
        //get the name of the provider to call
        string providerName = providerElement.Attribute("Name").Value;

        //retrieve the list items from the provider's GetListItems method and add them to the list control
        List<XElement> parameters = providerElement.Descendants("Parameter").ToList();

        // The Name attribute selects the provider from the configured collection. The provider
        // receives the Parameter elements unchanged.
        List<ListItem> listItems = DataSourceProviderManager.Providers[providerName].GetListItems(parameters);
        listItems.ForEach(x => lc.Items.Add(x));
      }
      return lc;
    }
    #endregion

    #region Add Methods

    /// <summary>
    /// Adds a client resource to the page's header.
    /// </summary>
    /// <param name="resource">The string representing the name of the embedded resource, such as the Styles.css in Formsy.Core.Resources namespace/container.</param>
    public void AddResource(string resource, ResourceType type)
    {
      // Assumes the current handler is a Page with a server-side head element, because the tag is
      // added to page.Header.
      Page page = (Page)System.Web.HttpContext.Current.CurrentHandler;
      string url = page.ClientScript.GetWebResourceUrl(GetType(), resource);
      var literal = new Literal();
      // Styles are emitted as a link tag and everything else as a script tag.
      if (type == ResourceType.Style) literal.Text = "<link type='text/css' rel='stylesheet' href='" + url + "' />";
      else literal.Text = "<script type=\"text/javascript\" src=\"" + url + "\"></script>";

      page.Header.Controls.Add(literal);
    }

    /// <summary>
    /// Inserts the special FormsyEntryId field to house unique identifiers for edited Formsies
    /// </summary>
    /// <param name="div">The HtmlGenericControl that will hold the field once created</param>
    public void CreateEntryUpdateField(HtmlGenericControl div, List<FormField> formFields)
    {
      // The field's Name sets the hidden field's ID. It is registered with no label so that it is
      // submitted with the other fields.
      XElement field = new XElement(ClientStrings.Default.FormsyEntryId);
      field.SetAttributeValue("Name", "FormsyEntryId");
      field.SetAttributeValue("Value", String.Empty);
      var hf = CreateHiddenField(field.GetName(), field.GetValue());
      div.Controls.Add(hf);
      formFields.Add(new FormField(hf.ID, ClientStrings.Default.FormsyEntryId, hf, null, ControlType.HiddenField, false));
    }

    /// <summary>
    /// Adds an HTML class attribute to the control or element provided.
    /// </summary>
    /// <param name="control">The HtmlControl which will have the class added.</param>
    /// <param name="cssClass">The class(es) to be added to the control.</param>
    public void AddClass(HtmlControl control, string cssClass)
    {
      string currentClass = control.Attributes["class"];
      // Classes are appended with a single space. For example, "field" plus "required" gives
      // "field required".
      if (string.IsNullOrEmpty(currentClass)) control.Attributes["class"] = cssClass;
      else control.Attributes["class"] = currentClass + " " + cssClass;
    }

    /// <summary>
    /// Takes the class assigned to a div containing a control and inserts a class representing the type of control followed by the control name.
    /// </summary>
    /// <param name="div">The container control.</param>
    /// <param name="cssClass">The class of the control within the containing div.</param>
    public void AddTypeAsClass(HtmlGenericControl div, string cssClass)
    {
      if (div.Attributes["class"] == null)
      {
        AddClass(div, cssClass);
      }
      else
      {
        // Splitting always yields at least one entry, so the list is never empty here.
        var classes = div.Attributes["class"].Split(" ".ToCharArray()).ToList();
        if (classes.Count == 0)
        {
          //This should never occur.  Even non-existent class attributes return at least one class
          div.Attributes["class"] = cssClass.Flatten();
        }
        else if (classes.Count == 1)
        {
          //If there's only one class - then it must be a field class (e.g. .field, .checkBoxList etc)
          //We can then add the container type
          div.Attributes["class"] = div.Attributes["class"] + " " + cssClass.Flatten();
        }
        else if (classes.Count >= 2)
        {
          //The assumption here being that we were passed at least one class that wasn't part of the class for
          //the containing div - the one the field is contained in.  The only way that's the case is if the class
          //for the field is derived from a field identifier, i.e. the type identifier "email", "password", or "datepicker"
          classes.Insert(1, cssClass.Flatten());
          // The new class goes in at position 1. For example, "field password" with "textbox"
          // becomes "field textbox password".
          div.Attributes["class"] = String.Join(" ", classes.ToArray());
        }
      }
    }

    /// <summary>
    /// Creates an HTML element of the given type holding the supplied text and adds it to the container.
    /// </summary>
    /// <param name="container">An existing container the new element is added to.</param>
    /// <param name="name">The element name, added as a CSS class.</param>
    public Control AddEnclosedLiteral(HtmlGenericControl container, string controlType, string name, string text, string cssClass)
    {
      var enclosure = CreateHtmlControl(controlType, name, cssClass);
      var literal = new LiteralControl(text);
      enclosure.Controls.Add(literal);
      container.Controls.Add(enclosure);

      return enclosure;
    }

    public void AddFormsyLogo()
    {
      Page page = (Page)System.Web.HttpContext.Current.CurrentHandler;
      // The logo script file is registered before the startup call to InsertLogoLink that runs
      // after it.
      page.ClientScript.RegisterClientScriptResource(GetType(), "Formsy.Core.Resources.Scripts.formsy.csv.js");
      page.ClientScript.RegisterStartupScript(GetType(), "FormsyLogoLink", "InsertLogoLink();", true);

      var js = new StringBuilder();
      js.AppendLine("(function(){");
      // The page must contain an element with the id formsyLogo for this startup script to set its
      // background.
      js.AppendLine("var logo = document.getElementById('formsyLogo');");
      js.Append("\tlogo.style.background='white url(\"");
      js.Append(page.ClientScript.GetWebResourceUrl(GetType(), EmbededResource.AdminLogoImage));
      js.AppendLine("\")';");
      js.AppendLine("})();");
      page.ClientScript.RegisterStartupScript(GetType(), "FormsyLogo", js.ToString(), true);
    }

    #endregion
  }
}
