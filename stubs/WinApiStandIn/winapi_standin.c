/*
 * Stand-in for the Windows entry points evvelor.exe calls (kernel32 GetNamedPipeServerProcessId,
 * OpenProcess, ProcessIdToSessionId, CloseHandle; advapi32 OpenProcessToken; shell32
 * SHGetKnownFolderPath), for running it under Mono on Linux. Each answer comes from this OS:
 *  - Mono's named pipe is a Unix domain socket and its SafePipeHandle is the socket's descriptor,
 *    so the pipe server's process id is the peer's SO_PEERCRED pid;
 *  - a process handle is the process id; a process token is the process's effective uid, which
 *    is what Mono's WindowsIdentity(IntPtr) takes as a token;
 *  - a process's session is its login session (/proc/<pid>/sessionid), or its POSIX session
 *    where the kernel keeps no login sessions.
 * Built by stubs/CoreStandIn/CoreStandIn.csproj as libkernel32.dll.so, libadvapi32.dll.so and
 * libshell32.dll.so; README.md tells how Mono is pointed at them.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef void *HANDLE;
typedef uint16_t WCHAR;

#define E_INVALIDARG ((int32_t)0x80070057)
#define E_FILE_NOT_FOUND ((int32_t)0x80070002)
#define E_OUTOFMEMORY ((int32_t)0x8007000E)

/* Returns 1 and the number after `key` in /proc/<pid>/<file>, or 0. */
static int read_proc_number(DWORD pid, const char *file, const char *key, int field, unsigned long *value)
{
	char path[64], line[256];
	snprintf(path, sizeof path, "/proc/%u/%s", pid, file);
	FILE *f = fopen(path, "r");
	if (!f)
		return 0;
	int found = 0;
	while (!found && fgets(line, sizeof line, f)) {
		if (strncmp(line, key, strlen(key)) != 0)
			continue;
		char *p = line + strlen(key);
		for (int i = 0; i <= field; i++) {
			char *end;
			*value = strtoul(p, &end, 10);
			if (end == p)
				break;
			p = end;
			found = i == field;
		}
	}
	fclose(f);
	return found;
}

BOOL GetNamedPipeServerProcessId(intptr_t pipe, DWORD *serverProcessId)
{
	struct ucred cred;
	socklen_t length = sizeof cred;
	if (getsockopt((int)pipe, SOL_SOCKET, SO_PEERCRED, &cred, &length) != 0)
		return 0;
	if (cred.pid <= 0) {
		errno = ENOTCONN;
		return 0;
	}
	*serverProcessId = (DWORD)cred.pid;
	return 1;
}

HANDLE OpenProcess(DWORD desiredAccess, BOOL inheritHandle, DWORD processId)
{
	(void)desiredAccess;
	(void)inheritHandle;
	/* EPERM still means the process exists: it belongs to another user. */
	if (processId == 0 || (kill((pid_t)processId, 0) != 0 && errno != EPERM)) {
		errno = ESRCH;
		return NULL;
	}
	return (HANDLE)(intptr_t)processId;
}

BOOL OpenProcessToken(HANDLE processHandle, DWORD desiredAccess, HANDLE *tokenHandle)
{
	(void)desiredAccess;
	unsigned long uid;
	/* "Uid:" holds the real, effective, saved and file-system uids; the effective one counts. */
	if (processHandle == NULL || !read_proc_number((DWORD)(intptr_t)processHandle, "status", "Uid:", 1, &uid)) {
		errno = ESRCH;
		return 0;
	}
	*tokenHandle = (HANDLE)(intptr_t)uid;
	return 1;
}

BOOL ProcessIdToSessionId(DWORD processId, DWORD *sessionId)
{
	unsigned long session;
	if (read_proc_number(processId, "sessionid", "", 0, &session)) {
		*sessionId = (DWORD)session;
		return 1;
	}
	pid_t sid = getsid((pid_t)processId);
	if (sid < 0)
		return 0;
	*sessionId = (DWORD)sid;
	return 1;
}

/* Handles here are process ids and uids, which hold nothing to release. */
BOOL CloseHandle(HANDLE handle)
{
	if (handle == NULL) {
		errno = EBADF;
		return 0;
	}
	return 1;
}

/* FOLDERID_UserProfiles {0762D272-C50A-4BB0-A382-697DCD729B80}, as laid out in memory. */
static const unsigned char UserProfiles[16] = {
	0x72, 0xD2, 0x62, 0x07, 0x0A, 0xC5, 0xB0, 0x4B, 0xA3, 0x82, 0x69, 0x7D, 0xCD, 0x72, 0x9B, 0x80
};

/* The string is allocated with malloc, which Mono's Marshal.FreeCoTaskMem releases with free. */
int32_t SHGetKnownFolderPath(const void *folderId, DWORD flags, HANDLE token, WCHAR **path)
{
	(void)flags;
	(void)token;
	*path = NULL;
	if (folderId == NULL || memcmp(folderId, UserProfiles, sizeof UserProfiles) != 0)
		return E_INVALIDARG;
	/* The folder that holds the users' home folders. */
	const char *folder = "/home";
	struct stat st;
	if (stat(folder, &st) != 0 || !S_ISDIR(st.st_mode))
		return E_FILE_NOT_FOUND;
	size_t length = strlen(folder);
	WCHAR *result = malloc((length + 1) * sizeof(WCHAR));
	if (result == NULL)
		return E_OUTOFMEMORY;
	for (size_t i = 0; i <= length; i++)
		result[i] = (WCHAR)(unsigned char)folder[i];
	*path = result;
	return 0;
}
