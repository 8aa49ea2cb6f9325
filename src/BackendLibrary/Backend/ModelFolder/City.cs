/*
 * A plain city record with a numeric id and a name; it carries no serialization attributes.
 */
namespace BackendLibrary.Backend.ModelFolder
{
    public class City
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
