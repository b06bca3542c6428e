/*
 * Stand-in for Windows' CryptUI.dll certificate dialog.
 *
 * Mono maps DllImport("CryptUI.dll") to libCryptUI.so on LD_LIBRARY_PATH.
 * CryptUIDlgViewCertificate shows nothing: it reports in one line that it was
 * asked to show a certificate (appended to the file named by CRYPTUI_REPORT,
 * else written to stderr) and returns TRUE.
 */
#include <stdio.h>
#include <stdlib.h>

__attribute__((visibility("default")))
int CryptUIDlgViewCertificate(const void *pCertViewInfo, int *pfPropertiesChanged)
{
    const char *path = getenv("CRYPTUI_REPORT");
    FILE *f = path ? fopen(path, "a") : NULL;

    (void)pCertViewInfo;
    fprintf(f ? f : stderr, "CryptUIDlgViewCertificate: asked to show a certificate\n");
    if (f)
        fclose(f);
    if (pfPropertiesChanged)
        *pfPropertiesChanged = 0;
    return 1;
}
