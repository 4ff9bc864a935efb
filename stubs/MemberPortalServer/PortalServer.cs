// Stand-in for the hosts of the member-portal API (GlobalData.serviceURL, here "<base>/api/") and of
// Zoom's v2 API (GlobalData.zoomServiceURL, here "<base>/v2/"), which cannot be had: hosting, routing
// and the JSON every answer is written as, errors and unknown paths included; and the PDF files the
// seed's tools link to (/files/...).
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace MemberPortalServer
{
    /// <summary>An answer: its HTTP status and the object written as its JSON body.</summary>
    record Reply(int Status, object Body);

    public static class PortalServer
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        /// <summary>
        /// Builds and starts the server on the given addresses, with a fresh store loaded from the
        /// data file (seed.json beside the assembly when none is given).
        /// </summary>
        public static async Task<WebApplication> StartAsync(string urls, string dataFile = null)
        {
            var app = Build(Array.Empty<string>(), urls, dataFile);
            await app.StartAsync();
            return app;
        }

        public static WebApplication Build(string[] args, string urls, string dataFile)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(urls ?? builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();

            var seed = JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
            var portal = new Portal(seed);
            var zoom = new Zoom(seed["zoom"].AsObject());

            app.Use(async (ctx, next) =>
            {
                try
                {
                    await next();
                }
                catch (Exception e) when (!ctx.Response.HasStarted)
                {
                    bool badJson = e is JsonException;
                    await Write(ctx, new Reply(badJson ? 400 : 500, new { Success = 0, message = badJson ? "malformed request body" : "server error" }));
                }
            });
            app.MapGet("/api/{name}", (HttpContext ctx, string name) => Write(ctx, portal.Get(name)));
            app.MapPost("/api/{name}", async (HttpContext ctx, string name) =>
                await Write(ctx, portal.Post(name, await Body(ctx), ctx.Request.Scheme + "://" + ctx.Request.Host)));
            app.MapGet("/files/{name}", (string name) => portal.File(name) is byte[] pdf
                ? Results.File(pdf, "application/pdf") : Results.Json(new { Success = 0, message = "not found" }, Json, statusCode: 404));
            app.MapPost("/v2/webinars/{id}/registrants", async (HttpContext ctx, string id) =>
                await Write(ctx, zoom.Register(ctx.Request.Headers.Authorization, id, await Body(ctx))));
            app.MapGet("/v2/webinars/{id}/registrants", (HttpContext ctx, string id) =>
                Write(ctx, zoom.List(ctx.Request.Headers.Authorization, id)));
            app.MapFallback((HttpContext ctx) => Write(ctx, new Reply(404, new { Success = 0, message = "not found" })));
            return app;
        }

        static async Task<JsonObject> Body(HttpContext ctx)
        {
            string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            var options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
            return JsonNode.Parse(string.IsNullOrWhiteSpace(text) ? "{}" : text, options) as JsonObject
                ?? throw new JsonException("the body is not a JSON object");
        }

        static Task Write(HttpContext ctx, Reply reply)
        {
            ctx.Response.StatusCode = reply.Status;
            return ctx.Response.WriteAsJsonAsync(reply.Body, reply.Body.GetType(), Json);
        }
    }
}
