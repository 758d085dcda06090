/*
 * Stand-in for Windows' wininet.dll on machines other than Windows, built into libwininet.so
 * beside the assemblies. It holds the one member the library calls (Utils.IsConnectedToInternet):
 * the machine counts as connected when a network interface other than loopback is up and running.
 */
#include <stddef.h>
#include <ifaddrs.h>
#include <net/if.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *flags, int reserved)
{
	struct ifaddrs *list, *ifa;
	int connected = 0;

	(void)reserved;
	if (getifaddrs(&list) == 0)
	{
		for (ifa = list; ifa != NULL; ifa = ifa->ifa_next)
		{
			if ((ifa->ifa_flags & IFF_UP) && (ifa->ifa_flags & IFF_RUNNING) && !(ifa->ifa_flags & IFF_LOOPBACK))
			{
				connected = 1;
				break;
			}
		}
		freeifaddrs(list);
	}
	*flags = connected ? INTERNET_CONNECTION_LAN : 0;
	return connected;
}
