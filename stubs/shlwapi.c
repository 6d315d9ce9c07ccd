/*
 * Stand-in for shlwapi.dll's PathCompactPathEx, which StringExtensions.Truncate imports.
 * Built as libshlwapi.so beside the program (stubs/shlwapi.targets), where Mono finds it
 * when the code asks for "shlwapi.dll". Strings arrive as UTF-8; lengths count bytes.
 */
#include <string.h>

static int IsSeparator(char c)
{
	return c == '\\' || c == '/';
}

/* Writes pszSrc compacted to at most cchMax - 1 characters into pszOut: the last component
   with its separator stays, behind as much of the beginning as fits, joined by "...". */
int PathCompactPathEx(char *pszOut, const char *pszSrc, int cchMax, int dwFlags)
{
	size_t max = cchMax > 0 ? (size_t) cchMax - 1 : 0;
	size_t length = strlen(pszSrc);
	const char *tail = pszSrc + length;
	size_t tailLength, keep;

	(void) dwFlags;
	if (length <= max)
	{
		memcpy(pszOut, pszSrc, length + 1);
		return 1;
	}

	while (tail > pszSrc && !IsSeparator(tail[-1]))
		tail--;
	if (tail > pszSrc)
		tail--;
	tailLength = length - (size_t) (tail - pszSrc);

	if (tailLength + 3 <= max)
	{
		keep = max - 3 - tailLength;
		memcpy(pszOut, pszSrc, keep);
		memcpy(pszOut + keep, "...", 3);
		memcpy(pszOut + keep + 3, tail, tailLength + 1);
		return 1;
	}

	/* The last component alone is too long: its own beginning followed by "...". */
	if (IsSeparator(*tail))
		tail++;
	keep = max > 3 ? max - 3 : 0;
	memcpy(pszOut, tail, keep);
	memcpy(pszOut + keep, "...", max - keep);
	pszOut[max] = '\0';
	return 1;
}
