/*
 * Stand-in for the Windows kernel32 calls OpenProcess, ReadProcessMemory and CloseHandle, for
 * running on Linux, with the signatures that ModuleIntegrity declares. A process handle is the
 * file descriptor of /proc/<pid>/mem plus one, so that no open descriptor gives the handle 0 that
 * means failure. Built by kernel32.targets into libkernel32.dll.so, the file the .NET runtime
 * loads on Linux for [DllImport("kernel32.dll")].
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

/* Opens the memory of process dwProcessId for reading; 0 when it can't be opened. */
intptr_t OpenProcess(uint32_t dwDesiredAccess, int32_t bInheritHandle, uint32_t dwProcessId)
{
    char path[32];
    snprintf(path, sizeof path, "/proc/%u/mem", dwProcessId);
    int fd = open(path, O_RDONLY | O_CLOEXEC);
    return fd < 0 ? 0 : (intptr_t)fd + 1;
}

/* Reads nSize bytes at lpBaseAddress; true only when all of them were read. */
int32_t ReadProcessMemory(intptr_t hProcess, intptr_t lpBaseAddress, uint8_t *lpBuffer,
                          int32_t nSize, int32_t *lpNumberOfBytesRead)
{
    int32_t total = 0;
    while (total < nSize)
    {
        ssize_t n = pread((int)(hProcess - 1), lpBuffer + total, (size_t)(nSize - total),
                          (off_t)(lpBaseAddress + total));
        if (n <= 0)
            break;
        total += (int32_t)n;
    }
    if (lpNumberOfBytesRead)
        *lpNumberOfBytesRead = total;
    return total == nSize;
}

/* Closes a handle from OpenProcess. */
int32_t CloseHandle(intptr_t hObject)
{
    return close((int)(hObject - 1)) == 0;
}
