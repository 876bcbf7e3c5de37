/* Stand-in for version.dll (Windows version-resource API), built by Native.csproj as
 * libversion.so. Only what the updaters call to read a file's ProductVersion: 002's and
 * NetFramework2Updater's X20FrameworkUpdater.ExtractedFileProcessor.GetVersion and 003's
 * Vista.Updater.ExtractedFileProcessor.getVersion (their DllImports are CharSet Ansi, so paths
 * and sub-blocks arrive as UTF-8 char*; "bool" is a 4-byte BOOL):
 *   GetFileVersionInfoSize(path, out handle)        size of the file's RT_VERSION resource, 0 if none
 *   GetFileVersionInfo(path, handle, size, byte[])  copies that VS_VERSIONINFO block
 *   VerQueryValue(block, sub, out short* / out string, out len)
 *       "\" gives the VS_FIXEDFILEINFO, "\VarFileInfo\Translation" the language/code-page pairs
 *       (both pointers into the block), "\StringFileInfo\<lang><cp>\<Name>" a string value.
 * The file is read for real: PE/COFF headers, resource data directory mapped through the section
 * table, resource tree type 16 (RT_VERSION) -> first name -> first language -> data entry.
 * Keys are matched without regard to case, as Windows does ("040904B0" finds "040904b0").
 * A string value is handed back as a malloc'd UTF-8 copy: the callers receive it through an
 * "out string" parameter, whose native pointer Mono's marshaller frees (g_free) after converting,
 * so it must not point into the caller's byte[]. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define RT_VERSION 16

static int rd(FILE *f, long off, void *buf, size_t n)
{
    return fseek(f, off, SEEK_SET) == 0 && fread(buf, 1, n, f) == n;
}

static uint16_t u16(const uint8_t *p) { return (uint16_t)(p[0] | p[1] << 8); }
static uint32_t u32(const uint8_t *p) { return (uint32_t)p[0] | (uint32_t)p[1] << 8 | (uint32_t)p[2] << 16 | (uint32_t)p[3] << 24; }

/* Finds the version resource of the file: its file offset and size. Returns 0 if there is none. */
static int find_version(FILE *f, long *offset, uint32_t *size)
{
    uint8_t b[64], sec[40];
    if (!rd(f, 0, b, 64) || b[0] != 'M' || b[1] != 'Z') return 0;
    long pe = u32(b + 0x3C);
    if (!rd(f, pe, b, 24) || memcmp(b, "PE\0\0", 4) != 0) return 0;
    unsigned nsections = u16(b + 6), optsize = u16(b + 20);
    long opt = pe + 24, sections = opt + optsize;
    if (!rd(f, opt, b, 2)) return 0;
    unsigned magic = u16(b);
    long dirs = magic == 0x10b ? 96 : magic == 0x20b ? 112 : -1;
    if (dirs < 0 || !rd(f, opt + dirs - 4, b, 4) || u32(b) < 3 || !rd(f, opt + dirs + 2 * 8, b, 8)) return 0;
    uint32_t rsrc_rva = u32(b);
    if (rsrc_rva == 0) return 0;

    /* the section holding the resources, to turn their RVAs into file offsets */
    uint32_t va = 0, vsize = 0, raw = 0;
    unsigned i;
    for (i = 0; i < nsections; i++) {
        if (!rd(f, sections + 40L * i, sec, 40)) return 0;
        va = u32(sec + 12); vsize = u32(sec + 8); raw = u32(sec + 20);
        if (vsize < u32(sec + 16)) vsize = u32(sec + 16);
        if (rsrc_rva >= va && rsrc_rva < va + vsize) break;
    }
    if (i == nsections) return 0;
    long base = raw + (rsrc_rva - va);

    /* three directory levels (type, name, language); the first picks RT_VERSION, the others the first entry */
    uint32_t dir = 0;
    for (int level = 0; level < 3; level++) {
        if (!rd(f, base + dir, b, 16)) return 0;
        unsigned count = u16(b + 12) + u16(b + 14), e;
        uint32_t next = 0;
        for (e = 0; e < count; e++) {
            if (!rd(f, base + dir + 16 + 8L * e, b, 8)) return 0;
            if (level > 0 || u32(b) == RT_VERSION) { next = u32(b + 4); break; }
        }
        if (e == count) return 0;
        int subdir = (next & 0x80000000u) != 0;
        if ((level < 2) != subdir) return 0;
        dir = next & 0x7FFFFFFFu;
    }
    if (!rd(f, base + dir, b, 8)) return 0;   /* IMAGE_RESOURCE_DATA_ENTRY: RVA, size */
    uint32_t data_rva = u32(b);
    if (data_rva < va || data_rva >= va + vsize) return 0;
    *offset = raw + (data_rva - va);
    *size = u32(b + 4);
    return *size >= 6;
}

int GetFileVersionInfoSize(const char *path, int *handle)
{
    long offset;
    uint32_t size = 0;
    FILE *f = path ? fopen(path, "rb") : NULL;
    if (handle) *handle = 0;
    if (!f) return 0;
    if (!find_version(f, &offset, &size)) size = 0;
    fclose(f);
    return (int)size;
}

int GetFileVersionInfo(const char *path, int handle, int len, uint8_t *data)
{
    long offset;
    uint32_t size;
    int ok = 0;
    FILE *f = path && data && len > 0 ? fopen(path, "rb") : NULL;
    (void)handle;
    if (!f) return 0;
    if (find_version(f, &offset, &size)) {
        if (size > (uint32_t)len) size = (uint32_t)len;
        ok = rd(f, offset, data, size);
    }
    fclose(f);
    return ok;
}

/* A version block: wLength, wValueLength, wType (1 = text), the key in UTF-16, then the value and
 * the children, each on a 4-byte boundary from the start of the buffer. */
typedef struct { const uint8_t *start, *key, *value, *children, *end; unsigned value_len, text; } block;

static int parse(const uint8_t *buf, const uint8_t *p, const uint8_t *limit, block *b)
{
    if (p + 6 > limit) return 0;
    unsigned length = u16(p);
    if (length < 6 || p + length > limit) return 0;
    b->start = p; b->end = p + length;
    b->value_len = u16(p + 2); b->text = u16(p + 4) == 1;
    b->key = p + 6;
    const uint8_t *q = b->key;
    while (q + 2 <= b->end && u16(q)) q += 2;
    q += 2;
    q = buf + ((q - buf + 3) & ~3);
    b->value = q;
    q += b->text ? 2 * b->value_len : b->value_len;
    b->children = buf + ((q - buf + 3) & ~3);
    if (b->value > b->end) b->value = b->end;
    if (b->children > b->end) b->children = b->end;
    return 1;
}

/* the key equals name[0..n) without regard to ASCII case */
static int key_is(const block *b, const char *name, size_t n)
{
    const uint8_t *k = b->key;
    for (size_t i = 0; i < n; i++, k += 2) {
        if (k + 2 > b->end) return 0;
        unsigned c = u16(k), d = (unsigned char)name[i];
        if (c >= 'a' && c <= 'z') c -= 32;
        if (d >= 'a' && d <= 'z') d -= 32;
        if (c != d) return 0;
    }
    return k + 2 <= b->end && u16(k) == 0;
}

/* UTF-16 text (n units, or up to a 0) to a malloc'd UTF-8 string */
static char *utf8(const uint8_t *s, const uint8_t *end, unsigned n)
{
    char *out = malloc(3 * (size_t)n + 1), *o = out;
    if (!out) return NULL;
    for (unsigned i = 0; i < n && s + 2 <= end; i++, s += 2) {
        unsigned c = u16(s);
        if (c == 0) break;
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s + 4 <= end && u16(s + 2) >= 0xDC00 && u16(s + 2) < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (u16(s + 2) - 0xDC00);
            s += 2; i++;
            *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3F));
            *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F)); }
        else { *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
    }
    *o = 0;
    return out;
}

int VerQueryValue(const uint8_t *buf, const char *sub, void **value, unsigned *len)
{
    block b;
    if (value) *value = NULL;
    if (len) *len = 0;
    if (!buf || !sub || !value || !len) return 0;
    if (!parse(buf, buf, buf + u16(buf), &b)) return 0;
    /* walk the path one key at a time down the children */
    while (*sub) {
        while (*sub == '\\') sub++;
        if (!*sub) break;
        size_t n = strcspn(sub, "\\");
        block c;
        const uint8_t *p = b.children;
        int found = 0;
        while (!found && parse(buf, p, b.end, &c)) {
            found = key_is(&c, sub, n);
            p = buf + ((c.end - buf + 3) & ~3);
        }
        if (!found) return 0;
        b = c;
        sub += n;
    }
    if (b.text) {
        /* length in characters, as Windows gives for strings */
        char *s = utf8(b.value, b.end, b.value_len);
        if (!s) return 0;
        *value = s;
        *len = b.value_len;
    } else {
        if (b.value + b.value_len > b.end) return 0;
        *value = (void *)b.value;
        *len = b.value_len;
    }
    return 1;
}
