using Agenda.Modelo.Monitor;
using Agenda.Servicos.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Agenda.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MonitorController : ControllerBase
    {
        private IMonitorServico _servico;

        public MonitorController(IMonitorServico servico)
        {
            _servico = servico;
        }

        /// <summary>
        /// Recupera informações sobre o worker
        /// </summary> 
        [HttpGet("worker/info")]
        public IActionResult GetWorkerInfo(string nomeWorker)
        {
            WorkerInfo workerInfo = _servico.GetWorkerInfo(nomeWorker);

            string status = workerInfo.Status;

            // Verificar se há mensagem de erro de serviço não encontrado
            if (status.StartsWith("Error: Service not found"))
            {
                // Retornar NotFound se o serviço não foi encontrado
                return NotFound(workerInfo);
            }
            else if (status.StartsWith("Error:"))
            {
                // Retornar BadRequest para os demais erros, como o nome do worker vazio
                return BadRequest(workerInfo);
            }
            else
            {
                // Retornar OK se tudo estiver correto
                return Ok(workerInfo);
            }
        }

        [HttpGet("worker/status")]
        public IActionResult GetWorkerStatus(string nomeWorker)
        {
            var resultado = _servico.GetWorkerStatus(nomeWorker);
            if (resultado)
                return Ok("Em execução");
            else
                return BadRequest("Worker parado ou não encontrado.");
        }

        /// <summary>
        /// Combined with the controller route this resolves to api/monitor/api/healthcheck.
        /// </summary>
        [HttpGet("api/healthcheck")]
        public IActionResult GetHealthcheck()
        {
            return Ok("Api Ativa");
        }
    }
}
