/*
 * Stand-in for the signature pad's native driver SignPadDotNet.dll. The pad is a device and is
 * not rebuilt here: this only lets the program's own code run. The pad is plugged in while the
 * environment variable SIGNPAD_PEN names an existing file; each line "x y pressure" (raw values)
 * appended to that file after the first callback registration is one pen sample.
 * Build: gcc -shared -fPIC -o stubs/libSignPadDotNet.so stubs/SignPadDotNet.c -lpthread
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef struct { int x; int y; int press; } PEN;
typedef struct { int max_x; int max_y; int max_press; int lcd_width; int lcd_height; } CAPS;
typedef int (*PenValuesHandler)(PEN pen);

static volatile int connected;
static volatile int following;
static PenValuesHandler volatile callback;
static pthread_t follower;

static const char *pen_file(void)
{
	const char *path = getenv("SIGNPAD_PEN");
	return path != NULL && access(path, F_OK) == 0 ? path : NULL;
}

/* Follows the pen file, as tail -f does, and hands each new line to the callback. */
static void *follow(void *file)
{
	char line[256];
	size_t len = 0;
	PEN pen;

	while (following) {
		if (fgets(line + len, sizeof line - len, file) == NULL) {
			clearerr(file);
			usleep(10000);
			continue;
		}
		len = strlen(line);
		if (line[len - 1] != '\n' && len < sizeof line - 1)
			continue;
		len = 0;
		if (sscanf(line, "%d %d %d", &pen.x, &pen.y, &pen.press) == 3 && callback != NULL)
			callback(pen);
	}
	fclose(file);
	return NULL;
}

int isConnected(void)
{
	return connected;
}

int Connect(int h, int nPort)
{
	connected = pen_file() != NULL;
	return connected;
}

int Disconnect(void)
{
	if (following) {
		following = 0;
		pthread_join(follower, NULL);
	}
	connected = 0;
	return 0;
}

void onCDllCallback(PenValuesHandler cb)
{
	const char *path = pen_file();
	FILE *file;

	callback = cb;
	if (following || path == NULL || (file = fopen(path, "r")) == NULL)
		return;
	fseek(file, 0, SEEK_END);
	following = 1;
	pthread_create(&follower, NULL, follow, file);
}

CAPS GetCapabilities(void)
{
	CAPS caps = { 0, 0, 0, 0, 0 };
	if (connected) {
		caps.max_x = 10000;
		caps.max_y = 7500;
		caps.max_press = 1024;
		caps.lcd_width = 640;
		caps.lcd_height = 480;
	}
	return caps;
}

void ClearScreen(void)
{
	fprintf(stderr, "pad: screen cleared\n");
}

void setImage(const char *path)
{
	fprintf(stderr, "pad: background image %s\n", path);
}
