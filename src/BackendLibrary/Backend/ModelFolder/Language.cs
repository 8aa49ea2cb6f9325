/*
 * A language as an id and a name, offered in message lists.
 */
namespace BackendLibrary.Backend.ModelFolder
{
    public class Language
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
