/*
 * Finds an installed Windows service by exact ServiceName and disposes every non-matching
 * controller, so the caller owns only the one returned; null means no match or failed enumeration.
 */
using System;
using System.Security.Principal;
using System.ServiceProcess;

namespace CustomActionWin
{
    public class ServiceUtil
    {
        public static ServiceController GetServiceController(string serviceName)
        {
            try
            {
				var sc = ServiceController.GetServices();
				ServiceController found = null;
				for (var i = 0; i < sc.Length; i++)
				{
				    if (sc [i].ServiceName == serviceName)
				        found = sc [i];
				    else
				        sc [i].Dispose();
				}
				return found;
			}
			catch (Exception)
			{
			}
			return null;		
		}
    }
}
