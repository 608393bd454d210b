/*
 * Applies culture-specific text to built form fields, using an XML element of Field entries that
 * set labels, validator error messages and regular-expression patterns. Each method walks the
 * Field descendants, finds the one FormField with the same name, and takes the Region child whose
 * Name attribute equals the current UI culture name, such as en-US, through GetRegionalizedValue
 * and GetRegion. Because every step is virtual, subclasses can change how fields are matched or
 * how a region is chosen. The typed collection for these providers is declared here as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Formsy.Common;
using Formsy.Config;

namespace Formsy.Providers.Regionalization
{
    public abstract class RegionalizationProvider : System.Configuration.Provider.ProviderBase
    {
        #region Public Methods
        
        public virtual void RegionalizeLabels(List<FormField> formFields, XElement x)
        {
            var regionalizedFields = x.Descendants("Field");

            foreach (var field in regionalizedFields)
            {
                // Single throws when no built field, or more than one, has this name, so each
                // Field in the XML must match exactly one form field.
                var formField= formFields.Where(c => c.FieldName == field.GetName()).Single();
                // Each Field needs exactly one Label, whose Region children hold the per-culture
                // texts.
                var regions = field.Descendants("Label").Single().Descendants("Region");
                // This throws when no Region matches the current culture, so each label needs an
                // entry for every culture in use.
                formField.Label.Text = GetRegionalizedValue(regions);
            }
        }

        public virtual void RegionalizeValidationMessages(List<FormField> formFields, XElement xml)
        {
            var regionalizedFields = xml.Descendants("Field");

            foreach (var field in regionalizedFields)
            {
                // As with labels, each Field must match exactly one built form field by name.
                var formField= formFields.Where(x => x.FieldName == field.GetName()).Single();
                var validators = field.Descendants("Validator");
                
                foreach (var validator in validators)
                {
                    // Every Validator element needs a Type attribute; reading Value on a missing
                    // attribute throws NullReferenceException.
                    var type = validator.Attribute("Type").Value;
                    // Takes the first validator of this type on the field, or null when it has
                    // none.
                    var validationControl = formField
                        .Validators
                        .Where(x => x.Type == type)
                        .Select(x => (BaseValidator)x.Control).FirstOrDefault();
                    var validationMessage = validator.Descendants("ValidationMessage").FirstOrDefault();

                    //because not all validators have validation messages, nor every field a validator of this type
                    if (validationMessage != null && validationControl != null)
                        validationControl.ErrorMessage = GetRegionalizedValue(validationMessage.Descendants("Region"));
                }
            }
        }

        public virtual void RegionalizeRegex(List<FormField> formFields, XElement xml)
        {
            var regionalizedFields = xml.Descendants("Field");

            foreach (var field in regionalizedFields)
            {
                var formField= formFields.Where(x => x.FieldName == field.GetName()).Single();
                // Only the first regular-expression Validator entry in each Field is used; null
                // skips the field.
                var validators = field.Descendants("Validator").Where(x => x.Attribute("Type").Value == ControlType.RegularExpressionValidator).FirstOrDefault();

                if (validators != null)
                {                
                    // Matches by control type rather than by the Type string, and Single throws
                    // unless the field holds exactly one RegularExpressionValidator.
                    var validationControl = formField
                        .Validators
                        .Where(x => !((x.Control as RegularExpressionValidator) == null))
                        .Single();
                    // The Validator entry must contain exactly one RegularExpression element.
                    var regions = validators.Descendants("RegularExpression").Single().Descendants("Region");

                    if (regions != null)
                        ((RegularExpressionValidator)validationControl.Control).ValidationExpression = GetRegionalizedValue(regions);
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the text of the one Region whose Name equals GetRegion(); zero or several
        /// matches throw InvalidOperationException. E.g. with Regions en-US and fr-FR and the
        /// culture fr-FR, the fr-FR text is returned.
        /// </summary>
        protected virtual string GetRegionalizedValue(IEnumerable<XElement> regions)
        {
            return regions.Where(x => x.Attribute("Name").Value == GetRegion())
                          .Select(x => x.Value)
                          .Single();
        }

        /// <summary>
        /// The choice follows the thread's CurrentUICulture, e.g. en-US.
        /// </summary>
        protected virtual string GetRegion()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        #endregion
    }

    /// <summary>
    /// Typed provider collection for regionalization providers; its indexer returns null for an
    /// unknown name.
    /// </summary>
    public class RegionalizationProviderCollection : System.Configuration.Provider.ProviderCollection
    {
        new public RegionalizationProvider this[string name]
        {
            get
            {
                return (RegionalizationProvider)base[name];
            }
        }

        #region Constructor

        public RegionalizationProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
