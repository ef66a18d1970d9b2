/* Stand-in for winhttp.dll under Mono: the calls DataSourceBase makes, answered as Windows does on a
   machine where no proxy is set (no IE proxy settings, no auto-proxy script found). */
#include <stdlib.h>
#include <string.h>
#include <errno.h>

#define ERROR_WINHTTP_AUTODETECTION_FAILED 12180

typedef struct {
    int fAutoDetect;
    void *lpszAutoConfigUrl;
    void *lpszProxy;
    void *lpszProxyBypass;
} WINHTTP_CURRENT_USER_IE_PROXY_CONFIG;

typedef struct {
    unsigned int dwAccessType;
    void *lpszProxy;
    void *lpszProxyBypass;
} WINHTTP_PROXY_INFO;

/* No proxy configured: success, with every field empty. */
int WinHttpGetIEProxyConfigForCurrentUser(WINHTTP_CURRENT_USER_IE_PROXY_CONFIG *config)
{
    memset(config, 0, sizeof(*config));
    return 1;
}

/* A session handle that only WinHttpCloseHandle uses. */
void *WinHttpOpen(const void *agent, unsigned int accessType, const void *proxyName, const void *proxyBypass, unsigned int flags)
{
    return malloc(1);
}

/* No auto-proxy script can be found or run here: fails as Windows does when detection finds none. */
int WinHttpGetProxyForUrl(void *session, const void *url, void *options, WINHTTP_PROXY_INFO *info)
{
    errno = ERROR_WINHTTP_AUTODETECTION_FAILED;
    return 0;
}

int WinHttpCloseHandle(void *handle)
{
    free(handle);
    return 1;
}
