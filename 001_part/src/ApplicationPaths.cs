using System.IO;

/// <summary>
/// Folders the program uses.
/// </summary>
internal static class ApplicationPaths
{
    /// <summary>
    /// The program's own folder, ending with a separator. The settings file lives here.
    /// </summary>
    internal static string ConfigDirectory
    {
        get { return Path.GetDirectoryName(typeof(ApplicationPaths).Assembly.Location) + Path.DirectorySeparatorChar; }
    }
}
