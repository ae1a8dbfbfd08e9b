// Stand-in for the string decoder that the obfuscator puts into the real build. The hidden strings
// stay hidden: the text comes back unchanged, and nothing here decodes it.
namespace Obsalin
{
    public static class Module1
    {
        public static string SERT(string text, int key) => text;
    }
}
