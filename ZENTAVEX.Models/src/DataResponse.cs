/*
 * Wraps a payload of type T with a transaction id, numeric status code and status message.
 */
namespace ZENTAVEX.Models
{
    public class DataResponse<T>
    {
        public string TransactionId { get; set; }
        public int StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public T Payload { get; set; }

        public DataResponse() { }
    }
}
