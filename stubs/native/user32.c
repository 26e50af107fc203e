/* Stand-in for user32 GetForegroundWindow: no window is ever reported as the foreground one,
   matching Mono's MainWindowHandle of 0 for every process. */
#include <stdint.h>

intptr_t GetForegroundWindow(void)
{
    return 0;
}
