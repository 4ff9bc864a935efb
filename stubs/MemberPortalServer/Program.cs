// Stand-in for the member-portal API and Zoom's v2 webinar API: the command-line entry point.
// dotnet run --project stubs/MemberPortalServer --urls http://127.0.0.1:5080
namespace MemberPortalServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = PortalServer.Build(args, null, null);
            app.Lifetime.ApplicationStarted.Register(() =>
            {
                foreach (string url in app.Urls)
                    Console.WriteLine($"MemberPortalServer: API {url}/api/  Zoom {url}/v2/  (Ctrl+C stops)");
            });
            app.Run();
        }
    }
}
