/* Stand-in for user32.dll on Linux, which has no Windows window manager: moves nothing, returns at once. */
int GetWindowRect() { return 1; }
int SetParent() { return 0; }
int SetWindowPos() { return 1; }
