/*
 * Abstract contract for filling the built form fields with initial values from an XML element of
 * parameters.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Xml.Linq;
using Formsy.Common;

namespace Formsy.Providers.PrePopulate
{
    public abstract class PrePopulateProvider:ProviderBase
    {
        public abstract void PrePopulate(List<FormField> formFields, XElement parameters);
    }
}
