/*
 * Represents one form field: its id, data name, input control, label, type string and attached
 * validators. Value reads the control's current input by comparing Type with the ControlType
 * constants and casting Control to the matching web control, so Type and Control must agree. The
 * first constructor sets IgnoreData, and the second sets ValidExtensions instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Formsy.Common
{
    public class FormField
    {
        public string Id;
        public string FieldName;
        public Label Label;
        public string Type;
        public bool IgnoreData;
        public Control Control;
        public string[] ValidExtensions;
        /// <summary>
        /// Initialised to an empty list so that AddFieldValidator can append to it without a null
        /// check.
        /// </summary>
        public List<FieldValidator> Validators = new List<FieldValidator>();
        public string Value
        {
            get 
            {
                // Types that match no branch, and whose control is not a TextBox, return this
                // empty string.
                string value = string.Empty;

                // Each branch uses an as cast and then reads a member of the result, so Control
                // must be the type that its branch expects. CheckBox and RadioButton give "True"
                // or "False". CheckBoxList joins its selected values, so selecting "a" and "c"
                // gives "a, c", and selecting nothing gives an empty string.
                if (Type == Config.ControlType.TextBox 
                    || Type == Config.ControlType.TextArea
                    || Type == Config.ControlType.EmailPair
                    || Type == Config.ControlType.PasswordField
                    || Type == Config.ControlType.PasswordPair
                    || Type == Config.ControlType.DatePicker)
                { value = (Control as TextBox).Text; }

                else if (Type == Config.ControlType.CheckBox 
                         || Type == Config.ControlType.RadioButton)
                { value = (Control as CheckBox).Checked.ToString(); }

                else if (Type == Config.ControlType.HiddenField)
                { value = (Control as HiddenField).Value; }

                else if (Type == Config.ControlType.DropDownList)
                { value = (Control as DropDownList).SelectedValue; }

                else if (Type == Config.ControlType.CheckBoxList) 
                { value = (Control as CheckBoxList).Items.Cast<ListItem>().Where(x=> x.Selected).Select(x=> x.Value).ToArray().ToCommaDelimited();  }

                else if (Type == Config.ControlType.RadioButtonList)
                { value = (Control as RadioButtonList).SelectedValue; }

                else if (Control is TextBox)
                { value = (Control as TextBox).Text; }

                return value;
            }
        }
        
        public FormField(string id, string fieldName, Control control, Label label, string type, bool ignoreData) 
        {
            Id = id;
            FieldName = fieldName;
            Control = control;
            Label = label;
            Type = type;
            IgnoreData = ignoreData;
        }

        public FormField(string id, string fieldName, Control control, Label label, string type, string[] validExtensions) 
        {
            Id = id;
            FieldName = fieldName;
            Control = control;
            Label = label;
            Type = type;
            ValidExtensions = validExtensions;

        }

        /// <summary>
        /// The validator's ID becomes the FieldValidator id, and the validator itself is stored as
        /// its Control.
        /// </summary>
        public void AddFieldValidator(BaseValidator val, string type) 
        {
            Validators.Add(new FieldValidator(val.ID, val, type));
        }
    }
}
