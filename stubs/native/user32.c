/* Stand-in for Windows' user32 LoadString (README: stubs/native). It gives the message-box button
   captions of string ids 800..810, in English as Mono's own message boxes label their buttons. */
#include <string.h>

static const char *captions[] = {
    "OK", "Cancel", "&Abort", "&Retry", "&Ignore", "&Yes", "&No",
    "&Close", "&Help", "&Try Again", "&Continue"
};

int LoadString(void *instance, unsigned int id, char *buffer, int bufferMax)
{
    (void)instance;
    if (id < 800 || id > 810 || buffer == NULL || bufferMax <= 0)
        return 0;
    strncpy(buffer, captions[id - 800], bufferMax - 1);
    buffer[bufferMax - 1] = '\0';
    return (int)strlen(buffer);
}
