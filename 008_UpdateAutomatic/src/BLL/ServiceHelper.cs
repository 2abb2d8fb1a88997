using System.Management;
using System.ServiceProcess;

namespace UpdateAutomatic.BLL
{
    public class ServiceHelper
    {
        /// <summary>
        /// Sets how Windows starts the service (the WMI start modes bear the names of
        /// ServiceStartMode: Automatic, Manual, Disabled…).
        /// </summary>
        public static void ChangeStartMode(ServiceController servico, ServiceStartMode modo)
        {
            using (ManagementObject service = new ManagementObject("Win32_Service.Name='" + servico.ServiceName + "'"))
                service.InvokeMethod("ChangeStartMode", new object[] { modo.ToString() });
        }
    }
}
