/* Stand-in for the profile functions of Windows' kernel32: GetPrivateProfileString and
   WritePrivateProfileString on an ini file, backslashes in the path taken as folder separators. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *unix_path(const char *path)
{
    char *copy = strdup(path), *c;
    for (c = copy; *c; c++)
    {
        if (*c == '\\')
        {
            *c = '/';
        }
    }
    return copy;
}

/* The whole file, or NULL. */
static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text;
    long n;
    if (!f)
    {
        return NULL;
    }
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(n + 1);
    n = fread(text, 1, n, f);
    text[n] = 0;
    fclose(f);
    return text;
}

static const char *next_line(const char *line)
{
    const char *end = strchr(line, '\n');
    return end ? end + 1 : line + strlen(line);
}

static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s))
    {
        (*s)++;
    }
    while (*e > *s && isspace((unsigned char)(*e)[-1]))
    {
        (*e)--;
    }
}

/* 1 when the trimmed line [s, e) is [section], case aside. */
static int is_section(const char *s, const char *e, const char *section)
{
    size_t n = strlen(section);
    return (size_t)(e - s) == n + 2 && s[0] == '[' && e[-1] == ']' && strncasecmp(s + 1, section, n) == 0;
}

/* What follows "key=" on the trimmed line [s, e), case aside, or NULL for another line. */
static const char *value_of(const char *s, const char *e, const char *key)
{
    size_t n = strlen(key);
    if ((size_t)(e - s) < n || strncasecmp(s, key, n) != 0)
    {
        return NULL;
    }
    for (s += n; s < e && (*s == ' ' || *s == '\t'); s++)
    {
    }
    return s < e && *s == '=' ? s + 1 : NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *filePath)
{
    char *path = unix_path(filePath), *text = read_all(path);
    const char *line = text ? text : "", *v = def, *ve = def + strlen(def);
    int in = 0, n;
    while (*line)
    {
        const char *next = next_line(line), *s = line, *e = next, *found;
        trim(&s, &e);
        if (s < e && *s == '[')
        {
            in = is_section(s, e, section);
        }
        else if (in && (found = value_of(s, e, key)) != NULL)
        {
            v = found;
            ve = e;
            break;
        }
        line = next;
    }
    trim(&v, &ve);
    n = (int)(ve - v) < size - 1 ? (int)(ve - v) : size - 1;
    memcpy(retVal, v, n);
    retVal[n] = 0;
    free(text);
    free(path);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *filePath)
{
    char *path = unix_path(filePath), *text = read_all(path);
    const char *all = text ? text : "", *line = all, *cut = NULL, *rest = NULL;
    int in = 0;
    long written = 0;
    FILE *f;
    /* cut is where key=val goes, rest where the old text goes on after it. */
    while (*line)
    {
        const char *next = next_line(line), *s = line, *e = next;
        trim(&s, &e);
        if (s < e && *s == '[')
        {
            if (in)
            {
                break;
            }
            in = is_section(s, e, section);
            if (in)
            {
                cut = rest = next;
            }
        }
        else if (in && value_of(s, e, key) != NULL)
        {
            cut = line;
            rest = next;
            break;
        }
        else if (in && s < e)
        {
            cut = rest = next;
        }
        line = next;
    }
    f = fopen(path, "w");
    if (f)
    {
        if (!cut)
        {
            cut = rest = all + strlen(all);
        }
        fwrite(all, 1, cut - all, f);
        if (cut > all && cut[-1] != '\n')
        {
            fputs("\n", f);
        }
        if (!in)
        {
            fprintf(f, "[%s]\n", section);
        }
        fprintf(f, "%s=%s\n%s", key, val, rest);
        fclose(f);
        written = 1;
    }
    free(text);
    free(path);
    return written;
}
