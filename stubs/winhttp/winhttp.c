/*
 * Stand-in for winhttp.dll (not on this system), loaded through Mono's dllmap (see
 * winhttp.targets): the current user's proxy as the system states it, from the environment
 * variable http_proxy (else HTTP_PROXY), given as "host:port" like the Windows setting.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    int32_t autoDetect;
    uint16_t *autoConfigUrl;
    uint16_t *proxy;
    uint16_t *proxyBypass;
} WINHTTP_CURRENT_USER_IE_PROXY_CONFIG;

/* A UTF-16 copy of the first length bytes of text; the caller's marshaller frees it. */
static uint16_t *wide(const char *text, size_t length)
{
    uint16_t *result = malloc((length + 1) * sizeof(uint16_t));
    for (size_t i = 0; i < length; i++) result[i] = (unsigned char)text[i];
    result[length] = 0;
    return result;
}

int32_t WinHttpGetIEProxyConfigForCurrentUser(WINHTTP_CURRENT_USER_IE_PROXY_CONFIG *config)
{
    memset(config, 0, sizeof *config);
    const char *proxy = getenv("http_proxy");
    if (proxy == NULL || *proxy == 0) proxy = getenv("HTTP_PROXY");
    if (proxy == NULL || *proxy == 0) return 0;

    /* "http://user:secret@host:port/" gives "host:port". */
    const char *start = strstr(proxy, "://");
    start = start == NULL ? proxy : start + 3;
    const char *at = strchr(start, '@');
    if (at != NULL) start = at + 1;
    size_t length = strcspn(start, "/");
    config->proxy = wide(start, length);
    return 1;
}
