// Stand-in for the Windows service control manager, compiled where it is absent (off Windows).
// The services of this stand-in machine are read from services.json in the program's folder.
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System.ServiceProcess
{
    internal enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }

    internal enum ServiceType
    {
        Win32OwnProcess = 16,
        Win32ShareProcess = 32,
    }

    internal class ServiceController : IDisposable
    {
        private static readonly JsonSerializerOptions _opcoes = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        private readonly string _nome;
        private Servico _servico;

        public ServiceController(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException($"Invalid value '{name}' for parameter 'name'.", nameof(name));
            }

            _nome = name;
        }

        public string ServiceName => Carregado.ServiceName;
        public string DisplayName => Carregado.DisplayName;
        public ServiceControllerStatus Status => Carregado.Status;
        public ServiceType ServiceType => Carregado.ServiceType;
        public bool CanStop => Carregado.CanStop;
        public bool CanPauseAndContinue => Carregado.CanPauseAndContinue;

        /// <summary>
        /// Drops the kept service, so the next read sees services.json as it is now.
        /// </summary>
        public void Refresh()
        {
            _servico = null;
        }

        /// <summary>
        /// Holds no handle to the manager, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private Servico Carregado => _servico ??= Carregar();

        private Servico Carregar()
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "services.json"));

            return JsonSerializer.Deserialize<Servico[]>(json, _opcoes)
                .FirstOrDefault(s => string.Equals(s.ServiceName, _nome, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"Service {_nome} was not found on computer '.'.");
        }

        private class Servico
        {
            public string ServiceName { get; set; }
            public string DisplayName { get; set; }
            public ServiceControllerStatus Status { get; set; }
            public ServiceType ServiceType { get; set; }
            public bool CanStop { get; set; }
            public bool CanPauseAndContinue { get; set; }
        }
    }
}
