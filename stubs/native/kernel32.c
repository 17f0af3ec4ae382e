/* Stand-in for Windows' kernel32 on Linux: only SetDllDirectory, which IntegracaoService calls
   around the integrator. The loader here needs no search folder, so it answers success. */
#include <stdint.h>

int SetDllDirectory(const uint16_t *path)
{
    (void)path;
    return 1;
}
