/*
 * Stand-in for the handheld device: the coredll.dll and sms.dll functions the program imports
 * (Utility, GARLATOTextBox, GARLATOComboBox, Win32Helper). Built into libcoredll.so and
 * libsms.so beside the exe, where Mono finds them. The platform type is "PocketPC" unless
 * DEVICE_PLATFORM_TYPE asks for another ("SmartPhone"); the device name is fixed; the phone
 * number comes from DEVICE_PHONE_NUMBER, and without it SmsGetPhoneNumber fails. Everything
 * else does nothing and returns 0: no window system, power manager or drawing stands behind it.
 */
#include <stdlib.h>
#include <string.h>

#define SPI_GETPLATFORMTYPE 257
#define SPI_GETOEMINFO 258

static int copy_text(char *buffer, unsigned int bufferBytes, const char *text)
{
    /* The caller passes the size in bytes of a two-byte-per-character buffer. */
    size_t room = bufferBytes / 2;

    if (buffer == NULL || room == 0)
        return 0;
    strncpy(buffer, text, room - 1);
    buffer[room - 1] = '\0';
    return 1;
}

int SystemParametersInfo(unsigned int action, unsigned int param, char *buffer, int winIni)
{
    const char *platform = getenv("DEVICE_PLATFORM_TYPE");

    if (action == SPI_GETPLATFORMTYPE)
        return copy_text(buffer, param, (platform != NULL && platform[0] != '\0') ? platform : "PocketPC");
    if (action == SPI_GETOEMINFO)
        return copy_text(buffer, param, "StandInDevice");
    return 0;
}

/* Writes the number as UTF-16 from byte 4, the way Utility.PhoneNumber reads it. */
int SmsGetPhoneNumber(unsigned char *address)
{
    const char *phone = getenv("DEVICE_PHONE_NUMBER");
    size_t i;

    if (address == NULL || phone == NULL || phone[0] == '\0')
        return -1;
    memset(address, 0, 518);
    for (i = 0; phone[i] != '\0' && i < 255; i++)
        address[4 + i * 2] = (unsigned char)phone[i];
    return 0;
}

void SystemIdleTimerReset(void) { }
int PowerPolicyNotify(int policy, unsigned int data) { return 0; }
void keybd_event(unsigned char vk, unsigned char scan, int flags, int extraInfo) { }
int PostMessage(void *window, unsigned int message, unsigned int wParam, unsigned int lParam) { return 0; }
void *SendMessage(void *window, unsigned int message, unsigned int wParam, unsigned int lParam) { return NULL; }
void *GetCapture(void) { return NULL; }
void *GetWindow(void *window, int command) { return NULL; }
int GradientFill(void *hdc, void *vertices, unsigned int vertexCount, void *mesh, unsigned int meshCount, unsigned int mode) { return 0; }
