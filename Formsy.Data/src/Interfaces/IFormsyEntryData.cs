/*
 * One named value inside an entry, linked to it by EntryId.
 */
namespace Formsy.Data.Interfaces
{
    public interface IFormsyEntryData
    {
        int Id { get; set; }
        int EntryId { get; set; }
        string Name { get; set; }
        string Value { get; set; }
        
    }
}
