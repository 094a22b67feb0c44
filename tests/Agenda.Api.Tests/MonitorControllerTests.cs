/*
 * Integration tests that start the API in memory through WebApplicationFactory<Program> and call
 * it over HTTP. They cover the health check, the Swagger document and page, and the worker info
 * and status endpoints. Info responses are read as JSON, while health check and status bodies are
 * compared as plain text.
 */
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
        /// <summary>
        /// Static, so one in-memory host is built and shared by every test; xUnit creates a new
        /// instance of the class for each test, so an instance field here would start a host per
        /// test.
        /// </summary>
        private static readonly WebApplicationFactory<Program> _fabrica = new WebApplicationFactory<Program>();
        /// <summary>
        /// Each test instance gets its own client, all talking to the same shared host.
        /// </summary>
        private readonly HttpClient _cliente = _fabrica.CreateClient();

        [Fact]
        public async Task Healthcheck_RespondeApiAtiva()
        {
            // The path is lower case while Swagger lists "/api/Monitor/...", which works because
            // ASP.NET Core route matching ignores case.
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
            // The worker name is given in lower case, so this test also checks that the lookup
            // ignores case.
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

        [Theory]
        [InlineData("Inexistente", HttpStatusCode.NotFound, "Error: Service not found")]
        [InlineData("", HttpStatusCode.BadRequest, "Error:")]
        public async Task WorkerInfo_NomeInvalido_RespondeErro(string nome, HttpStatusCode codigo, string inicioStatus)
        {
            HttpResponseMessage resposta = await _cliente.GetAsync($"api/monitor/worker/info?nomeWorker={nome}");
            JsonElement info = await LerJson(resposta);

            Assert.Equal(codigo, resposta.StatusCode);
            // StartsWith pins only the start of the message, leaving the rest free to change.
            Assert.StartsWith(inicioStatus, info.GetProperty("status").GetString());
        }

        [Theory]
        [InlineData("AgendaWorker", HttpStatusCode.OK, "Em execução")]
        [InlineData("AgendaRelatorios", HttpStatusCode.BadRequest, "Worker parado ou não encontrado.")]
        public async Task WorkerStatus(string nome, HttpStatusCode codigo, string mensagem)
        {
            // This endpoint answers with plain text rather than JSON, so the whole body is
            // compared exactly.
            HttpResponseMessage resposta = await _cliente.GetAsync($"api/monitor/worker/status?nomeWorker={nome}");

            Assert.Equal(codigo, resposta.StatusCode);
            Assert.Equal(mensagem, await resposta.Content.ReadAsStringAsync());
        }

        private static async Task<JsonElement> LerJson(HttpResponseMessage resposta)
        {
            // Parses the body whatever the status code, so callers assert the status code
            // separately.
            return JsonDocument.Parse(await resposta.Content.ReadAsStringAsync()).RootElement;
        }
    }
}
