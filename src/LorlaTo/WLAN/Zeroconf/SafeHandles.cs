using Microsoft.Win32.SafeHandles;

namespace LorlaTo.WLAN.Zeroconf
{
}
