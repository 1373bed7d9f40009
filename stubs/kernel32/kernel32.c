/*
 * Plain stand-in for the two Windows kernel32 calls that DuxburyTranslator's NativeMethods makes.
 * Built by gcc as a shared library named kernel32.dll; both calls succeed. Library search
 * folders are set by LD_LIBRARY_PATH here instead.
 */
#include <stdint.h>

int SetDefaultDllDirectories(uint32_t directoryFlags)
{
    (void)directoryFlags;
    return 1;
}

void *AddDllDirectory(const uint16_t *newDirectory)
{
    static int cookie;
    (void)newDirectory;
    return &cookie;
}
