/* Stand-in for Windows' kernel32, which Mono lacks: GetPrivateProfileString only, the one call
   of IniFile that the code makes. Built into libkernel32.so by stubs/start. */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (isspace((unsigned char)*s)) s++;
    while (end > s && isspace((unsigned char)end[-1])) end--;
    *end = '\0';
    return s;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    char name[4096], line[4096], *s, *eq;
    const char *value = def ? def : "";
    int inSection = 0, i;
    FILE *f;

    for (i = 0; path[i] && i < (int)sizeof name - 1; i++) name[i] = path[i] == '\\' ? '/' : path[i];
    name[i] = '\0';
    f = fopen(name, "r");
    while (f && fgets(line, sizeof line, f)) {
        s = trim(line);
        if (*s == '[') {
            s[strcspn(s, "]")] = '\0';
            inSection = strcasecmp(trim(s + 1), section) == 0;
        } else if (inSection && (eq = strchr(s, '=')) != NULL) {
            *eq = '\0';
            if (strcasecmp(trim(s), key) == 0) {
                value = trim(eq + 1);
                break;
            }
        }
    }
    if (f) fclose(f);
    if (size <= 0) return 0;
    strncpy(ret, value, size - 1);
    ret[size - 1] = '\0';
    return (int)strlen(ret);
}
