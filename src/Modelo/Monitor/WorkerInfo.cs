/*
 * Carries one Windows service's state as reported by MonitorServico. On a failed lookup, Status
 * starts with "Error:" and the other text fields hold "N/A".
 */
namespace Agenda.Modelo.Monitor
{
    public class WorkerInfo
    {
        public string ServiceName { get; set; }
        public string DisplayName { get; set; }
        public string Status { get; set; }
        public string ServiceType { get; set; }
        public string StartType { get; set; }
        public bool CanStop { get; set; }
        public bool CanStart { get; set; }
        public bool CanPauseAndContinue { get; set; }
        public bool IsRunning { get; set; }
        public bool IsStopped { get; set; }
    }
}
