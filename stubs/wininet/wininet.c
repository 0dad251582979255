/*
 * Stand-in for the Windows Internet cache library (wininet), built into libwininet.so, which
 * Mono loads for DllImport("wininet") beside the exe or on LD_LIBRARY_PATH. It holds the seven
 * functions that src/OpenNETCF/WindowsCE/Cache.cs imports.
 *
 * The cache is one folder, WININET_CACHE (default: wininet-cache in the temporary folder), filled
 * by the page renderer stand-in: one file per address, named by the address with each byte
 * outside A-Z a-z 0-9 . _ - written as %XX. There are no cache groups.
 *
 * An entry is the 80 bytes of the 32-bit INTERNET_CACHE_ENTRY_INFO: the size at 0, 32-bit
 * pointers to the UTF-16 address at 4 and to the UTF-16 local path at 8, the type at 12, the use
 * count at 16, the hit rate at 20, the file size (low, high) at 24, FILETIMEs at 32, 40, 48 and 56,
 * then header and extension fields, left 0. Cache.cs reads the pointers as 32 bits, so the strings
 * live in a ring of memory mapped below 2^31; a string stays valid until another megabyte of
 * strings has been handed out. When no entry is left, the size is left as it was.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>

#define ENTRY_SIZE 80
#define RING_SIZE (1 << 20)

typedef struct {
	DIR *dir;
	char *folder;
	char *pattern;
} Find;

static char *ring;
static size_t ring_used;

static const char *folder(char *buffer, size_t size)
{
	const char *dir = getenv("WININET_CACHE");
	const char *tmp = getenv("TMPDIR");
	if (dir && *dir)
		return dir;
	snprintf(buffer, size, "%s/wininet-cache", tmp && *tmp ? tmp : "/tmp");
	return buffer;
}

static void escape(const char *address, char *name, size_t size)
{
	size_t n = 0;
	for (const unsigned char *c = (const unsigned char *)address; *c && n + 4 < size; c++) {
		if ((*c >= 'A' && *c <= 'Z') || (*c >= 'a' && *c <= 'z') || (*c >= '0' && *c <= '9') ||
		    *c == '.' || *c == '_' || *c == '-')
			name[n++] = *c;
		else
			n += sprintf(name + n, "%%%02X", *c);
	}
	name[n] = 0;
}

static void unescape(const char *name, char *address)
{
	unsigned int b;
	while (*name) {
		if (*name == '%' && sscanf(name + 1, "%2X", &b) == 1) {
			*address++ = (char)b;
			name += 3;
		} else
			*address++ = *name++;
	}
	*address = 0;
}

/* Copies s as UTF-16 into low memory and returns its 32-bit address, 0 when it can't. */
static uint32_t low_string(const char *s)
{
	if (!ring) {
#ifdef MAP_32BIT
		void *p = mmap(NULL, RING_SIZE, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
#else
		void *p = mmap((void *)0x40000000, RING_SIZE, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
#endif
		if (p == MAP_FAILED)
			return 0;
		if ((uintptr_t)p + RING_SIZE > 0x80000000u) {
			munmap(p, RING_SIZE);
			return 0;
		}
		ring = p;
	}
	size_t in = strlen(s), need = 2 * in + 2;
	if (need > RING_SIZE)
		return 0;
	if (ring_used + need > RING_SIZE)
		ring_used = 0;
	char *start = ring + ring_used, *out = start, *from = (char *)s;
	size_t left = need - 2;
	iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
	iconv(cd, &from, &in, &out, &left);
	iconv_close(cd);
	out[0] = out[1] = 0;
	ring_used = (out + 2 - ring + 7) & ~(size_t)7;
	return (uint32_t)(uintptr_t)start;
}

static void put32(unsigned char *buffer, int offset, uint32_t value)
{
	memcpy(buffer + offset, &value, 4);
}

static void put64(unsigned char *buffer, int offset, uint64_t value)
{
	memcpy(buffer + offset, &value, 8);
}

static uint64_t filetime(struct timespec t)
{
	return ((uint64_t)t.tv_sec + 11644473600ULL) * 10000000ULL + t.tv_nsec / 100;
}

/* Fills the entry of the cached file path for address; 0 when the buffer is missing or small. */
static int fill(const char *address, const char *path, const struct stat *st, unsigned char *buffer, int *size)
{
	if (!buffer || *size < ENTRY_SIZE) {
		*size = ENTRY_SIZE;
		return 0;
	}
	memset(buffer + 4, 0, ENTRY_SIZE - 4);
	put32(buffer, 4, low_string(address));
	put32(buffer, 8, low_string(path));
	put32(buffer, 12, 1);
	put64(buffer, 24, (uint64_t)st->st_size);
	put64(buffer, 32, filetime(st->st_mtim));
	put64(buffer, 48, filetime(st->st_atim));
	put64(buffer, 56, filetime(st->st_mtim));
	return 1;
}

/* Moves the enumeration to its next entry; with a buffer, fills it and moves on. */
static int next(Find *find, unsigned char *buffer, int *size)
{
	char address[4096], path[4096];
	struct stat st;
	struct dirent *e;
	for (;;) {
		long at = telldir(find->dir);
		if (!(e = readdir(find->dir)))
			break;
		snprintf(path, sizeof path, "%s/%s", find->folder, e->d_name);
		unescape(e->d_name, address);
		if (stat(path, &st) != 0 || !S_ISREG(st.st_mode) || strncmp(address, find->pattern, strlen(find->pattern)) != 0)
			continue;
		if (fill(address, path, &st, buffer, size))
			return 1;
		seekdir(find->dir, at);
		return 0;
	}
	return 0;
}

static void close_find(Find *find)
{
	if (find->dir)
		closedir(find->dir);
	free(find->folder);
	free(find->pattern);
	free(find);
}

void *FindFirstUrlCacheEntry(const char *pattern, unsigned char *buffer, int *size)
{
	char name[4096];
	Find *find = calloc(1, sizeof *find);
	find->folder = strdup(folder(name, sizeof name));
	find->pattern = strdup(!pattern || !strcmp(pattern, "*.*") ? "" : pattern);
	find->dir = opendir(find->folder);
	if (find->dir && next(find, buffer, size))
		return find;
	close_find(find);
	return NULL;
}

int FindNextUrlCacheEntry(void *handle, unsigned char *buffer, int *size)
{
	return handle && next(handle, buffer, size);
}

int FindCloseUrlCache(void *handle)
{
	if (handle)
		close_find(handle);
	return handle != NULL;
}

int RetrieveUrlCacheEntryFile(const char *address, unsigned char *buffer, int *size, int reserved)
{
	char dir[4096], name[4096], path[8192];
	struct stat st;
	escape(address, name, sizeof name);
	snprintf(path, sizeof path, "%s/%s", folder(dir, sizeof dir), name);
	if (stat(path, &st) != 0 || !S_ISREG(st.st_mode))
		return 0;
	return fill(address, path, &st, buffer, size);
}

int UnlockUrlCacheEntryFile(const char *address, int reserved)
{
	return 1;
}

void *FindFirstUrlCacheGroup(int flags, int filter, void *condition, int conditionSize, long long *group, void *reserved)
{
	return NULL;
}

int FindNextUrlCacheGroup(void *handle, long long *group, void *reserved)
{
	return 0;
}
