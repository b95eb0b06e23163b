/*
 * Stand-in for the Windows kernel32 serial-port calls that MK3SLINK's SerialPortServices makes,
 * for Linux (Mono maps kernel32.dll here through MK3SLINK.dll.config). "COMn:" opens the file
 * COMn in the folder named by COWCULATOR_SERIAL_DIR (a serial device or a link to one); the
 * timeouts, line settings, purge and close work on it as on a Windows COM port.
 */
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#define MAXDWORD 0xFFFFFFFFu
#define PURGE_TXCLEAR 0x0004
#define PURGE_RXCLEAR 0x0008

typedef struct { uint32_t ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant,
	WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant; } COMMTIMEOUTS;
typedef struct { uint32_t DCBlength, BaudRate, Flags; uint16_t wReserved, XonLim, XoffLim;
	uint8_t ByteSize, Parity, StopBits; char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
	uint16_t wReserved1; } DCB;

static int last_error;
static char open_handles[1024];
static COMMTIMEOUTS timeouts[1024];

static int fail(void)
{
	last_error = errno == ENOENT ? 2 : errno == EACCES ? 5 : 31; /* not found, denied, general */
	return 0;
}

static int valid(intptr_t h)
{
	if (h >= 0 && h < 1024 && open_handles[h])
		return 1;
	last_error = 6; /* ERROR_INVALID_HANDLE */
	return 0;
}

int GetLastError(void)
{
	return last_error;
}

intptr_t CreateFileA(const char *name, uint32_t access, uint32_t share, uint32_t security,
	uint32_t creation, uint32_t flags, uint32_t template_file)
{
	char path[PATH_MAX];
	const char *dir = getenv("COWCULATOR_SERIAL_DIR");
	snprintf(path, sizeof path, "%s/%.*s", dir ? dir : ".", (int)strcspn(name, ":"), name);
	int fd = open(path, O_RDWR | O_NOCTTY);
	if (fd < 0 || fd >= 1024) {
		fail();
		if (fd >= 0)
			close(fd);
		return -1;
	}
	tcflush(fd, TCIFLUSH); /* a port opens with an empty input buffer */
	open_handles[fd] = 1;
	memset(&timeouts[fd], 0, sizeof timeouts[fd]);
	return fd;
}

int CloseHandle(intptr_t h)
{
	if (!valid(h))
		return 0;
	open_handles[h] = 0;
	return close(h) == 0 ? 1 : fail();
}

int SetCommTimeouts(intptr_t h, COMMTIMEOUTS *t)
{
	if (!valid(h))
		return 0;
	timeouts[h] = *t;
	return 1;
}

int SetCommState(intptr_t h, DCB *dcb)
{
	static const struct { uint32_t rate; speed_t speed; } rates[] = { {1200, B1200}, {2400, B2400},
		{4800, B4800}, {9600, B9600}, {19200, B19200}, {38400, B38400}, {57600, B57600}, {115200, B115200} };
	struct termios tio;
	if (!valid(h))
		return 0;
	if (tcgetattr(h, &tio) != 0)
		return fail();
	cfmakeraw(&tio);
	for (size_t i = 0; i < sizeof rates / sizeof rates[0]; i++)
		if (rates[i].rate == dcb->BaudRate) {
			cfsetispeed(&tio, rates[i].speed);
			cfsetospeed(&tio, rates[i].speed);
		}
	tio.c_cflag &= ~(CSIZE | PARENB | PARODD | CSTOPB | CRTSCTS);
	tio.c_cflag |= CLOCAL | CREAD | (dcb->ByteSize == 7 ? CS7 : dcb->ByteSize == 6 ? CS6 : dcb->ByteSize == 5 ? CS5 : CS8);
	if (dcb->Parity == 1 || dcb->Parity == 2)
		tio.c_cflag |= PARENB | (dcb->Parity == 1 ? PARODD : 0);
	if (dcb->StopBits == 2)
		tio.c_cflag |= CSTOPB;
	if (dcb->Flags & 0x4) /* fOutxCtsFlow */
		tio.c_cflag |= CRTSCTS;
	if (dcb->Flags & 0x300) /* fOutX, fInX */
		tio.c_iflag |= IXON | IXOFF;
	tio.c_cc[VMIN] = 0;
	tio.c_cc[VTIME] = 0;
	return tcsetattr(h, TCSANOW, &tio) == 0 ? 1 : fail();
}

/* Waits up to ms milliseconds (-1: for ever) for something to read. */
static int wait_readable(int fd, int ms)
{
	struct pollfd p = { fd, POLLIN, 0 };
	return poll(&p, 1, ms) > 0;
}

/* Windows' read timeouts: MAXDWORD/0/0 returns at once with what is buffered; MAXDWORD with a
 * total constant returns as soon as any byte is there, or empty after the constant; otherwise the
 * read waits for all n bytes up to the total timeout (none when both totals are 0). */
int ReadFile(intptr_t h, uint8_t *buffer, uint32_t n, uint32_t *done, void *overlapped)
{
	*done = 0;
	if (!valid(h))
		return 0;
	COMMTIMEOUTS t = timeouts[h];
	uint32_t total = t.ReadTotalTimeoutMultiplier * n + t.ReadTotalTimeoutConstant;
	int any = t.ReadIntervalTimeout == MAXDWORD;
	int ms = total > INT_MAX || (total == 0 && !any) ? -1 : (int)total;
	while (*done < n) {
		if (!wait_readable(h, ms))
			return 1;
		ssize_t got = read(h, buffer + *done, n - *done);
		if (got < 0)
			return fail();
		*done += got;
		if (any)
			break;
	}
	return 1;
}

int WriteFile(intptr_t h, const uint8_t *buffer, uint32_t n, uint32_t *done, void *overlapped)
{
	*done = 0;
	if (!valid(h))
		return 0;
	while (*done < n) {
		ssize_t put = write(h, buffer + *done, n - *done);
		if (put < 0)
			return fail();
		*done += put;
	}
	return 1;
}

int PurgeComm(intptr_t h, uint32_t flags)
{
	if (!valid(h))
		return 0;
	int which = (flags & PURGE_RXCLEAR) && (flags & PURGE_TXCLEAR) ? TCIOFLUSH
		: (flags & PURGE_TXCLEAR) ? TCOFLUSH : TCIFLUSH;
	return tcflush(h, which) == 0 ? 1 : fail();
}
