/* Stand-in for USBLibrary.dll (the frame's USB device library), built by Native.csproj as
 * libUSBLibrary.so. A device stand-in: no USB device is attached here. DeviceCount is 0, Open
 * gives no handle, and every other entry point (called only on an open device) answers
 * "nothing": zero, false, empty names, no data transferred. */
#include <stdint.h>
#include <stddef.h>

typedef void *HANDLE;
static const uint16_t empty_name[1] = { 0 };

#define BYTE_GETTER(name) uint8_t name(HANDLE h) { (void)h; return 0; }
#define EP_BYTE_GETTER(name) uint8_t name(HANDLE h, uint8_t ep) { (void)h; (void)ep; return 0; }

uint32_t DllMain(void) { return 1; }
void Shutdown(HANDLE h) { (void)h; }
int32_t DeviceCount(HANDLE h) { (void)h; return 0; }
HANDLE Open(int32_t devID) { (void)devID; return NULL; }
int32_t IsOpen(HANDLE h) { (void)h; return 0; }
int32_t Close(HANDLE h) { (void)h; return 0; }
const uint16_t *GetDeviceName(HANDLE h) { (void)h; return empty_name; }
const uint16_t *GetFriendlyName(HANDLE h) { (void)h; return empty_name; }
const uint16_t *GetManufacturerName(HANDLE h) { (void)h; return empty_name; }
/* the caller marshals this as a string it frees, so no name is NULL */
uint16_t *GetProductName(HANDLE h) { (void)h; return NULL; }
void Reset(HANDLE h) { (void)h; }
int32_t Reconnect(HANDLE h) { (void)h; return 0; }
uint64_t GetDriverVersion(HANDLE h) { (void)h; return 0; }
int32_t TXVendorRequest(HANDLE h, uint8_t code, uint8_t *data, int64_t len, uint16_t val, uint16_t index)
{ (void)h; (void)code; (void)data; (void)len; (void)val; (void)index; return 0; }
int32_t RXVendorRequest(HANDLE h, uint8_t code, uint8_t *data, int64_t len, uint16_t val, uint16_t index)
{ (void)h; (void)code; (void)data; (void)len; (void)val; (void)index; return 0; }
uint16_t GetProductID(HANDLE h) { (void)h; return 0; }
uint16_t GetVendorID(HANDLE h) { (void)h; return 0; }
uint16_t GetUSBBCD(HANDLE h) { (void)h; return 0; }
uint16_t GetDeviceBCD(HANDLE h) { (void)h; return 0; }
uint64_t GetBytesTransferred(HANDLE h) { (void)h; return 0; }
BYTE_GETTER(GetUSBAddress)
BYTE_GETTER(GetConfigValue)
BYTE_GETTER(GetConfigCount)
BYTE_GETTER(GetConfigAttribute)
BYTE_GETTER(GetInterfaceCount)
BYTE_GETTER(GetAltInterfaceCount)
BYTE_GETTER(EndPointCount)
BYTE_GETTER(GetCurrentConfig)
BYTE_GETTER(GetCurrentInterface)
BYTE_GETTER(GetDeviceClass)
BYTE_GETTER(GetDeviceProtocol)
BYTE_GETTER(GetDeviceSubClass)
BYTE_GETTER(GetInterfaceClass)
BYTE_GETTER(GetInterfaceProtocol)
BYTE_GETTER(GetInterfaceSubClass)
BYTE_GETTER(GetMaxPacketSize)
BYTE_GETTER(GetMaxPower)
BYTE_GETTER(GetUSBDIVersion)
BYTE_GETTER(GetUSBStringLen)
BYTE_GETTER(GetChipVersion)
void SetCurrentConfig(HANDLE h, uint8_t config) { (void)h; (void)config; }
void SetCurrentInterface(HANDLE h, uint8_t iface) { (void)h; (void)iface; }
void AbortAllEndPoints(HANDLE h) { (void)h; }
EP_BYTE_GETTER(EndPointGetAddress)
EP_BYTE_GETTER(EndPointGetAttributes)
EP_BYTE_GETTER(EndPointInterval)
uint16_t EndPointLength(HANDLE h, uint8_t ep) { (void)h; (void)ep; return 0; }
void EndPointReset(HANDLE h, uint8_t ep) { (void)h; (void)ep; }
int32_t EndPointSetTransferSize(HANDLE h, uint8_t ep, uint64_t size) { (void)h; (void)ep; (void)size; return 0; }
int32_t EndPointXferData(HANDLE h, uint8_t ep, uint8_t *data, int64_t *len)
{ (void)h; (void)ep; (void)data; if (len) *len = 0; return 0; }
int32_t EndPointGetPacket(HANDLE h, uint8_t tx, uint8_t rx, uint8_t *data, int64_t *len)
{ (void)h; (void)tx; (void)rx; (void)data; if (len) *len = 0; return 0; }
int32_t EndPointAbort(HANDLE h, uint8_t ep) { (void)h; (void)ep; return 0; }
uint64_t EndPointGetTimeOut(HANDLE h, uint8_t ep) { (void)h; (void)ep; return 0; }
int32_t EndPointSetTimeOut(HANDLE h, uint8_t ep, uint64_t ms) { (void)h; (void)ep; (void)ms; return 0; }
