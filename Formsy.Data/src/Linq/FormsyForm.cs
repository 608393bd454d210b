/*
 * Maps one FormsyForm row: a database-assigned id, a required name, a creation time and a Fields
 * text column, which the tests show holding comma-separated field names such as B,A,C.
 */
using System;
using System.Data.Linq.Mapping;
using Formsy.Data.Interfaces;

namespace Formsy.Data.Linq
{
    [Table(Name = "FormsyForm")]
    public class FormsyForm : IFormsyForm
    {
        public FormsyForm() { }

        public FormsyForm(string name)
        {
            Name = name;
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id { get; set; }

        [Column(CanBeNull = false)]
        public string Name { get; set; }

        [Column]
        public string Fields { get; set; }

        [Column]
        public DateTime Created { get; set; }
    }
}
