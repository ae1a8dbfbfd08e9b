/*
 * Wraps an OlxUserData object in a single settable Data property.
 */
namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData Data { get; set; }
    }
}
