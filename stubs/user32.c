/* Stand-in for Windows' user32 (the window manager): the one window of this host, the player's, titled
   with Application.productName of Engine.cs, and the calls that find and move it; SetWindowPos prints
   on standard output. Built by UnityEngine.csproj as user32.dll. */
#include <stdio.h>
#include <string.h>

static const char *playerTitle = "treug";

void *FindWindow(const char *className, const char *windowName) {
	return strcmp(playerTitle, windowName) == 0 ? (void *)1 : 0;
}

int SetWindowPos(void *hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, unsigned flags) {
	printf("SetWindowPos hWnd %p, x %d, y %d, width %d, height %d, flags 0x%x\n", hWnd, x, y, cx, cy, flags);
	fflush(stdout);
	return 1;
}
