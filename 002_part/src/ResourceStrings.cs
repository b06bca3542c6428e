namespace Cryptware.NCryptoki
{
    /// <summary>
    /// The library's hidden strings. The text behind each id is not held here: every id gives the
    /// same placeholder, its decimal text.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(int id)
        {
            return id.ToString();
        }
    }
}
