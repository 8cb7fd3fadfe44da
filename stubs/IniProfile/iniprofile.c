/* Stand-in for kernel32's GetPrivateProfileStringW and WritePrivateProfileStringW (the Windows
 * INI-file API) that Common's IniFile calls; Common.dll.config maps KERNEL32.DLL to this library
 * under Mono. Strings cross as UTF-16 as on Windows; the files are read and written as UTF-8.
 * Section and key names match without regard to ASCII case. Built with: gcc -shared -fPIC. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t WCHAR;

/* UTF-16 (null-terminated) to a new UTF-8 string; NULL stays NULL. */
static char *to_utf8(const WCHAR *w)
{
    if (w == NULL)
        return NULL;
    size_t n = 0;
    while (w[n])
        n++;
    char *s = malloc(n * 3 + 1), *p = s;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) {
            *p++ = (char)c;
        } else if (c < 0x800) {
            *p++ = (char)(0xC0 | c >> 6);
            *p++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *p++ = (char)(0xE0 | c >> 12);
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xF0 | c >> 18);
            *p++ = (char)(0x80 | (c >> 12 & 0x3F));
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return s;
}

/* Writes UTF-8 text as UTF-16 into out, at most room units; returns the units written. */
static int put_utf16(const char *s, WCHAR *out, int room)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    while (*p && n < room) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
            c &= 0x3F >> more;
        for (; more && (*p & 0xC0) == 0x80; more--)
            c = c << 6 | (*p++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > room)
                break;
            out[n++] = (WCHAR)(0xD800 + ((c - 0x10000) >> 10));
            c = 0xDC00 + ((c - 0x10000) & 0x3FF);
        }
        out[n++] = (WCHAR)c;
    }
    return n;
}

static int utf16_len(const char *s)
{
    int n = 0;
    for (const unsigned char *p = (const unsigned char *)s; *p; p++)
        n += (*p & 0xC0) != 0x80 ? (*p >= 0xF0 ? 2 : 1) : 0;
    return n;
}

/* The whole file as a new string (UTF-8 mark dropped); an empty string when it can't be read. */
static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    long size = 0;
    if (f != NULL && fseek(f, 0, SEEK_END) == 0 && (size = ftell(f)) < 0)
        size = 0;
    char *text = calloc(size + 1, 1);
    if (f != NULL) {
        rewind(f);
        size = (long)fread(text, 1, size, f);
        text[size] = 0;
        fclose(f);
    }
    if (strncmp(text, "\xEF\xBB\xBF", 3) == 0)
        memmove(text, text + 3, size - 2);
    return text;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    char *e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r'))
        *--e = 0;
    return s;
}

/* One line of the file, cut in place: kind 's' section (name), 'k' key (name, value), 0 other. */
struct line { char *text; int kind; char *name; char *value; };

static struct line *split_lines(char *text, int *count)
{
    int n = 1;
    for (char *p = text; *p; p++)
        n += *p == '\n';
    struct line *lines = calloc(n, sizeof *lines);
    *count = 0;
    for (char *p = text, *eol; *p; p = eol + 1) {
        if ((eol = strchr(p, '\n')) != NULL)
            *eol = 0;
        struct line *l = &lines[(*count)++];
        char *t = trim(p), *eq;
        l->text = t;
        if (*t == '[') {
            if ((eq = strchr(t, ']')) != NULL)
                *eq = 0;
            l->kind = 's';
            l->name = trim(t + 1);
        } else if (*t != ';' && (eq = strchr(t, '=')) != NULL) {
            *eq = 0;
            l->kind = 'k';
            l->name = trim(t);
            l->value = trim(eq + 1);
        }
        if (eol == NULL)
            break;
    }
    return lines;
}

/* Adds one name to a list of null-ended names; returns 0 when the buffer ran out. */
static int add_name(const char *name, WCHAR *buffer, int size, int *pos)
{
    int len = utf16_len(name);
    if (*pos + len + 1 >= size - 1) {
        int n = put_utf16(name, buffer + *pos, size - 2 - *pos);
        buffer[*pos + n] = buffer[size - 2] = buffer[size - 1] = 0;
        *pos = size - 2;
        return 0;
    }
    *pos += put_utf16(name, buffer + *pos, len);
    buffer[(*pos)++] = 0;
    return 1;
}

int GetPrivateProfileStringW(const WCHAR *app, const WCHAR *key, const WCHAR *def, WCHAR *buffer, int size, const WCHAR *file)
{
    if (buffer == NULL || size <= 0)
        return 0;
    char *section = to_utf8(app), *name = to_utf8(key), *path = to_utf8(file);
    char *text = read_file(path ? path : "");
    int count, pos = 0, in = 0;
    struct line *lines = split_lines(text, &count);
    buffer[0] = 0;
    if (section == NULL || name == NULL) {
        /* The section list, or the key list of one section: each name null-ended, then a null. */
        int room = size > 1;
        for (int i = 0; i < count && room; i++) {
            if (lines[i].kind == 's')
                in = section != NULL && strcasecmp(lines[i].name, section) == 0;
            if (section == NULL ? lines[i].kind == 's' : in && lines[i].kind == 'k')
                room = add_name(lines[i].name, buffer, size, &pos);
        }
        if (room)
            buffer[pos] = 0;
    } else {
        const char *value = NULL;
        for (int i = 0; i < count && value == NULL; i++) {
            if (lines[i].kind == 's')
                in = strcasecmp(lines[i].name, section) == 0;
            else if (in && lines[i].kind == 'k' && strcasecmp(lines[i].name, name) == 0)
                value = lines[i].value;
        }
        char *given = to_utf8(def);
        size_t len = value != NULL ? strlen(value) : 0;
        if (len > 1 && (value[0] == '"' || value[0] == '\'') && value[len - 1] == value[0]) {
            ((char *)value)[len - 1] = 0; /* a quoted value loses its quotes */
            value++;
        } else if (value == NULL) {
            /* the default, less its trailing blanks */
            for (char *e = given ? given + strlen(given) : NULL; e != NULL && e > given && e[-1] == ' ';)
                *--e = 0;
            value = given ? given : "";
        }
        pos = put_utf16(value, buffer, size - 1);
        buffer[pos] = 0;
        free(given);
    }
    free(lines);
    free(text);
    free(section);
    free(name);
    free(path);
    return pos;
}

static void append(char **out, size_t *len, size_t *cap, const char *s)
{
    size_t n = strlen(s);
    if (*len + n + 1 > *cap) {
        *cap = (*len + n + 1) * 2;
        *out = realloc(*out, *cap);
    }
    memcpy(*out + *len, s, n + 1);
    *len += n;
}

/* Inserts s into out at offset at. */
static void insert(char **out, size_t *len, size_t *cap, size_t at, const char *s)
{
    size_t n = strlen(s), tail = *len - at;
    append(out, len, cap, s);
    memmove(*out + at + n, *out + at, tail);
    memcpy(*out + at, s, n);
}

int WritePrivateProfileStringW(const WCHAR *app, const WCHAR *key, const WCHAR *string, const WCHAR *file)
{
    if (app == NULL || file == NULL)
        return 0;
    char *section = to_utf8(app), *name = to_utf8(key), *value = to_utf8(string), *path = to_utf8(file);
    char *text = read_file(path);
    char *entry = NULL;
    if (name != NULL && value != NULL) {
        entry = malloc(strlen(name) + strlen(value) + 4);
        sprintf(entry, "%s=%s\r\n", name, value);
    }
    int count, in = 0, done = 0;
    struct line *lines = split_lines(text, &count);
    char *out = NULL;
    size_t len = 0, cap = 0, at = 0;
    append(&out, &len, &cap, "");
    for (int i = 0; i <= count; i++) {
        struct line *l = i < count ? &lines[i] : NULL;
        if (l == NULL || l->kind == 's') {
            if (in && entry != NULL) {
                /* The key was not in its section: it goes after the section's last line. */
                insert(&out, &len, &cap, at, entry);
                free(entry);
                entry = NULL;
            }
            in = l != NULL && strcasecmp(l->name, section) == 0;
            if (l == NULL)
                break;
        }
        if (in && name == NULL)
            continue; /* a null key deletes the whole section */
        if (in && l->kind == 'k' && !done && strcasecmp(l->name, name) == 0) {
            done = 1;
            if (value == NULL)
                continue; /* a null value deletes the key */
            l->value = value;
            free(entry);
            entry = NULL;
        }
        if (l->kind == 's') {
            append(&out, &len, &cap, "[");
            append(&out, &len, &cap, l->name);
            append(&out, &len, &cap, "]");
        } else if (l->kind == 'k') {
            append(&out, &len, &cap, l->name);
            append(&out, &len, &cap, "=");
            append(&out, &len, &cap, l->value);
        } else {
            append(&out, &len, &cap, l->text);
        }
        append(&out, &len, &cap, "\r\n");
        if (in && *l->text)
            at = len;
    }
    if (entry != NULL) {
        append(&out, &len, &cap, "[");
        append(&out, &len, &cap, section);
        append(&out, &len, &cap, "]\r\n");
        append(&out, &len, &cap, entry);
    }
    FILE *f = fopen(path, "wb");
    int ok = f != NULL && fwrite(out, 1, len, f) == len;
    if (f != NULL)
        ok = fclose(f) == 0 && ok;
    free(entry);
    free(out);
    free(lines);
    free(text);
    free(section);
    free(name);
    free(value);
    free(path);
    return ok;
}
