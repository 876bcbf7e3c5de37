/* Stand-in for inpout32.dll (raw x86 port I/O), built by Native.csproj as libinpout32.so.
 * A device stand-in: there is no parallel port here. Out32 keeps the value written to each port
 * address and Inp32 reads it back, so the LCD front-panel code (PortAccess, LCDController) runs. */
static unsigned char ports[65536];

void Out32(int address, int value)
{
    ports[address & 0xFFFF] = (unsigned char)value;
}

int Inp32(int address)
{
    return ports[address & 0xFFFF];
}
