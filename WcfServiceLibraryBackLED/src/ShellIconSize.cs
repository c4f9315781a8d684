/*
 * Two uint-backed icon size values that differ only in their lowest bit.
 */
namespace WcfServiceLibraryBackLED
{
    public enum ShellIconSize : uint
    {
        LargeIcon = 0x00000100,
        SmallIcon = 0x00000101
    }
}
