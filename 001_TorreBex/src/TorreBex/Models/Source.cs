/*
 * The source name of an article, filled when its JSON is read.
 */
namespace TorreBex.Models
{
    public class Source
    {
        public string Name { get; set; }
    }
}
