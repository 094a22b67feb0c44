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
    }
}
