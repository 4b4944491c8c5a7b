/* Stand-in for Windows' kernel32 LoadLibrary (README: stubs/native): the string table it would
   open is user32's stand-in, so any non-null handle does. */
static int handle;

void *LoadLibrary(const char *fileName)
{
    (void)fileName;
    return &handle;
}
