/*
 * Stand-in for the two Windows functions InstallLicense calls that Mono lacks, mapped with Mono's
 * dllmap in InstallLicense.exe.config. A process here already writes to its terminal, so there is
 * no console to allocate; and the UAC shield that SendMessageW draws does not exist here.
 */

/* kernel32 AllocConsole: the process already has its console. */
int AllocConsole(void)
{
  return 1;
}

/* user32 SendMessageW: no window handles the message, so it returns 0. */
void *SendMessageW(void *hWnd, unsigned int msg, void *wParam, void *lParam)
{
  return 0;
}
