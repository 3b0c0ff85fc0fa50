/*
 * Stand-in for the Windows host's kernel32 (libkernel32.so): the three calls that
 * JALTANIA/src/Lib/Native.cs binds, over dlopen/dlclose. A Windows path "folder\name.dll"
 * is loaded as "folder/libname.so"; a name without a folder is looked for in the folder that
 * SetDllDirectory was last given. As on Windows, where later loads then find that folder's DLLs,
 * SetDllDirectory loads each lib*.so of the folder, so .NET's later dlopen("lib<name>.so") finds it
 * loaded (by its soname).
 */
#include <dirent.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

static char dll_dir[4096];

int32_t SetDllDirectory(const char *path)
{
	struct stat st;
	if (!path) { dll_dir[0] = 0; return 1; }
	if (stat(path, &st) != 0 || !S_ISDIR(st.st_mode) || strlen(path) >= sizeof dll_dir) return 0;
	strcpy(dll_dir, path);
	DIR *d = opendir(path);
	for (struct dirent *e; d && (e = readdir(d)); ) {
		char file[8200];
		size_t n = strlen(e->d_name);
		if (strncmp(e->d_name, "lib", 3) != 0 || n < 7 || strcmp(e->d_name + n - 3, ".so") != 0) continue;
		snprintf(file, sizeof file, "%s/%s", path, e->d_name);
		dlopen(file, RTLD_NOW);
	}
	if (d) closedir(d);
	return 1;
}

void *LoadLibrary(const char *path)
{
	char buf[4096], file[8200];
	if (!path || strlen(path) >= sizeof buf) return NULL;
	strcpy(buf, path);
	for (char *c = buf; *c; c++) if (*c == '\\') *c = '/';
	char *name = strrchr(buf, '/');
	const char *dir = buf;
	if (name) *name++ = 0;
	else { name = buf; dir = dll_dir[0] ? dll_dir : "."; }
	size_t n = strlen(name);
	if (n > 4 && strcasecmp(name + n - 4, ".dll") == 0) {
		name[n - 4] = 0;
		snprintf(file, sizeof file, "%s/lib%s.so", dir, name);
	} else snprintf(file, sizeof file, "%s/%s", dir, name);
	return dlopen(file, RTLD_NOW);
}

int32_t FreeLibrary(void *handle) { return handle && dlclose(handle) == 0; }
