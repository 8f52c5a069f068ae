/*
 * Reports and changes the state of Windows services by name through ServiceController.
 * GetServiceStatus first scans the installed services for a name match before asking for a status,
 * so a name that is not in the list yields ServiceNotFound rather than a query on that name.
 * ExecuteServiceAction starts or stops a service and then blocks until the target state is reached
 * or ServiceWaitTimeout runs out. Exceptions from either method are passed back to the caller.
 */
using System;
using System.ServiceProcess;
using Torritix.CommonFramework.Logging; // using for logging

namespace Torritix.CommonFramework.Services
{
    /// <summary>
    /// This class implements all methods to match services running 
    /// and get service status
    /// </summary>
    public static class Services
    {
        // Upper bound on waiting for a service to reach the requested state.
        private static readonly TimeSpan ServiceWaitTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// This method gets the service status
        /// </summary>
        public static ServiceState GetServiceStatus(string serviceName)
        {
            ServiceState StatusOutput = ServiceState.Unknown;

            try
            {
                ServiceController[] ServicesList = ServiceController.GetServices();
                bool ServiceFound = false;
                for (int Index = 0; Index < ServicesList.Length; Index++)
                {
                    // Plain == is an ordinal, case-sensitive comparison, so "MySvc" does not match
                    // an installed service listed as "mysvc" and the result would be
                    // ServiceNotFound.
                    if (ServicesList[Index].ServiceName == serviceName)
                    {
                        ServiceFound = true;
                        // A fresh controller bound to the requested name supplies the status; the
                        // entry from the enumerated list is used only to confirm the name exists.
                        ServiceController Sc = new ServiceController();
                        Sc.ServiceName = serviceName;
                        ServiceControllerStatus ServiceStatus = Sc.Status;
                        // Only Stopped and Running are mapped; pending and paused states all
                        // report Unknown.
                        switch (ServiceStatus)
                        {
                            case ServiceControllerStatus.Stopped:
                                StatusOutput = ServiceState.Stopped;
                                break;

                            case ServiceControllerStatus.Running:
                                StatusOutput = ServiceState.Running;
                                break;

                            default:
                                StatusOutput = ServiceState.Unknown;
                                break;
                        }

                        // Stops scanning at the first match, which leaves ServiceFound true so the
                        // not-found branch below is skipped.
                        break;
                    }
                }

                if (!ServiceFound)
                {
                    StatusOutput = ServiceState.ServiceNotFound;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return StatusOutput;
        }

        /// <summary>
        /// This method executes a service action 
        /// </summary>
        /// <param name="actionType">Action the is needed to perform</param>
        /// <param name="serviceName">Service name on which action is performed </param>
        /// <returns>false if service action is failed/true if it is performed successfully</returns>
        public static bool ExecuteServiceAction(ServiceAction actionType, string serviceName)
        {
            bool methodReturnValue = false;
            // Action values other than start and stop match no case and leave the result false
            // without touching the service.
            switch (actionType)
            {
                //----Start Service------ 
                case ServiceAction.StartService:
                    try
                    {
                        ServiceController serviceStatus = new ServiceController();
                        serviceStatus.ServiceName = serviceName;
                        // Start is attempted only from Stopped, so a service that is already
                        // running or pending returns false without an exception.
                        if (serviceStatus.Status == ServiceControllerStatus.Stopped)
                        {
                            serviceStatus.Start();
                            // WaitForStatus throws if Running is not reached within
                            // ServiceWaitTimeout, so a true result means the service was seen
                            // running.
                            serviceStatus.WaitForStatus(ServiceControllerStatus.Running, ServiceWaitTimeout);
                            methodReturnValue = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        methodReturnValue = false;
                        throw ex;
                    }
                    break;

                //----STOP SERVICE----- 
                case ServiceAction.StopService:
                    try
                    {
                        ServiceController serviceStatus = new ServiceController();
                        serviceStatus.ServiceName = serviceName;
                        // Stop is called whatever the current state, unlike the start branch;
                        // errors from it or from the wait reach the caller.
                        serviceStatus.Stop();
                        serviceStatus.WaitForStatus(ServiceControllerStatus.Stopped, ServiceWaitTimeout);
                        methodReturnValue = true;
                    }

                    catch (Exception ex)
                    {
                        methodReturnValue = false;
                        throw ex;
                    }
                    break;
            }
            return methodReturnValue;
        }
    }
}
