/*
 * Queries a Windows service by name, either in full detail or as a running flag.
 */
using Agenda.Modelo.Monitor;

namespace Agenda.Servicos.Interfaces
{
    public interface IMonitorServico
    {
        WorkerInfo GetWorkerInfo(string nomeWorker);
        bool GetWorkerStatus(string nomeWorker);
    }
}
