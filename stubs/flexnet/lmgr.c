/*
 * Stand-in for the FlexNet client library (lmgr11), built to liblmgr11.so.
 * It reads the licence file as the real client library does, but the licence server behind it
 * always refuses: no checkout, test checkout or borrow ever succeeds.
 * Licence file lines: FEATURE|INCREMENT name vendor version expiry count [KEY=value|KEY="value"]...
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_FEATURE_LEN 30
#define MAX_VER_LEN 10
#define MAX_DAEMON_NAME 10
#define DATE_LEN 11
#define MAX_HOSTID_LEN 1033

#define LM_A_LICENSE_FILE 3
#define LM_A_BORROW_EXPIRE 93
#define LM_A_BORROW_STAT 96
#define LM_NOFEATURE -5
#define LM_CANTCONNECT -15
#define LM_NOTBORROWED -1

/* Mirrors Common.Licensing.Objects.Config. */
typedef struct config
{
    char feature[MAX_FEATURE_LEN + 1];
    char version[MAX_VER_LEN + 1];
    char daemon[MAX_DAEMON_NAME + 1];
    char date[DATE_LEN + 1];
    char issued[DATE_LEN + 1];
    char hostid[MAX_HOSTID_LEN + 1];
    char *vendor_info;
    char *notice;
} CONFIG;

typedef struct job
{
    char *license_file;
    char *borrow_expire;
    CONFIG *configs;
    int config_count;
    char **names;
    char error[2048];
} LM_HANDLE;

static void free_configs(LM_HANDLE *job)
{
    for (int i = 0; i < job->config_count; i++)
    {
        free(job->configs[i].vendor_info);
        free(job->configs[i].notice);
    }

    free(job->configs);
    free(job->names);
    job->configs = NULL;
    job->names = NULL;
    job->config_count = 0;
}

/* Cuts the next blank-separated token out of the line; double quotes group blanks and are dropped. */
static char *next_token(char **cursor)
{
    char *s = *cursor;
    int quoted = 0;

    while (isspace((unsigned char) *s))
    {
        s++;
    }

    if (*s == '\0')
    {
        return NULL;
    }

    char *start = s;
    char *out = s;

    for (; *s != '\0' && (quoted || !isspace((unsigned char) *s)); s++)
    {
        if (*s == '"')
        {
            quoted = !quoted;
        }
        else
        {
            *out++ = *s;
        }
    }

    *cursor = *s == '\0' ? s : s + 1;
    *out = '\0';
    return start;
}

static void parse_line(LM_HANDLE *job, char *line)
{
    char *fields[6];

    for (int i = 0; i < 6; i++)
    {
        if ((fields[i] = next_token(&line)) == NULL)
        {
            return;
        }
    }

    if (strcmp(fields[0], "FEATURE") != 0 && strcmp(fields[0], "INCREMENT") != 0)
    {
        return;
    }

    job->configs = realloc(job->configs, (job->config_count + 1) * sizeof(CONFIG));
    CONFIG *conf = memset(&job->configs[job->config_count++], 0, sizeof(CONFIG));
    snprintf(conf->feature, sizeof(conf->feature), "%s", fields[1]);
    snprintf(conf->daemon, sizeof(conf->daemon), "%s", fields[2]);
    snprintf(conf->version, sizeof(conf->version), "%s", fields[3]);
    snprintf(conf->date, sizeof(conf->date), "%s", fields[4]);

    for (char *token; (token = next_token(&line)) != NULL;)
    {
        char *value = strchr(token, '=');

        if (value == NULL)
        {
            continue;
        }

        *value++ = '\0';

        if (strcmp(token, "VENDOR_STRING") == 0)
        {
            conf->vendor_info = strdup(value);
        }
        else if (strcmp(token, "NOTICE") == 0)
        {
            conf->notice = strdup(value);
        }
        else if (strcmp(token, "ISSUED") == 0)
        {
            snprintf(conf->issued, sizeof(conf->issued), "%s", value);
        }
        else if (strcmp(token, "HOSTID") == 0)
        {
            snprintf(conf->hostid, sizeof(conf->hostid), "%s", value);
        }
    }
}

static void read_license_file(LM_HANDLE *job)
{
    FILE *file = fopen(job->license_file, "r");
    char *line = NULL;
    size_t size = 0;

    free_configs(job);

    if (file == NULL)
    {
        return;
    }

    while (getline(&line, &size, file) != -1)
    {
        parse_line(job, line);
    }

    free(line);
    fclose(file);
}

static int fail(LM_HANDLE *job, int code, const char *message, const char *feature)
{
    snprintf(job->error, sizeof(job->error), "%s\nFeature:       %s\nLicense path:  %s\nFlexNet Licensing error:%d",
             message, feature, job->license_file ? job->license_file : "", code);
    return code;
}

CONFIG *lc_get_config(LM_HANDLE *job, const char *feature)
{
    for (int i = 0; i < job->config_count; i++)
    {
        if (strcmp(job->configs[i].feature, feature) == 0)
        {
            return &job->configs[i];
        }
    }

    return NULL;
}

int lc_new_job(LM_HANDLE *old_job, void (*key_gen)(void), void *vendor_code, LM_HANDLE **new_job)
{
    *new_job = calloc(1, sizeof(LM_HANDLE));
    return *new_job == NULL ? -40 : 0;
}

void lc_free_job(LM_HANDLE *job)
{
    free_configs(job);
    free(job->license_file);
    free(job->borrow_expire);
    free(job);
}

int lc_set_attr(LM_HANDLE *job, int attribute, const char *value)
{
    if (attribute == LM_A_LICENSE_FILE)
    {
        free(job->license_file);
        job->license_file = strdup(value);
        read_license_file(job);
    }
    else if (attribute == LM_A_BORROW_EXPIRE)
    {
        free(job->borrow_expire);
        job->borrow_expire = strdup(value);
    }

    return 0;
}

CONFIG *lc_auth_data(LM_HANDLE *job, const char *feature)
{
    return NULL;
}

char **lc_feat_list(LM_HANDLE *job, int flags, void (*dup_action)(void))
{
    int count = 0;

    free(job->names);
    job->names = calloc(job->config_count + 1, sizeof(char *));

    for (int i = 0; i < job->config_count; i++)
    {
        if (lc_get_config(job, job->configs[i].feature) == &job->configs[i])
        {
            job->names[count++] = job->configs[i].feature;
        }
    }

    return job->names;
}

CONFIG *lc_next_conf(LM_HANDLE *job, const char *feature, CONFIG **position)
{
    for (int i = *position == NULL ? 0 : (int) (*position - job->configs) + 1; i < job->config_count; i++)
    {
        if (strcmp(job->configs[i].feature, feature) == 0)
        {
            return *position = &job->configs[i];
        }
    }

    return NULL;
}

int lc_checkout(LM_HANDLE *job, const char *feature, const char *version, int count, int flag, void *vendor_code, int dup)
{
    if (lc_get_config(job, feature) == NULL)
    {
        return fail(job, LM_NOFEATURE, "No such feature exists.", feature);
    }

    return fail(job, LM_CANTCONNECT, "Cannot connect to license server system.", feature);
}

char *lc_errstring(LM_HANDLE *job)
{
    return job->error;
}

void lc_checkin(LM_HANDLE *job, const char *feature, int keep_connection)
{
}

int lc_get_attr(LM_HANDLE *job, int attribute, void **value)
{
    if (attribute == LM_A_BORROW_STAT)
    {
        *value = NULL;
        return 0;
    }

    return LM_NOFEATURE;
}

int lc_borrow_return(LM_HANDLE *job, const char *feature, const char *display)
{
    return fail(job, LM_NOTBORROWED, "No borrowed licence of this feature to return.", feature);
}
