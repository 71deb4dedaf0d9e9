/* Stand-in for Windows' user32 (the window manager): the one window of this host, and the
   calls that move it, printed on standard output. Built by UnityEngine.csproj as user32.dll. */
#include <stdio.h>

void *GetForegroundWindow(void) {
	return (void *)1;
}

int SetWindowPos(void *hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, unsigned flags) {
	printf("SetWindowPos hWnd %p, x %d, y %d, width %d, height %d, flags 0x%x\n", hWnd, x, y, cx, cy, flags);
	fflush(stdout);
	return 1;
}
