// Stand-in for the QuizTayo game server: builds and starts the Kestrel host (127.0.0.1 only) with the HTTP API, the sockets,
// the remote logger, the banner page and the GameTayo sign-in.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public sealed class QuizServerHost : IDisposable
    {
        // a 1x1 transparent PNG for every image URL the server hands out
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public WebApplication App { get; private set; }
        public State State { get; private set; }
        public HttpApi Api { get; private set; }
        public string Url { get; private set; }          // e.g. http://127.0.0.1:5080 (the value for QUIZTAYO_SERVER)

        // Builds the server for `url` (http://127.0.0.1:port; port 0 picks a free one). The state is App.Services' State.
        public static WebApplication Build(string url, State state = null)
        {
            state = state ?? new State();
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = new string[0], ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton(state);
            WebApplication app = builder.Build();
            HttpApi api = new HttpApi(state);
            app.UseWebSockets();

            app.Map(Sockets.ApiPath, (HttpContext context) => Sockets.Api(context, state));
            foreach (string path in new[] { Sockets.GamePath, "/selreria-quiz-api/api", "/casino-tongit/tongit", "/quiz-game/quiz" })
            {
                app.Map(path, (HttpContext context) => Sockets.Game(context, state));
            }
            app.MapGet("/quiz-api/images/{name}", (HttpContext context) => context.Response.Body.WriteAsync(Png, 0, Png.Length).ContinueWith(t => { }));
            app.MapGet("/quiz-api/ingame/banners", () => Results.Content("<html><body><h1>QuizTayo</h1><p>Welcome! (banner page of the local stand-in server)</p></body></html>", "text/html"));
            // remote logger (LoggingAgent, Global.LOG_URL): a form post, kept in State.Logs, answered and written to the console when verbose
            foreach (string path in new[] { "/casino-manager/logger", "/selreria-casino-manager/logger" })
            {
                app.MapPost(path, async (HttpContext context) =>
                {
                    if (context.Request.HasFormContentType)
                    {
                        IFormCollection form = await context.Request.ReadFormAsync();
                        lock (state.Sync)
                        {
                            state.Logs.Add(form["userId"] + " " + form["message"]);
                        }
                        if (state.Verbose)
                        {
                            Console.WriteLine("LOG " + form["userId"] + " " + form["message"]);
                        }
                    }
                    return Results.Text("OK");
                });
            }
            // GameTayo platform sign-in (GameTayoPopup): REQ_GameTayoSignIn {gameId, name, gameCode} -> {gameTayoId, status}
            app.MapPost("/auth-api/signin", async (HttpContext context) =>
            {
                string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                JObject reply = new JObject { ["userId"] = request["userId"] ?? 0, ["gameTayoId"] = "GT" + (string)request["gameId"], ["status"] = "OK" };
                return Results.Content(reply.ToString(Newtonsoft.Json.Formatting.None), "application/json");
            });
            app.Map(HttpApi.Prefix + "{**path}", (HttpContext context) => api.Handle(context));
            app.Map("/{**path}", (HttpContext context) =>
            {
                Console.WriteLine("HTTP " + context.Request.Method + " " + context.Request.Path + "  (not served)");
                context.Response.StatusCode = 404;
                return Task.CompletedTask;
            });
            return app;
        }

        // Starts a server on 127.0.0.1:port (0 = a free port) and returns once it listens. Dispose stops it.
        public static QuizServerHost Start(int port = 0, State state = null)
        {
            state = state ?? new State();
            WebApplication app = Build("http://127.0.0.1:" + port, state);
            app.StartAsync().GetAwaiter().GetResult();
            string url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
            state.Host = new Uri(url).Authority;
            return new QuizServerHost { App = app, State = state, Url = url };
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)App).Dispose();
        }
    }
}
