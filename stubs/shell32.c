/* Stand-in for shell32.dll, which Mono lacks: the one shell call that prcTrustApplication makes.
   The build compiles it to libshell32.so beside each program that runs. */
#include <stdio.h>
#include <stdlib.h>

#define CSIDL_COMMON_DOCUMENTS 0x2e
#define MAX_PATH 260

/* Common Documents is derived from PUBLIC, as Windows does; FALSE and an empty buffer without it. */
int SHGetSpecialFolderPath(void *hwndOwner, char *lpszPath, int nFolder, int fCreate)
{
	const char *pub = getenv("PUBLIC");

	lpszPath[0] = '\0';
	if (nFolder != CSIDL_COMMON_DOCUMENTS || pub == NULL)
	{
		return 0;
	}
	snprintf(lpszPath, MAX_PATH, "%s/Documents", pub);
	return 1;
}
