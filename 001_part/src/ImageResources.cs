/*
 * Each image accessor calls Blank, so every call returns a new Bitmap object rather than a shared
 * one. As a result, two calls to the same accessor give distinct instances, and a caller can
 * dispose its own image without affecting any other caller.
 */
using System.Drawing;

/// <summary>
/// The program's images. The art is missing: each one is a blank 16x16 placeholder.
/// </summary>
internal static class ImageResources
{
    private static Image Blank()
    {
        // Bitmap(int, int) creates a 16 by 16 image in the 32-bit ARGB pixel format.
        return new Bitmap(16, 16);
    }

    /// <summary>
    /// Each accessor returns a new image on every call, so nothing is cached between calls.
    /// </summary>
    internal static Image ErrorImage() { return Blank(); }
    internal static Image OkImage() { return Blank(); }
    internal static Image NotifyImage() { return Blank(); }
    internal static Image DeleteImage() { return Blank(); }
    internal static Image LibraryImage() { return Blank(); }
    internal static Image SetupImage() { return Blank(); }
    internal static Image ResetImage() { return Blank(); }
    internal static Image QuestionImage() { return Blank(); }
    internal static Image InfoImage() { return Blank(); }
    internal static Image SaveImage() { return Blank(); }
    internal static Image CertificateImage() { return Blank(); }
    internal static Image OpenImage() { return Blank(); }
    internal static Image ReinitializeImage() { return Blank(); }
    internal static Image RefreshImage() { return Blank(); }
    internal static Image LogoImage() { return Blank(); }
}
