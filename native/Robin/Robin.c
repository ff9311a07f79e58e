/*
 * The game's native plug-in "Robin", imported by CUniPlug as [DllImport("Robin")] Unzip(src, dst).
 * Unzip extracts every entry of the zip file src into the folder dst, creating sub-folders as needed.
 * Built by Game.csproj into libRobin.so with zlib's minizip.
 */
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <minizip/unzip.h>

static void make_dirs(char *path)
{
	char *p;
	for (p = strchr(path + 1, '/'); p != NULL; p = strchr(p + 1, '/'))
	{
		*p = '\0';
		mkdir(path, 0755);
		*p = '/';
	}
}

void Unzip(const char *src, const char *dst)
{
	char name[1024], out[2048], buf[16384];
	unz_file_info info;
	unzFile zip = unzOpen(src);
	if (zip == NULL)
	{
		return;
	}
	for (int r = unzGoToFirstFile(zip); r == UNZ_OK; r = unzGoToNextFile(zip))
	{
		if (unzGetCurrentFileInfo(zip, &info, name, sizeof(name), NULL, 0, NULL, 0) != UNZ_OK)
		{
			break;
		}
		snprintf(out, sizeof(out), "%s/%s", dst, name);
		make_dirs(out);
		if (name[0] == '\0' || name[strlen(name) - 1] == '/' || unzOpenCurrentFile(zip) != UNZ_OK)
		{
			continue;
		}
		FILE *f = fopen(out, "wb");
		int n;
		while (f != NULL && (n = unzReadCurrentFile(zip, buf, sizeof(buf))) > 0)
		{
			fwrite(buf, 1, n, f);
		}
		if (f != NULL)
		{
			fclose(f);
		}
		unzCloseCurrentFile(zip);
	}
	unzClose(zip);
}
