/*
 * Stand-in for the makers' USB HID library Hid-Port.dll, which can't be had.
 * No USB: it holds a plain stand-in DSP device in memory. The device answers the frames the
 * program writes (header 0x12167707, function id, length in 32-bit words, page total, page
 * index, payload, checksum) through the receive callback, keeps a parameter image laid out as
 * the program's InfoTab streams it, eight preset slots and their names, and "updates" its
 * firmware from the file it is given, reporting progress page by page.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#ifdef _WIN32
#define EXPORT __declspec(dllexport)
#else
#define EXPORT __attribute__((visibility("default")))
#endif

typedef int (*proc_on_received)(const uint8_t *data, int len);
typedef int (*proc_on_update)(uint32_t state, uint32_t page_now, uint32_t page_max,
                              uint32_t frame_now, uint32_t frame_max);

#define FRAME_HEADER 0x12167707u
#define RECORD_SIZE 12              /* every parameter block is three words */
#define RECORD_COUNT 345            /* block ids 0 .. LX_MAX-1 */
#define IMAGE_HEAD 24               /* crc word and 20-byte name before the blocks */
#define IMAGE_SIZE (IMAGE_HEAD + RECORD_COUNT * RECORD_SIZE)
#define PRESETS 8
#define NAME_SIZE 32
#define PAGE_SIZE 48                /* bytes a save page carries */
#define UPDATE_PAGE 2048            /* firmware page and frame sizes the update dialog shows */
#define UPDATE_FRAME 56
#define RX_SIZE (64 * 1024)

/* 8 inputs with karaoke, 8 outputs, 31 bands each with high/low filters. */
#define PRODUCT_ID 0x88089F9Fu
#define DEVICE_NAME "DSP Stand-in"

static int attach_mode;
static int is_open;
static int selected;
static int update_finished;
static proc_on_received on_received;
static proc_on_update on_update;

static uint8_t rx[RX_SIZE];
static int rx_len;
static uint8_t image[IMAGE_SIZE];
static uint8_t slots[PRESETS + 1][IMAGE_SIZE];   /* 0 keeps the starting image, 1..8 the presets */
static char names[PRESETS][NAME_SIZE];
static uint8_t current_preset;
static int names_ready;

static uint16_t get16(const uint8_t *p) { return (uint16_t)(p[0] | p[1] << 8); }
static uint32_t get32(const uint8_t *p) { return get16(p) | (uint32_t)get16(p + 2) << 16; }
static void put16(uint8_t *p, uint16_t v) { p[0] = (uint8_t)v; p[1] = (uint8_t)(v >> 8); }
static void put32(uint8_t *p, uint32_t v) { put16(p, (uint16_t)v); put16(p + 2, (uint16_t)(v >> 16)); }

/* Word count plus every little-endian word, negated. */
static uint32_t checksum(const uint8_t *data, int len)
{
    uint32_t crc = (uint32_t)len / 4;
    if (len == 0)
        return 0;
    for (int i = 0; i + 3 < len; i += 4)
        crc += get32(data + i);
    return ~crc + 1;
}

static void reply(uint16_t fid, uint16_t cur, uint16_t tot, const uint8_t *data, int len)
{
    static uint8_t frame[16 + IMAGE_SIZE + 4];
    int padded = (len + 3) / 4 * 4;
    if (!on_received)
        return;
    put32(frame, FRAME_HEADER);
    put16(frame + 4, fid);
    put16(frame + 6, (uint16_t)(padded / 4));
    put16(frame + 8, tot);
    put16(frame + 10, cur);
    memset(frame + 12, 0, (size_t)padded);
    if (len > 0)
        memcpy(frame + 12, data, (size_t)len);
    put32(frame + 12 + padded, checksum(frame + 12, padded));
    on_received(frame, 16 + padded);
}

static void reply_code(uint32_t code)
{
    uint8_t p[4];
    put32(p, code);
    reply(1, 0, 0, p, 4);
}

static void reply_name(uint16_t fid, uint32_t index)
{
    uint8_t p[4 + NAME_SIZE];
    put32(p, index);
    memcpy(p + 4, names[index % PRESETS], NAME_SIZE);
    reply(fid, 0, 0, p, sizeof p);
}

static void init_names(void)
{
    if (names_ready)
        return;
    for (int i = 0; i < PRESETS; i++)
        snprintf(names[i], NAME_SIZE, "Preset %d", i + 1);
    names_ready = 1;
}

/* An audio set: load index, block id, then the block's record, placed where the image holds it. */
static void audio_set(const uint8_t *p, int len)
{
    if (len < 4 + RECORD_SIZE)
        return;
    uint16_t id = get16(p + 2);
    if (id < RECORD_COUNT)
        memcpy(image + IMAGE_HEAD + id * RECORD_SIZE, p + 4, RECORD_SIZE);
}

static void handle(uint16_t fid, uint16_t tot, uint16_t cur, const uint8_t *p, int len)
{
    init_names();
    switch (fid) {
    case 3: { /* device info */
        uint8_t info[24 + 20] = {0};
        put32(info, PRODUCT_ID);
        put32(info + 4, 0x00010000u);
        put16(info + 8, 2026);
        info[10] = 1;
        info[11] = 1;
        memcpy(info + 24, DEVICE_NAME, sizeof DEVICE_NAME - 1);
        reply(3, 0, 0, info, sizeof info);
        break;
    }
    case 8: { /* preset info */
        uint8_t info[8] = {PRESETS, 1, current_preset, 0};
        put32(info + 4, (1u << PRESETS) - 1);
        reply(8, 0, 0, info, sizeof info);
        break;
    }
    case 33: /* preset name */
        if (len >= 4)
            reply_name(33, get32(p) % PRESETS);
        break;
    case 32: /* rename a preset */
        if (len >= 4 + NAME_SIZE) {
            uint32_t index = get32(p) % PRESETS;
            memcpy(names[index], p + 4, NAME_SIZE);
            names[index][NAME_SIZE - 1] = 0;
            reply_name(32, index);
        }
        break;
    case 26: /* read all: the whole image in one frame */
        reply(26, 0, 0, image, IMAGE_SIZE);
        break;
    case 21: { /* save page: into the image, acked with its total and index */
        uint8_t ack[4];
        int at = cur * PAGE_SIZE;
        if (at < IMAGE_SIZE)
            memcpy(image + at, p, (size_t)(len < IMAGE_SIZE - at ? len : IMAGE_SIZE - at));
        put32(ack, 1);
        reply(21, cur, tot, ack, sizeof ack);
        break;
    }
    case 5:
        audio_set(p, len);
        reply_code(0);
        break;
    case 0x85: /* channel mask, then one audio set */
        if (len >= 4)
            audio_set(p + 4, len - 4);
        reply_code(0);
        break;
    case 9: /* store the image in preset 1..8: code 8 saved, 9 failed */
        if (len >= 4 && get32(p) >= 1 && get32(p) <= PRESETS) {
            current_preset = (uint8_t)get32(p);
            memcpy(slots[current_preset], image, IMAGE_SIZE);
            reply_code(8);
        } else {
            reply_code(9);
        }
        break;
    case 10: /* load preset 1..8, or 0 for the starting image */
        if (len >= 4 && get32(p) <= PRESETS) {
            current_preset = (uint8_t)get32(p);
            memcpy(image, slots[current_preset], IMAGE_SIZE);
        }
        reply(10, 0, 0, image, IMAGE_SIZE);
        break;
    default:
        reply_code(0);
        break;
    }
}

/* Takes every whole frame out of the receive buffer; bytes before a header are dropped. */
static void parse(void)
{
    int pos = 0;
    while (rx_len - pos >= 16) {
        if (get32(rx + pos) != FRAME_HEADER) {
            pos++;
            continue;
        }
        int len = get16(rx + pos + 6) * 4;
        if (rx_len - pos < 16 + len)
            break;
        const uint8_t *payload = rx + pos + 12;
        if (get32(payload + len) == checksum(payload, len))
            handle(get16(rx + pos + 4), get16(rx + pos + 8), get16(rx + pos + 10), payload, len);
        pos += 16 + len;
    }
    memmove(rx, rx + pos, (size_t)(rx_len - pos));
    rx_len -= pos;
}

EXPORT int hid_usb_attach(int n)
{
    attach_mode = n;
    return 1;
}

EXPORT int hid_usb_scan(void)
{
    return 1;
}

EXPORT int hid_usb_is_open(void)
{
    return is_open;
}

EXPORT int hid_usb_list_count(void)
{
    return 1;
}

EXPORT const uint16_t *hid_usb_list_item(int index)
{
    static uint16_t text[64];
    const char *name = attach_mode ? DEVICE_NAME " (update)" : DEVICE_NAME;
    int i = 0;
    if (index != 0)
        return NULL;
    for (; name[i] && i < 63; i++)
        text[i] = (uint16_t)name[i];
    text[i] = 0;
    return text;
}

EXPORT void hid_usb_set_select(int n)
{
    selected = n;
}

EXPORT int hid_usb_get_select(void)
{
    return selected;
}

EXPORT int hid_uart_open(void)
{
    is_open = selected == 0;
    rx_len = 0;
    return is_open;
}

EXPORT int hid_uart_close(void)
{
    is_open = 0;
    return 1;
}

EXPORT int hid_uart_put(const uint8_t *data, int length)
{
    if (!is_open || length <= 0)
        return 0;
    if (length > RX_SIZE - rx_len)
        rx_len = 0;
    if (length > RX_SIZE)
        return 0;
    memcpy(rx + rx_len, data, (size_t)length);
    rx_len += length;
    parse();
    return length;
}

EXPORT void hid_uart_set_event(proc_on_received ev)
{
    on_received = ev;
}

EXPORT void hid_update_set_event(proc_on_update ev)
{
    on_update = ev;
}

static FILE *open_utf16(const uint16_t *path)
{
#ifdef _WIN32
    return _wfopen((const wchar_t *)path, L"rb");
#else
    char name[4096];
    int n = 0;
    for (; *path && n < (int)sizeof name - 4; path++) {
        uint32_t c = *path;
        if (c >= 0xD800 && c < 0xDC00 && path[1] >= 0xDC00 && path[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++path - 0xDC00);
        if (c < 0x80) {
            name[n++] = (char)c;
        } else if (c < 0x800) {
            name[n++] = (char)(0xC0 | c >> 6);
            name[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            name[n++] = (char)(0xE0 | c >> 12);
            name[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            name[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            name[n++] = (char)(0xF0 | c >> 18);
            name[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            name[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            name[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    name[n] = 0;
    return fopen(name, "rb");
#endif
}

/* Reads the firmware file page by page, reporting each page (state 2), then done (state 4). */
EXPORT int hid_update_begin(const uint16_t *path)
{
    static uint8_t page[UPDATE_PAGE];
    uint32_t frames = (UPDATE_PAGE + UPDATE_FRAME - 1) / UPDATE_FRAME;
    long size;
    FILE *f;

    update_finished = 0;
    if (!attach_mode || !path || !(f = open_utf16(path)))
        return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    uint32_t pages = (uint32_t)((size + UPDATE_PAGE - 1) / UPDATE_PAGE);
    for (uint32_t i = 0; i < pages; i++) {
        if (fread(page, 1, UPDATE_PAGE, f) == 0)
            break;
        if (on_update)
            on_update(2, i + 1, pages, frames, frames);
    }
    fclose(f);
    update_finished = 1;
    if (on_update)
        on_update(4, pages, pages, frames, frames);
    return 1;
}

EXPORT int hid_update_is_finish(void)
{
    return update_finished;
}

EXPORT int hid_update_mode(void)
{
    return attach_mode;
}

EXPORT int hid_update_end(void)
{
    update_finished = 0;
    attach_mode = 0;
    return 1;
}
