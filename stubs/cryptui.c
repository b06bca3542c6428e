/*
 * Stand-in for Windows' CryptUI.dll certificate dialog.
 *
 * Mono maps DllImport("CryptUI.dll") to libCryptUI.so on LD_LIBRARY_PATH.
 * CryptUIDlgViewCertificate shows no dialog: it reads the view-info structure
 * as the program declares CertificateViewInfo, reports in one line the title
 * and the flags it was asked to show a certificate with (appended to the file
 * named by CRYPTUI_REPORT, else written to stderr) and returns TRUE.  With no
 * certificate context it reports nothing and returns FALSE.
 */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The leading members of CertificateViewInfo, natural alignment; the rest is not read. */
typedef struct {
    int32_t StructSize;
    void *ParentWindow;
    int32_t Flags;
    const uint16_t *Title;          /* UTF-16, as UnmanagedType.LPWStr */
    const void *CertificateContext;
} ViewInfo;

__attribute__((visibility("default")))
int CryptUIDlgViewCertificate(const ViewInfo *info, int *pfPropertiesChanged)
{
    char title[512] = "";

    if (!info || !info->CertificateContext)
        return 0;
    if (info->Title) {
        size_t n = 0;
        while (info->Title[n])
            n++;
        char *in = (char *)info->Title, *out = title;
        size_t inLeft = n * 2, outLeft = sizeof title - 1;
        iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
        iconv(cd, &in, &inLeft, &out, &outLeft);
        iconv_close(cd);
        *out = '\0';
    }

    const char *path = getenv("CRYPTUI_REPORT");
    FILE *f = path ? fopen(path, "a") : NULL;
    fprintf(f ? f : stderr, "CryptUIDlgViewCertificate: asked to show a certificate, title \"%s\", flags 0x%x\n",
            title, (unsigned)info->Flags);
    if (f)
        fclose(f);
    if (pfPropertiesChanged)
        *pfPropertiesChanged = 0;
    return 1;
}
