/* Stand-in for APOINREP, the maker's punch integrator, a program of its own that is not rebuilt
   here. When its log argument is "1|", it appends the parameters it was given as one line to the
   log file named in logPath (the part before " |", its backslashes read as slashes). */
#include <stdio.h>
#include <string.h>

void APOINREP(const char *path, const char *log, const char *logPath)
{
    char file[4096];
    const char *end;
    size_t length;
    FILE *output;

    if (strncmp(log, "1|", 2) != 0)
        return;

    end = strstr(logPath, " |");
    length = end ? (size_t)(end - logPath) : strlen(logPath);
    if (length >= sizeof file)
        return;
    memcpy(file, logPath, length);
    file[length] = '\0';
    for (char *c = file; *c; c++)
        if (*c == '\\')
            *c = '/';

    output = fopen(file, "a");
    if (output == NULL)
        return;
    fprintf(output, "%s\n", path);
    fclose(output);
}
