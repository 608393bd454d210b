/*
 * Provides helpers for reading field attributes from XML elements and for formatting strings, plus
 * FormsyFile, which holds one uploaded file's field name, bytes and extension. Attribute lookups
 * come in two kinds: GetName, GetValue and GetAttributeOrDefault return null when the attribute is
 * missing, while GetFieldType, GetText and GetLabel read Value directly and throw when it is
 * absent.
 */
using System.Xml.Linq;
using System.Web.UI;
using System;

namespace Formsy.Common
{
    public class FormsyFile
    {
        public string FieldName;
        public byte[] Bytes;
        public string[] ValidExtensions;
        public string Extension;
        public string Filename;

        /// <summary>
        /// Only the field name, bytes and extension are set here, so ValidExtensions and Filename
        /// stay null until assigned.
        /// </summary>
        public FormsyFile(string fieldName, byte[] bytes,string extension) 
        {
            FieldName = fieldName;
            Bytes = bytes;
            Extension = extension;
        }
    }

    public static class Extensions
    {
        public static string GetFieldType(this XElement field) 
        {
            return field.Attribute("Type").Value;
            
        }
        /// <summary>
        /// Checks for the attribute through HasAttribute before reading it, so a missing attribute
        /// gives null instead of an exception.
        /// </summary>
        public static string GetAttributeOrDefault(this XElement field, string name)
        {
            return HasAttribute(field, name) ? field.Attribute(name).Value : null;
        }

        public static string GetName(this XElement field)
        {
            return GetAttributeOrDefault(field, "Name");
        }

        public static string GetValue(this XElement field)
        {
            return GetAttributeOrDefault(field, "Value");
        }

        public static string GetText(this XElement field)
        {
            return field.Attribute("Text").Value;
        }

        public static string GetLabel(this XElement field)
        {
            return field.Attribute("Label").Value;
        }

        public static bool HasAttribute(this XElement x, string name)
        {
            return x.Attribute(name) != null;
        }

        /// <summary>
        /// Lowercases and strips ordinary spaces only, so "Date Of Birth" becomes "dateofbirth"
        /// while tabs and other whitespace remain.
        /// </summary>
        public static string Flatten(this string s) 
        {
            return s.ToLower().Replace(" ", string.Empty);
        }

        /// <summary>
        /// An empty array gives an empty string.
        /// </summary>
        public static string ToCommaDelimited(this string[] array) 
        {
            return string.Join(", ", array);
            
        }

    }
}
