/* Stands in for the YiJie (gangaOnline) native SDK helper: a plain sign-in and billing stand-in, no network. */
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* What the engine stand-in hands as the activity: queues a SendMessage for the next frame. */
typedef void (*send_message_fn)(const char *gameObject, const char *method, const char *message);

/* "exit", "login" and "logout" clash with C library names, so the C names differ and the
   exported symbol names are set with asm labels. */
EXPORT void yijie_exit(void *context, const char *gameObject, const char *listener) __asm__("exit");
EXPORT void yijie_login(void *context, const char *customParams) __asm__("login");
EXPORT void yijie_logout(void *context, const char *customParams) __asm__("logout");

#define DEFAULT_USER_ID "10001"
#define DEFAULT_USER_NAME "player1"
#define CHANNEL_ID "standin"
#define PRODUCT_CODE "standin-product"

static char login_object[256];
static char login_method[256];
static char create_object[256], create_method[256];
static char role_id[256], role_name[256], role_level[64], zone_id[256], zone_name[256];
static char data_key[256], data_value[4096];
static char extend_data[4096], extend_object[256], extend_method[256];
static volatile int pay_result = 1; /* 0 = paid, 1 = not paid; only gangaTestSetPayResult changes it */

static const char *s(const char *p) { return p ? p : ""; }

static void keep(char *buf, size_t size, const char *value)
{
    snprintf(buf, size, "%s", s(value));
}

/* Growing text buffer for building a JSON answer. */
typedef struct { char *p; size_t len, cap; int failed; } text;

static void put(text *t, const char *bytes, size_t n)
{
    if (t->failed) return;
    if (t->len + n + 1 > t->cap) {
        size_t cap = t->cap ? t->cap : 256;
        while (t->len + n + 1 > cap) cap *= 2;
        char *p = realloc(t->p, cap);
        if (!p) { t->failed = 1; return; }
        t->p = p;
        t->cap = cap;
    }
    memcpy(t->p + t->len, bytes, n);
    t->len += n;
    t->p[t->len] = '\0';
}

static void raw(text *t, const char *str) { put(t, str, strlen(str)); }

/* Appends a JSON string literal; UTF-8 bytes pass through, control characters are escaped. */
static void str(text *t, const char *value)
{
    const unsigned char *c = (const unsigned char *)s(value);
    raw(t, "\"");
    for (; *c; c++) {
        char esc[8];
        switch (*c) {
        case '"': raw(t, "\\\""); break;
        case '\\': raw(t, "\\\\"); break;
        case '\b': raw(t, "\\b"); break;
        case '\f': raw(t, "\\f"); break;
        case '\n': raw(t, "\\n"); break;
        case '\r': raw(t, "\\r"); break;
        case '\t': raw(t, "\\t"); break;
        default:
            if (*c < 0x20) {
                snprintf(esc, sizeof esc, "\\u%04x", *c);
                raw(t, esc);
            } else {
                put(t, (const char *)c, 1);
            }
        }
    }
    raw(t, "\"");
}

/* Sends the built answer through the context pointer, then frees it. */
static void answer(void *context, const char *gameObject, const char *method, text *t)
{
    if (context && gameObject && method && *gameObject && *method && !t->failed && t->p)
        ((send_message_fn)context)(gameObject, method, t->p);
    free(t->p);
}

/* {"result":"<code>","data":"<data>"} to gameObject.method */
static void answer_result_data(void *context, const char *gameObject, const char *method,
                               const char *code, const char *data)
{
    text t = {0};
    raw(&t, "{\"result\":");
    str(&t, code);
    raw(&t, ",\"data\":");
    str(&t, data);
    raw(&t, "}");
    answer(context, gameObject, method, &t);
}

/* Reads GAME_SIGNIN_USER = "<numeric id>:<name>"; falls back to 10001:player1. */
static void signin_user(char *id, size_t id_size, char *name, size_t name_size)
{
    const char *v = getenv("GAME_SIGNIN_USER");
    const char *colon = v ? strchr(v, ':') : NULL;
    size_t id_len = colon ? (size_t)(colon - v) : 0;
    size_t i;
    int ok = colon && id_len > 0 && id_len <= 18 && colon[1] != '\0'
             && strlen(colon + 1) < name_size;
    for (i = 0; ok && i < id_len; i++)
        if (v[i] < '0' || v[i] > '9') ok = 0;
    if (ok) {
        snprintf(id, id_size, "%.*s", (int)id_len, v);
        snprintf(name, name_size, "%s", colon + 1);
    } else {
        snprintf(id, id_size, "%s", DEFAULT_USER_ID);
        snprintf(name, name_size, "%s", DEFAULT_USER_NAME);
    }
}

EXPORT void setLoginListener(void *context, const char *gameObject, const char *listener)
{
    (void)context;
    keep(login_object, sizeof login_object, gameObject);
    keep(login_method, sizeof login_method, listener);
}

void yijie_login(void *context, const char *customParams)
{
    char id[32], name[256], token[64];
    text t = {0};
    signin_user(id, sizeof id, name, sizeof name);
    snprintf(token, sizeof token, "token-%s", id);
    raw(&t, "{\"result\":\"1\",\"customParams\":");
    str(&t, customParams);
    raw(&t, ",\"userinfo\":{\"id\":");
    str(&t, id);
    raw(&t, ",\"channelid\":");
    str(&t, CHANNEL_ID);
    raw(&t, ",\"channeluserid\":");
    str(&t, name);
    raw(&t, ",\"username\":");
    str(&t, name);
    raw(&t, ",\"token\":");
    str(&t, token);
    raw(&t, ",\"productcode\":");
    str(&t, PRODUCT_CODE);
    raw(&t, "}}");
    answer(context, login_object, login_method, &t);
}

void yijie_logout(void *context, const char *customParams)
{
    text t = {0};
    raw(&t, "{\"result\":\"0\",\"customParams\":");
    str(&t, customParams);
    raw(&t, "}");
    answer(context, login_object, login_method, &t);
}

/* The user confirms exiting through the platform's dialog. */
void yijie_exit(void *context, const char *gameObject, const char *listener)
{
    answer_result_data(context, gameObject, listener, "0", "true");
}

static void answer_pay(void *context, const char *gameObject, const char *callBackInfo,
                       const char *payResultListener)
{
    answer_result_data(context, gameObject, payResultListener, pay_result == 0 ? "0" : "1",
                       callBackInfo);
}

EXPORT void charge(void *context, const char *gameObject, const char *itemName, int unitPrice,
                   int count, const char *callBackInfo, const char *callBackUrl,
                   const char *payResultListener)
{
    (void)itemName; (void)unitPrice; (void)count; (void)callBackUrl;
    answer_pay(context, gameObject, callBackInfo, payResultListener);
}

EXPORT void pay(void *context, const char *gameObject, int unitPrice, const char *unitName,
                int count, const char *callBackInfo, const char *callBackUrl,
                const char *payResultListener)
{
    (void)unitPrice; (void)unitName; (void)count; (void)callBackUrl;
    answer_pay(context, gameObject, callBackInfo, payResultListener);
}

EXPORT void payExtend(void *context, const char *gameObject, int unitPrice, const char *unitName,
                      const char *itemCode, const char *remain, int count,
                      const char *callBackInfo, const char *callBackUrl,
                      const char *payResultListener)
{
    (void)unitPrice; (void)unitName; (void)itemCode; (void)remain; (void)count; (void)callBackUrl;
    answer_pay(context, gameObject, callBackInfo, payResultListener);
}

/* For tests only: 0 makes the following payments succeed, anything else makes them not paid. */
EXPORT void gangaTestSetPayResult(int code)
{
    pay_result = code == 0 ? 0 : 1;
}

EXPORT void onCreate_listener(void *context, const char *gameObject, const char *listener)
{
    (void)context;
    keep(create_object, sizeof create_object, gameObject);
    keep(create_method, sizeof create_method, listener);
}

EXPORT void setRoleData(void *context, const char *roleId, const char *roleName,
                        const char *roleLevel, const char *zoneId, const char *zoneName)
{
    (void)context;
    keep(role_id, sizeof role_id, roleId);
    keep(role_name, sizeof role_name, roleName);
    keep(role_level, sizeof role_level, roleLevel);
    keep(zone_id, sizeof zone_id, zoneId);
    keep(zone_name, sizeof zone_name, zoneName);
}

EXPORT void setData(void *context, const char *key, const char *value)
{
    (void)context;
    keep(data_key, sizeof data_key, key);
    keep(data_value, sizeof data_value, value);
}

EXPORT void extend(void *context, const char *data, const char *gameObject, const char *listener)
{
    (void)context;
    keep(extend_data, sizeof extend_data, data);
    keep(extend_object, sizeof extend_object, gameObject);
    keep(extend_method, sizeof extend_method, listener);
}

EXPORT int isMusicEnabled(void *context)
{
    (void)context;
    return 1;
}
