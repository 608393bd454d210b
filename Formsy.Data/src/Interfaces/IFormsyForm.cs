/*
 * A named form whose Fields holds its known field names, joined by commas.
 */
namespace Formsy.Data.Interfaces
{
    public interface IFormsyForm
    {
        int Id { get; set; }
        string Name { get; set; }
        string Fields { get; set; }
        
    }
}
