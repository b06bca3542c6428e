/// <summary>
/// The program's hidden strings. The text behind each id is not held here: every id gives the
/// same placeholder, its decimal text followed by "|*", which every caller accepts (as a control
/// name, resource key, file name, settings key, status text or file-dialog filter).
/// </summary>
internal static class StringTable
{
    internal static string Get(int id)
    {
        return id + "|*";
    }
}
