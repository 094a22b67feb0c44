using Microsoft.AspNetCore.Mvc.Testing;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace Agenda.Api.Tests
{
    public class MonitorControllerTests
    {
        private static readonly WebApplicationFactory<Program> _fabrica = new WebApplicationFactory<Program>();
        private readonly HttpClient _cliente = _fabrica.CreateClient();

        [Fact]
        public async Task Healthcheck_RespondeApiAtiva()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("api/monitor/api/healthcheck");

            Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
            Assert.Equal("Api Ativa", await resposta.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task Swagger_PublicaDocumentoEInterface()
        {
            using JsonDocument documento = JsonDocument.Parse(await _cliente.GetStringAsync("swagger/v1/swagger.json"));
            JsonElement raiz = documento.RootElement;

            Assert.Equal("API Monitoramento Workers", raiz.GetProperty("info").GetProperty("title").GetString());
            JsonElement caminhos = raiz.GetProperty("paths");
            Assert.True(caminhos.TryGetProperty("/api/Monitor/worker/info", out _));
            Assert.True(caminhos.TryGetProperty("/api/Monitor/worker/status", out _));
            Assert.True(caminhos.TryGetProperty("/api/Monitor/api/healthcheck", out _));

            HttpResponseMessage interfaceSwagger = await _cliente.GetAsync("swagger/index.html");
            Assert.Equal(HttpStatusCode.OK, interfaceSwagger.StatusCode);
        }

        [Fact]
        public async Task WorkerInfo_ServicoEmExecucao()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("api/monitor/worker/info?nomeWorker=agendaworker");
            JsonElement info = await LerJson(resposta);

            Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
            Assert.Equal("Agenda Worker", info.GetProperty("displayName").GetString());
            Assert.True(info.GetProperty("isRunning").GetBoolean());
            Assert.False(info.GetProperty("isStopped").GetBoolean());
        }

        [Fact]
        public async Task WorkerInfo_ServicoParado()
        {
            JsonElement info = await LerJson(await _cliente.GetAsync("api/monitor/worker/info?nomeWorker=AgendaNotificacoes"));

            Assert.True(info.GetProperty("isStopped").GetBoolean());
            Assert.True(info.GetProperty("canStart").GetBoolean());
            Assert.False(info.GetProperty("isRunning").GetBoolean());
        }

        [Fact]
        public async Task WorkerInfo_ServicoInexistente_RespondeNotFound()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("api/monitor/worker/info?nomeWorker=Inexistente");
            JsonElement info = await LerJson(resposta);

            Assert.Equal(HttpStatusCode.NotFound, resposta.StatusCode);
            Assert.StartsWith("Error: Service not found", info.GetProperty("status").GetString());
        }

        [Fact]
        public async Task WorkerInfo_SemNome_RespondeErro()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("api/monitor/worker/info?nomeWorker=");
            JsonElement info = await LerJson(resposta);

            Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
            Assert.StartsWith("Error:", info.GetProperty("status").GetString());
        }

        [Fact]
        public async Task WorkerStatus_EmExecucao()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("api/monitor/worker/status?nomeWorker=AgendaWorker");

            Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
            Assert.Equal("Em execução", await resposta.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task WorkerStatus_Pausado_RespondeBadRequest()
        {
            HttpResponseMessage resposta = await _cliente.GetAsync("api/monitor/worker/status?nomeWorker=AgendaRelatorios");

            Assert.Equal(HttpStatusCode.BadRequest, resposta.StatusCode);
            Assert.Equal("Worker parado ou não encontrado.", await resposta.Content.ReadAsStringAsync());
        }

        private static async Task<JsonElement> LerJson(HttpResponseMessage resposta)
        {
            return JsonDocument.Parse(await resposta.Content.ReadAsStringAsync()).RootElement;
        }
    }
}
