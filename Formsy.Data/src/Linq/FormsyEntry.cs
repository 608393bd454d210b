/*
 * Maps one FormsyEntry row, a single submission of a form: a database-assigned id, the form's id,
 * created and updated times, and an Xml snapshot. The formId constructor gives both times one
 * local clock reading.
 */
using System;
using System.Data.Linq.Mapping;
using Formsy.Data.Interfaces;

namespace Formsy.Data.Linq
{
    [Table(Name = "FormsyEntry")]
    public class FormsyEntry : IFormsyEntry
    {
        public FormsyEntry() { }

        public FormsyEntry(int formId)
        {
            FormId = formId;
            Created = DateTime.Now;
            Updated = Created;
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id { get; set; }

        [Column]
        public int FormId { get; set; }

        [Column]
        public DateTime Created { get; set; }

        [Column]
        public DateTime Updated { get; set; }

        [Column]
        public string Xml { get; set; }
    }
}
