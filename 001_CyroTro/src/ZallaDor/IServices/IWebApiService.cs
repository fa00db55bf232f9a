using CyroTro.Models.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaDor.IServices
{

    /// <summary>
    /// Interface for async GET and POST method definition
    /// </summary>
    public interface IWebApiService<T>
    {
        /// <summary>
        /// Synchronous; implementations decide how the token is obtained, so callers on the UI
        /// thread may block until it returns.
        /// </summary>
        ApiTokenModel GetAuthenticationToken();
        /// <summary>
        /// ConsideraTimeOut chooses whether the request applies a timeout; the plain GetAsync(URL)
        /// overload leaves that choice to the implementation.
        /// </summary>
        Task<T> GetAsync(string URL, bool ConsideraTimeOut);
        /// <summary>
        /// GET request where only the URL is required
        /// </summary>
        /// <param name="URL"></param>
        Task<T> GetAsync(string URL);

        /// <summary>
        /// GET request with query string params as a dictionary where KeyValue pair = [key][value]
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="queryStringParams"></param>
        Task<T> GetAsync(string URL, Dictionary<string, string> queryStringParams);

        /// <summary>
        /// Blocking counterpart of GetAsync; calling it on the UI thread stalls the app until the
        /// response arrives.
        /// </summary>
        T Get(string URL);

        T Get(string URL, Dictionary<string, string> queryStringParams);

        /// <summary>
        /// POST request where the URL and the body Content are required
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="content"></param>
        Task<T> PostAsync(string URL, string content);

        /// <summary>
        /// The token flag selects whether the request carries an access token, as obtained through
        /// GetAuthenticationToken.
        /// </summary>
        Task<T> PostAsync(string URL, string content, bool token);

        /// <summary>
        /// POST request where the body Content and the querystring must be provided
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="content"></param>
        /// <param name="queryStringParams"></param>
        Task<T> PostAsync(string URL, string content, Dictionary<string, string> queryStringParams);

        /// <summary>
        /// POST request where only the URL is required
        /// </summary>
        /// <param name="URL"></param>
        Task<T> PostAsync(string URL);

        T Post(string URL);

        T Post(string URL, string content);
        /// <summary>
        /// Query values are given as key and value pairs, as in the GetAsync overload.
        /// </summary>
        T Post(string URL, string content, Dictionary<string, string> queryStringParams);
    }
}
