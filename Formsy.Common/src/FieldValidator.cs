/*
 * Records a validator control under its id together with a type string. FormName is not set by the
 * constructor, so it stays null until assigned.
 */
using System;
using System.Web.UI;

namespace Formsy.Common
{
    public class FieldValidator
    {
        public string Id;
        public string FormName;
        public string Type;
        public Control Control; 

        public FieldValidator(string id, Control control, string type) 
        {
            Id = id;
            Control = control;
            Type = type;
        }
    }
}
