/*
 * Contract for one stored submission: its form, creation and update times, and an XML copy of its
 * values.
 */
using System;

namespace Formsy.Data.Interfaces
{
    public interface IFormsyEntry
    {
        int Id { get; set; }
        int FormId { get; set; }
        DateTime Created { get; set; }
        DateTime Updated { get; set; }
        string Xml { get; set; }
        
    }
}
