/*
 * Reads the current state of a Windows service, by name, through ServiceController. Both methods
 * open a controller, refresh it and translate its status, and neither lets an exception escape.
 * GetWorkerInfo reports failures as Status text beginning with "Error:". GetWorkerStatus returns
 * false for any failure, so a stopped service and a missing one give the same answer.
 */
using Agenda.Modelo.Monitor;
using Agenda.Servicos.Interfaces;
using System;
using System.ServiceProcess;

namespace Agenda.Servicos
{
    public class MonitorServico : IMonitorServico
    {
        public WorkerInfo GetWorkerInfo(string nomeWorker)
        {
            // Every exception becomes a WorkerInfo. InvalidOperationException, raised when the
            // name matches no installed service, gets the "Error: Service not found" prefix that
            // the controller maps to 404. Any other exception gets a plain "Error:" prefix.
            // IsRunning and IsStopped keep their default of false in both cases.
            try
            {
                using ServiceController serviceController = new ServiceController(nomeWorker);

                // Refresh drops cached values, so the Status reads below come from the service's
                // current state.
                serviceController.Refresh();

                // Intermediate states such as StartPending or Paused leave both flags false.
                bool isRunning = serviceController.Status == ServiceControllerStatus.Running;
                bool isStopped = serviceController.Status == ServiceControllerStatus.Stopped;

                // CanStart is derived from isStopped rather than read from the controller. For
                // example, a Paused service reports CanStart as false.
                WorkerInfo workerInfo = new WorkerInfo
                {
                    ServiceName = serviceController.ServiceName,
                    DisplayName = serviceController.DisplayName,
                    Status = serviceController.Status.ToString(),
                    ServiceType = serviceController.ServiceType.ToString(),
                    StartType = "Não implementado",
                    CanStop = serviceController.CanStop,
                    CanStart = isStopped,
                    CanPauseAndContinue = serviceController.CanPauseAndContinue,
                    IsRunning = isRunning,
                    IsStopped = isStopped,
                };

                return workerInfo;
            }
            catch (InvalidOperationException ex)
            {
                // Tratar o caso em que o serviço não é encontrado
                return new WorkerInfo
                {
                    ServiceName = nomeWorker,
                    DisplayName = "N/A",
                    Status = $"Error: Service not found - {ex.Message}",
                    ServiceType = "N/A",
                    StartType = "N/A",
                    CanStop = false,
                    CanStart = false,
                    CanPauseAndContinue = false
                };
            }

            catch (Exception ex)
            {
                // Tratar outras exceções
                return new WorkerInfo
                {
                    ServiceName = nomeWorker,
                    DisplayName = "N/A",
                    Status = $"Error: {ex.Message}",
                    ServiceType = "N/A",
                    StartType = "N/A",
                    CanStop = false,
                    CanStart = false,
                    CanPauseAndContinue = false
                };
            }
        }

        /// <summary>
        /// Returns true only when the status is exactly Running. Pending, paused, stopped, unknown
        /// or inaccessible services all give false.
        /// </summary>
        public bool GetWorkerStatus(string nomeWorker)
        {
            try
            {
                using ServiceController serviceController = new ServiceController(nomeWorker);

                serviceController.Refresh();

                bool isRunning = serviceController.Status == ServiceControllerStatus.Running;
                                
                if (isRunning)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }

            catch (Exception)
            {
                return false;
            }
        }
    }
}
