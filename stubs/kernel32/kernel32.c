/* Stand-in for the Windows kernel32 function that Conversor's ConnectionFacilDAL calls
 * (GetPrivateProfileString), so that Mono on Linux finds it as libkernel32.so: it reads one key
 * of one [section] of an INI file (names compared without case, blanks around them ignored). */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = '\0';
    return s;
}

static int copy(const char *value, char *ret, int size)
{
    int n = (int)strlen(value);
    if (size <= 0) return 0;
    if (n > size - 1) n = size - 1;
    memcpy(ret, value, n);
    ret[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
    char line[1024], *s, *eq;
    int inSection = 0;
    FILE *f = fopen(file, "r");
    if (f == NULL) return copy(def ? def : "", ret, size);
    while (fgets(line, sizeof line, f) != NULL)
    {
        s = trim(line);
        if (*s == '[')
        {
            char *end = strchr(s, ']');
            if (end != NULL) *end = '\0';
            inSection = strcasecmp(trim(s + 1), section) == 0;
        }
        else if (inSection && *s != ';' && (eq = strchr(s, '=')) != NULL)
        {
            *eq = '\0';
            if (strcasecmp(trim(s), key) == 0)
            {
                fclose(f);
                return copy(trim(eq + 1), ret, size);
            }
        }
    }
    fclose(f);
    return copy(def ? def : "", ret, size);
}
