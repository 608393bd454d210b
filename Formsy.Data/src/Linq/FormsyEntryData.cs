using System.Data.Linq.Mapping;
using Formsy.Data.Interfaces;

namespace Formsy.Data.Linq
{
    /// <summary>
    /// Also serialized with XmlSerializer as an entry's snapshot, so it keeps a public
    /// parameterless constructor and no associations.
    /// </summary>
    [Table(Name = "FormsyEntryData")]
    public class FormsyEntryData : IFormsyEntryData
    {
        public FormsyEntryData() { }

        public FormsyEntryData(int entryId, string name, string value)
        {
            EntryId = entryId;
            Name = name;
            Value = value;
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id { get; set; }

        [Column]
        public int EntryId { get; set; }

        [Column(CanBeNull = false)]
        public string Name { get; set; }

        [Column]
        public string Value { get; set; }
    }
}
