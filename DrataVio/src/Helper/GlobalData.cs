/*
 * Static base addresses that HttpRequestHelper puts in front of each request path, plus a bearer
 * token string.
 */
namespace DrataVio.Helper
{
    public static class GlobalData
    {
        public static string serviceURL = "https://admin.memberportal.example/api/";
        public static string zoomServiceURL = "https://api.zoom.us/v2/";
        public static string bearerToken = "<ZOOM_JWT_TOKEN>";
    }
}
