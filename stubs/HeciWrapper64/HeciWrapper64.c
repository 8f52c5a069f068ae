/*
 * Stands in for the native HECI wrapper library (HeciWrapper64.dll) and the ME device behind the
 * Intel MEI driver. Without a device the library answers as a machine with no ME: HECI_Init fails.
 * The environment variable HECI_DEVICE_FILE names a device state file; while it names a readable
 * file, HECI_Init connects and every message sent is answered from that file.
 *
 * Device state file: one exchange a line, "<request hex> <reply hex>"; blank lines and lines
 * starting with '#' are skipped. A request with no line gets no reply (the receive times out).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define BUFFER_SIZE 4096

struct exchange {
    unsigned char *request, *reply;
    int request_len, reply_len;
};

static struct exchange *exchanges;
static int exchange_count;
static const struct exchange *pending;

static int hex_to_bytes(const char *hex, unsigned char **out)
{
    int len = (int)strlen(hex) / 2, i;
    *out = malloc(len > 0 ? len : 1);
    for (i = 0; i < len; i++) {
        unsigned int b;
        if (sscanf(hex + 2 * i, "%2x", &b) != 1) return -1;
        (*out)[i] = (unsigned char)b;
    }
    return len;
}

void HECI_Deinit(void)
{
    int i;
    for (i = 0; i < exchange_count; i++) {
        free(exchanges[i].request);
        free(exchanges[i].reply);
    }
    free(exchanges);
    exchanges = NULL;
    exchange_count = 0;
    pending = NULL;
}

int HECI_Init(const unsigned char *guid)
{
    const char *path = getenv("HECI_DEVICE_FILE");
    static char line[2 * BUFFER_SIZE * 2 + 16];
    char request[2 * BUFFER_SIZE + 1], reply[2 * BUFFER_SIZE + 1];
    FILE *file;
    (void)guid;

    HECI_Deinit();
    if (path == NULL || (file = fopen(path, "r")) == NULL) return -1;
    while (fgets(line, sizeof line, file) != NULL) {
        struct exchange e;
        if (line[0] == '#' || sscanf(line, "%8192s %8192s", request, reply) != 2) continue;
        e.request_len = hex_to_bytes(request, &e.request);
        e.reply_len = hex_to_bytes(reply, &e.reply);
        if (e.request_len < 0 || e.reply_len < 0) continue;
        exchanges = realloc(exchanges, sizeof e * (exchange_count + 1));
        exchanges[exchange_count++] = e;
    }
    fclose(file);
    return 0;
}

int HECI_doIoctl(int code, void *inbuf, int inlen, void *outbuf, int outlen)
{
    (void)code; (void)inbuf; (void)inlen; (void)outbuf; (void)outlen;
    return -1;
}

int HECI_SendMessage(const unsigned char *buffer, int len, int timeout)
{
    int i;
    (void)timeout;
    pending = NULL;
    for (i = 0; i < exchange_count; i++)
        if (exchanges[i].request_len == len && memcmp(exchanges[i].request, buffer, len) == 0)
            pending = &exchanges[i];
    return len;
}

int HECI_ReceiveMessage(unsigned char *buffer, int len, int timeout)
{
    int n;
    (void)timeout;
    if (pending == NULL) return 0;
    n = pending->reply_len < len ? pending->reply_len : len;
    memcpy(buffer, pending->reply, n);
    pending = NULL;
    return n;
}

uint64_t HECI_GetBufferSize(void)
{
    return BUFFER_SIZE;
}

void *HECI_GetHandle(void)
{
    return exchanges != NULL ? (void *)exchanges : NULL;
}
