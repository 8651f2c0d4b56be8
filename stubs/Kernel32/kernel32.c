/*
 * Stand-in for the named events of Windows' Kernel32.dll (CreateEvent, OpenEvent, CloseHandle),
 * for LE-Queue and BraviFen running with Mono on Linux; each program's .config maps Kernel32.dll here.
 * An event is a lock file per name in the temporary folder, held (flock) by the process that created it
 * for as long as it runs: OpenEvent answers a handle while another holder exists, else 0.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

static int OpenLockFile(const char *name)
{
	char path[4096];
	const char *dir = getenv("TMPDIR");
	snprintf(path, sizeof(path), "%s/belsarel-event-%s", (dir != NULL && *dir != 0) ? dir : "/tmp", name);
	return open(path, O_RDWR | O_CREAT, 0666);
}

intptr_t CreateEvent(void *attributes, int manualReset, int initialState, const char *name)
{
	int fd = OpenLockFile(name);
	if (fd < 0)
		return 0;
	flock(fd, LOCK_EX | LOCK_NB);
	return fd + 1;
}

intptr_t OpenEvent(unsigned int desiredAccess, int inheritHandle, const char *name)
{
	int fd = OpenLockFile(name);
	if (fd < 0)
		return 0;
	if (flock(fd, LOCK_EX | LOCK_NB) == 0)
	{
		close(fd);
		return 0;
	}
	return fd + 1;
}

int CloseHandle(intptr_t handle)
{
	return close((int)handle - 1) == 0;
}
