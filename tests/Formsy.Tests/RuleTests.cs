/*
 * Calls the form-building helpers, the Formsy providers and the example site's validation provider
 * directly, outside any page, and checks each result against a known input. The regionalization
 * test changes the thread's UI culture and puts it back, and the file test writes into a fresh
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Formsy.Common;
using Formsy.Config;
using Formsy.Core;
using Xunit;

namespace Formsy.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, in each part, called as the controls call them.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ControlTypesSortFieldsAndValidators()
        {
            Assert.False(ControlType.CanServerValidate(ControlType.CheckBoxList));
            Assert.True(ControlType.CanServerValidate(ControlType.DropDownList));
            Assert.True(ControlType.IsNonStandardField(ControlType.EmailPair));
            Assert.False(ControlType.IsNonStandardField(ControlType.TextArea));
            // The expected id is the lowercased type name followed by the lowercased field name
            // with its space removed: TextBox and "First Name" give "textboxfirstname".
            Assert.Equal("textboxfirstname", ControlBuilderHelper.CreateId(ControlType.TextBox, "First Name"));
        }

        [Fact]
        public void FormFieldReadsTheValueByType()
        {
            var list = new CheckBoxList();
            list.Items.Add(new ListItem("A", "a") { Selected = true });
            list.Items.Add(new ListItem("B", "b"));
            list.Items.Add(new ListItem("C", "c") { Selected = true });

            // Of A, B and C only A and C are selected, so the value is their values joined by a
            // comma and space, with B left out.
            Assert.Equal("a, c", new FormField("l", "L", list, null, ControlType.CheckBoxList, false).Value);
            Assert.Equal("True", new FormField("c", "C", new CheckBox { Checked = true }, null, ControlType.CheckBox, false).Value);
            Assert.Equal("typed", new FormField("t", "T", new TextBox { Text = "typed" }, null, ControlType.CustomField, false).Value);
            Assert.Equal(string.Empty, new FormField("h", "H", new HtmlGenericControl("span"), null, ControlType.Literal, true).Value);
        }

        [Fact]
        public void ADatePickerNamedWithSpacesIsBuilt()
        {
            var fields = new List<FormField>();

            // The name "Date of birth" has spaces, yet the one field the builder adds must get an
            // id with them removed and lowercased.
            new ControlBuilder().CreateDatePicker("Date of birth", new HtmlGenericControl("div"), new HtmlGenericControl("div"), fields,
                "Form", new HtmlGenericControl("fieldset"), ControlType.RequiredFieldValidator, "*", "Please choose a date", "Dynamic", false);

            Assert.Equal("textboxdateofbirth", fields.Single().Id);
        }

        [Fact]
        public void TheSiteValidationProviderRefusesFormsItDoesNotExpect()
        {
            var provider = new FormsyExample.Web.Providers.MyValidation();
            var name = new FormField("n", "Name", new TextBox { Text = "Someone" }, null, ControlType.TextBox, false);
            var email = new FormField("e", "Email", new TextBox(), null, ControlType.TextBox, false);

            // The first argument is null here; the provider must refuse both a list with only a
            // name and one that adds an empty Email field.
            Assert.False(provider.Validate(null, new List<FormField> { name }, new Dictionary<string, string>()));
            Assert.False(provider.Validate(null, new List<FormField> { name, email }, new Dictionary<string, string>()));
        }

        [Fact]
        public void AddTypeAsClassPutsTheTypeSecond()
        {
            var builder = new ControlBuilder();
            var div = builder.CreateHtmlControl(ControlType.Div, "Password", "field");

            builder.AddTypeAsClass(div, "TextBox");

            // The lowercased type is expected second, after the "field" class and before the
            // lowercased control name.
            Assert.Equal("field textbox password", div.Attributes["class"]);
        }

        [Fact]
        public void RegionalizationFollowsTheExactUICulture()
        {
            var dictionary = XElement.Parse("<Dictionary><Field Name=\"Email\"><Label><Region Name=\"en-GB\">E-mail</Region>"
                + "<Region Name=\"fr-FR\">Courriel</Region></Label></Field></Dictionary>");
            var label = new Label();
            var fields = new List<FormField> { new FormField("e", "Email", new TextBox(), label, ControlType.TextBox, false) };
            var provider = new Formsy.Providers.Regionalization.StandardProvider();
            // Saved here and restored in finally so later tests don't run under fr-FR or fr-CA.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                provider.RegionalizeLabels(fields, dictionary);
                Assert.Equal("Courriel", label.Text);

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-CA");
                // The dictionary has only en-GB and fr-FR; fr-CA isn't matched to fr-FR, so the
                // call throws.
                Assert.Throws<InvalidOperationException>(() => provider.RegionalizeLabels(fields, dictionary));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void FileProvidersNameUploadsByEntryAndField()
        {
            // Ends in a separator because the expected paths below append file names to it
            // directly.
            string folder = Path.Combine(Path.GetTempPath(), "formsy-files-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            var standard = new List<FormsyFile> { new FormsyFile("Photo", new byte[] { 1, 2 }, "bin") };
            var images = new List<FormsyFile> { new FormsyFile("Photo", Site.Png(), "png") };

            new Formsy.Providers.FileSystem.StandardProvider().Save("Form", 42, standard, folder);
            new Formsy.Providers.FileSystem.ImageThumbnailProvider().Save("Form", 42, images, folder);

            // The name is entry id, underscore, field name, dot, extension: 42, Photo and bin give
            // 42_Photo.bin, and Filename becomes the full path.
            Assert.Equal(folder + "42_Photo.bin", standard.Single().Filename);
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(folder + "42_Photo.bin"));
            // The thumbnail provider adds a second file for field Photo_thumb, and both Filenames
            // here are bare names without the folder, unlike the standard provider's.
            Assert.Equal(new[] { "Photo=42_Photo.png", "Photo_thumb=42_Photo_thumb.png" }, images.Select(f => f.FieldName + "=" + f.Filename));
            Assert.True(File.Exists(folder + "42_Photo_thumb.png"));
        }

        [Fact]
        public void TheMailBodyHasOneLinePerValue()
        {
            var values = new Dictionary<string, string> { { "Name", "Ann" }, { "Size", "" } };

            // Each pair becomes "Key: value" plus a newline, and an empty value still gets its
            // line.
            Assert.Equal("Name: Ann\nSize: \n", new Formsy.Providers.Email.StandardProvider().GetValuesForEmail(values));
        }
    }
}
