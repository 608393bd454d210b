/*
 * Names the control and validator types a form configuration can use as string values, and sorts
 * type names into groups by exact, case-sensitive string comparison. Both CanServerValidate and
 * IsNonStandardField test their argument against these fields, so a name that is not listed always
 * falls to the default branch.
 */
namespace Formsy.Config
{
  public sealed class ControlType
  {
    /// <summary>
    /// The values mix lowercase markup element names with Pascal-case control names. Matching is
    /// case-sensitive, so callers must pass the exact spelling stored here.
    /// </summary>
    public static string Div = "div";
    public static string H3 = "h3";
    public static string Label = "label";
    public static string FieldSet = "fieldSet";
    public static string Link = "link";
    public static string Span = "span";
    public static string Button = "Button";
    public static string TextBox = "TextBox";
    public static string CheckBox = "CheckBox";
    public static string DropDownList = "DropDownList";
    public static string RadioButton = "RadioButton";
    public static string TextArea = "TextArea";
    public static string HiddenField = "HiddenField";
    public static string CheckBoxList = "CheckBoxList";
    public static string RadioButtonList = "RadioButtonList";
    public static string FileUpload = "FileUpload";
    public static string DatePicker = "DatePicker";
    public static string PasswordField = "PasswordField";
    public static string PasswordPair = "PasswordPair";
    public static string Literal = "Literal";
    public static string CustomField = "CustomField";
    public static string EmailPair = "EmailPair";

    /// <summary>
    /// Validator type names, kept apart from the input and layout controls above.
    /// </summary>
    public static string ValidationSummary = "ValidationSummary";
    public static string CompareValidator = "CompareValidator";
    public static string RangeValidator = "RangeValidator";
    public static string RequiredFieldValidator = "RequiredFieldValidator";
    public static string RegularExpressionValidator = "RegularExpressionValidator";
    public static string CustomValidator = "CustomValidator";

    /// <summary>
    /// Returns false only for CheckBox, RadioButton and CheckBoxList. Every other string gives
    /// true, including null, an empty string and "checkbox", which differs from the stored value in
    /// case.
    /// </summary>
    public static bool CanServerValidate(string inputType)
    {
      if (inputType == ControlType.CheckBox ||
        inputType == ControlType.RadioButton ||
        inputType == ControlType.CheckBoxList)
        return false;
      else
        return true;
    }

    /// <summary>
    /// Returns true only for these six types. Any other value, null included, gives false.
    /// </summary>
    public static bool IsNonStandardField(string fieldType)
    {
      if (fieldType == ControlType.PasswordPair ||
        fieldType == ControlType.FileUpload ||
        fieldType == ControlType.DatePicker ||
        fieldType == ControlType.Literal ||
        fieldType == ControlType.CustomField ||
        fieldType == ControlType.EmailPair)
        return true;
      else
        return false;
    }
  }
}
