// Stand-in for the device-management service's SDK: the request and response contract.
namespace Evritra.VantageService.Utilities.Contract
{
    public class Request
    {
        public string Contract { get; set; }
        public string Command { get; set; }
        public string Payload { get; set; }
    }

    public class Response
    {
        public int ErrorCode { get; set; }
        public string ErrorDesc { get; set; }
        public string Payload { get; set; }
        public ResponseType Type { get; set; }
    }

    public enum ResponseType
    {
        Sync,
        Progress,
        Event
    }

    public enum HttpErrorCode
    {
        NotFound = 404
    }
}
