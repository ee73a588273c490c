/* Stand-in for Windows' user32.dll under Mono: the client's windows here are Mono's own X11 windows,
   which user32 does not know. It holds only the calls the client makes while painting its controls,
   answering as user32 does for a window it does not find. build.sh builds it into bin/libuser32.so. */
#include <stdint.h>

/* GetWindow: no related window is known, so it answers NULL. */
intptr_t GetWindow(intptr_t hWnd, int uCmd) { return 0; }

/* ShowWindow: nothing to show or hide; 0 says the window was not visible before. */
int ShowWindow(intptr_t hWnd, int nCmdShow) { return 0; }
