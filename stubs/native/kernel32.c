/* Stand-in for the kernel32 named-pipe calls of MessagePipe: a Windows named pipe cannot carry
   data under Mono, so the server pipe waits for good and a client never finds a server. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <unistd.h>

static intptr_t nextHandle = 1000;

intptr_t CreateNamedPipe(const void *name, uint32_t openMode, uint32_t pipeMode, uint32_t maxInstances,
                         uint32_t outSize, uint32_t inSize, uint32_t timeout, void *security)
{
    return __sync_fetch_and_add(&nextHandle, 1);
}

/* pause() also wakes for Mono's GC signals; only Mono's shutdown (or the unloading of the thread's
   app domain, e.g. a test runner's) ends the wait, so the thread can go back to managed code and be
   aborted instead of holding the exit up. */
int32_t ConnectNamedPipe(intptr_t pipe, void *overlapped)
{
    int (*shuttingDown)(void) = (int (*)(void))dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down");
    void *(*domain)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_domain_get");
    int (*unloading)(void *) = (int (*)(void *))dlsym(RTLD_DEFAULT, "mono_domain_is_unloading");
    do
        pause();
    while ((!shuttingDown || !shuttingDown()) && (!unloading || !domain || !unloading(domain())));
    return 0;
}

intptr_t CreateFile(const void *name, uint32_t access, uint32_t share, void *security,
                    uint32_t disposition, uint32_t flags, void *templateFile)
{
    return -1; /* INVALID_HANDLE_VALUE */
}

int32_t DisconnectNamedPipe(intptr_t pipe)
{
    return 1;
}
