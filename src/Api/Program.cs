/*
 * Hosts the worker-monitoring HTTP API so it can run as a Windows service. It registers
 * controllers, Swagger generation and the monitor service, then builds the app and wires the
 * Swagger endpoints, HTTPS redirection and controller routes. All services must be registered
 * before Build, and Run blocks until shutdown.
 */
using Agenda.Servicos;
using Agenda.Servicos.Interfaces;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerUI;
using System;

namespace Agenda.Api
{
    internal class Program
    {
        static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);

            // When run under the Service Control Manager, the host uses Windows service lifetime
            // and logging. When run from a console, it behaves as an ordinary console host.
            builder.Host.UseWindowsService();

            builder.Services.AddControllers();
            builder.Services.AddEndpointsApiExplorer();
            builder.Services.AddSwaggerGen(c =>
            {
                c.SwaggerDoc("v1", new OpenApiInfo
                {
                    Title = "API Monitoramento Workers",
                    Version = "v1",
                    Description = "API Monitoramento Workers Documentation",
                });
            });

            #region DI
            // MonitorServico holds no state, so the scoped lifetime only means one instance per
            // request.
            builder.Services.AddScoped<IMonitorServico, MonitorServico>();
            #endregion

            var app = builder.Build();

            #region Swagger
            app.UseSwagger();

            app.UseSwaggerUI(c =>
            {
                c.SwaggerEndpoint("/swagger/v1/swagger.json", "API Monitoramento Workers v1");
                // The UI is served under /swagger and reads the JSON document named in the line
                // above.
                c.RoutePrefix = "swagger";
            });
            #endregion

            app.UseHttpsRedirection();
            app.MapControllers();
            // Listens only on localhost, over plain HTTP on port 7077.
            app.Urls.Add("http://localhost:7077");
            app.Run();
        }
    }
}
