/*
 * Sends JSON requests to the configured server for one result type T and deserializes successful
 * bodies with Newtonsoft.Json. Every verb except the empty-body PostAsync first calls
 * SetTokenCache. That call loads the last stored user's token from config and, when needed, logs
 * in again through Login with the stored login and a decrypted password. Login then writes the new
 * token back into the config. Relative URLs get the server URL prepended, the Authorization header
 * comes from the shared _token field, and failed responses become exceptions through
 * GetMensagemErro. The synchronous Get and Post methods block on the async ones through Task.Run
 * and Wait.
 */
using CyroTro.Models;
using CyroTro.Models.Api;
using CyroTro.Resx;
using CyroTro.Utils;
using ZallaDor.IServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CyroTro.Services
{
    public class WebApiService<T> : IWebApiService<T>
    {
        private const string ApplicationJson = "application/json";
        /// <summary>
        /// Its header value is sent with each request. SetTokenCache replaces it from the stored
        /// user before each call, so a token passed to the constructor lasts only until the first
        /// request that runs SetTokenCache.
        /// </summary>
        private ApiTokenModel _token;
        /// <summary>
        /// When false, which is the default for the parameterless and token constructors, an absent
        /// or expired token is not renewed; only the forced reset after a 401 or 404 triggers a new
        /// login.
        /// </summary>
        private bool _checkToken;
        /// <summary>
        /// Set by SetTokenCache and Login; the URL-building code in GetAsync, PostAsync and
        /// PutAsync reads it only after SetTokenCache has run.
        /// </summary>
        private ConfigLib _configLib;
        private CookieContainer cookie { get; set; } = new CookieContainer();
        /// <summary>
        /// Encrypted password used for renewal only when the stored user has none of its own.
        /// </summary>
        private string _specificEncryptPass = string.Empty;

        /// <summary>
        /// Error codes that GetMensagemErro maps to their own exception types instead of a plain
        /// Exception.
        /// </summary>
        List<string> _listCustomExceptionsCode = new List<string>() { "SO006" };

        // Constructor  
        public WebApiService(ApiTokenModel token)
        {
            // Rejects a token whose Authorization header value is null or empty, so the service
            // never starts with an unusable header.
            if (token.GetAuthorizationToken == null || string.IsNullOrEmpty(token.GetAuthorizationToken))
            {
                throw new Exception("Invalid Token");
            }
            _token = token;
        }

        public WebApiService(bool checkToken)
        {
            _checkToken = checkToken;
        }

        public WebApiService(bool checkToken, string specificEncryptPass)
        {
            _checkToken = checkToken;
            _specificEncryptPass = specificEncryptPass;
        }
        public WebApiService()
        {
            _token = null;
        }

        /// <summary>
        /// Reloads _token from the last stored user and renews it by logging in when token checking
        /// is on and the token is absent or expired, or when resetToken forces it. Example: a token
        /// created at 10:00 with ExpiresIn 3600 expires at 11:00, so a call at 11:01 renews it. The
        /// result is always true and a failed renewal is not reported; _token is then null, because
        /// Login clears it first.
        /// </summary>
        private async Task<bool> SetTokenCache(bool resetToken)
        {
            _configLib = SOLRITRAApplication.GetConfigLib();
            _token = _configLib.UltimoUsuario.GetToken();
            
            if ((_checkToken && ((_token == null)
            || (_token != null && _token.TokenCreatedTime.AddSeconds(_token.ExpiresIn) < DateTime.Now)))
            || resetToken)
            {
                var cript = new SOLRITRACriptografia();
                string strEncryptedPass = string.Empty;

                // The stored user's own encrypted password takes priority over the one given to
                // the constructor.
                if (!string.IsNullOrEmpty(_configLib.UltimoUsuario.encryptedPassword))
                {
                    strEncryptedPass = _configLib.UltimoUsuario.encryptedPassword;
                }
                else if (!string.IsNullOrEmpty(_specificEncryptPass))
                {
                    strEncryptedPass = _specificEncryptPass;
                }

                // Without both a login and a password no renewal happens, and the old or absent
                // token stays in place.
                if (!string.IsNullOrEmpty(_configLib.UltimoUsuario.login) &&
                    !string.IsNullOrEmpty(strEncryptedPass))
                {
                    await Login(_configLib.UltimoUsuario.login, cript.Decrypt(strEncryptedPass));
                }

            }
            return true;
        }

        /// <summary>
        /// Requests a token with the password grant as a form-encoded POST. Errors raised while
        /// sending or parsing are caught and returned as ErrorMesssage with RequestSuccess false,
        /// instead of being thrown.
        /// </summary>
        public async Task<ApiTokenModel> Login(string userName, string password)
        {
            // Cleared first so that a failed login leaves no earlier token behind for later
            // requests.
            _token = null;
            const string tokenEndpoint = "/api/connect/token/";
            _configLib = SOLRITRAApplication.GetConfigLib();
            string tokenURL = _configLib.UrlServidor + tokenEndpoint;

            var apiToken = new ApiTokenModel();

            var pairs = new List<KeyValuePair<string, string>>()
            {
                  new KeyValuePair<string, string> ("grant_type", "password"),
                  new KeyValuePair<string, string> ("username", userName),
                  new KeyValuePair<string, string> ("Password", password )
            };

            try
            {
                using (var httpClient = new HttpClient())
                using (var content = new FormUrlEncodedContent(pairs))
                {
                    var response = await httpClient.PostAsync(tokenURL, content);
                    string result = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {

                        apiToken = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiTokenModel>(result);
                        // The creation time is stamped locally, and SetTokenCache adds ExpiresIn
                        // seconds to it to decide when to renew.
                        apiToken.TokenCreatedTime = DateTime.Now;
                        _token = apiToken;
                        apiToken.RequestSuccess = true;

                        // The user record, with the password encrypted again, is updated only when
                        // the name matches the stored login without regard to case. UltimoLogin
                        // and the config are saved after any successful login.
                        if (_configLib.UltimoUsuario != null &&
                            _configLib.UltimoUsuario.login.ToLower() == userName.ToLower())
                        {
                            //salva o token indepdentimente de estar logado ou não
                            var cript = new SOLRITRACriptografia();
                            _configLib.UltimoUsuario.login = userName;
                            _configLib.UltimoUsuario.encryptedPassword = cript.Encrypt(password);
                            _configLib.UltimoUsuario.lastLoginDate = DateTime.Now;
                            _configLib.UltimoUsuario.accessToken = _token.AccessToken;
                            _configLib.UltimoUsuario.expiresIn = _token.ExpiresIn;
                            _configLib.UltimoUsuario.refreshToken = _token.RefreshToken;
                            _configLib.UltimoUsuario.tokenCreatedTime = _token.TokenCreatedTime;
                            _configLib.UltimoUsuario.tokenType = _token.TokenType;
                            SOLRITRAApplication.SaveUser(_configLib.UltimoUsuario);
                        }
                        _configLib.UltimoLogin = userName;
                        SOLRITRAApplication.SaveConfig(_configLib);
                    }
                    else
                    {
                        // The error text is chosen in this order: "Authentication Error:" plus the
                        // reason phrase for an empty body, a localized message for code FE016, the
                        // server's own message, or the reason phrase when the body is not valid
                        // JSON.
                        if (string.IsNullOrEmpty(result))
                        {
                            apiToken.ErrorMesssage = "Authentication Error:" + response.ReasonPhrase;
                        }
                        else
                        {
                            try
                            {
                                var errorResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiErrorResponseModel>(result);
                                if (errorResponse.Code == "FE016")  //Usuario ou senha inválida
                                {
                                    apiToken.ErrorMesssage = Resources.MensagemUsuarioSenha;
                                }
                                else
                                {
                                    apiToken.ErrorMesssage = errorResponse.Message;
                                }
                            }
                            catch
                            {
                                apiToken.ErrorMesssage = response.ReasonPhrase;
                            }
                        }
                        apiToken.RequestSuccess = false;
                    }
                }
            }
            catch (Exception ex)
            {
                apiToken.RequestSuccess = false;
                apiToken.ErrorMesssage = ex.Message;
            }
            return apiToken;
        }

        public ApiTokenModel GetAuthenticationToken()
        {
            return _token;
        }

        public virtual async Task<T> GetAsync(string URL)
        {
            return await GetAsync(URL, false);
        }
        public virtual async Task<T> GetAsync(string URL, Dictionary<string, string> queryStringParams)
        {
            string url = AddQueryStringToUrl(URL, queryStringParams);
            return await GetAsync(url);
        }

        /// <summary>
        /// Returns the deserialized body on success. A 401 or 404 forces a token renewal and then
        /// throws with the server's message. Other failures go to GetMensagemErro, and default(T)
        /// is returned only if that call does not throw.
        /// </summary>
        public virtual async Task<T> GetAsync(string URL, bool ConsideraTimeOut)
        {
            await SetTokenCache(false);
            string _URLPesquisa = URL;
            // StartsWith("http") also matches https, so only paths without a scheme get the server
            // URL and a slash prepended: "api/items" becomes UrlServidor + "/api/items".
            if (!URL.StartsWith("http"))
            {
                _URLPesquisa = _configLib.UrlServidor + "/" + URL;
            }

            using (var httpClient = new HttpClient())
            {
                // The header is added only when a token exists, so requests without one are sent
                // without authorization.
                if (_token != null)
                {
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", _token.GetAuthorizationToken);
                }

                using (var result = await httpClient.GetAsync(_URLPesquisa))
                {
                    if (result.IsSuccessStatusCode)
                    {
                        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(result.Content.ReadAsStringAsync().Result);
                    }
                    else if (result.StatusCode == HttpStatusCode.Unauthorized || result.StatusCode == HttpStatusCode.NotFound)
                    {
                        ApiErrorResponseModel model = null;
                        try
                        {
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiErrorResponseModel>(await result.Content.ReadAsStringAsync());
                        }
                        catch (Newtonsoft.Json.JsonException)
                        {
                            // A body that is not JSON leaves the message empty; the token is still reset.
                        }
                        string error = string.Empty;
                        if (model != null &&
                            !string.IsNullOrEmpty(model.Message))
                        {
                            error = model.Message;
                        }
                        // Renewal happens before the throw so that the next call already uses a
                        // fresh token.
                        await SetTokenCache(true);
                        throw new Exception(error);
                    }
                    await GetMensagemErro(result);

                    return default;
                }
            }

        }


        private bool HasApi(out string msgErr)
        {
            const string swaggerEndpoint = "/api/swagger/";
            string ApiTestURL = _configLib.UrlServidor + swaggerEndpoint;

            return ServiceExists(ApiTestURL, out msgErr);
        }
        public bool ServiceExists(string url, out string msgErr)
        {
            bool response = false;
            msgErr = string.Empty;
            try
            {
                var headRequest = WebRequest.Create(url) as HttpWebRequest;
                headRequest.Timeout = 5000; // 5 seconds, can be much less

                using (var webResponse = headRequest.GetResponse() as HttpWebResponse)
                {
                    if (webResponse.StatusCode != HttpStatusCode.OK)
                    {
                        response = true;
                    }
                }
            }
            catch (Exception ex)
            {
                msgErr = ex.Message + Environment.NewLine + url;
                response = true;
            }
            return response;
        }

        /// <summary>
        /// Runs the async call on the thread pool and blocks until it ends; its exceptions reach
        /// the caller wrapped in an AggregateException.
        /// </summary>
        public virtual T Get(string URL)
        {
            var task = Task.Run(async () => await GetAsync(URL));
            task.Wait();
            return task.Result;
        }
        public virtual T Get(string URL, Dictionary<string, string> queryStringParams)
        {
            var task = Task.Run(async () => await GetAsync(URL, queryStringParams));
            task.Wait();
            return task.Result;
        }

        /// <summary>
        /// The token flag only decides whether the Authorization header is sent; SetTokenCache runs
        /// either way. Any failed status ends in an exception, from GetMensagemErro or with the
        /// reason phrase.
        /// </summary>
        public virtual async Task<T> PostAsync(string URL, string content, bool token)
        {
            await SetTokenCache(false);
            string _URLPesquisa = URL;
            if (!URL.StartsWith("http"))
            {
                _URLPesquisa = _configLib.UrlServidor + "/" + URL;
            }

            using (var httpClient = new HttpClient())
            {
                if (token && _token != null)
                {
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", _token.GetAuthorizationToken);
                }
                var body = new StringContent(content, Encoding.UTF8, ApplicationJson);
                using (var response = await httpClient.PostAsync(_URLPesquisa, body))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return await Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync()));
                    }
                    else
                    {
                        await GetMensagemErro(response);
                    }
                    throw new Exception(response.ReasonPhrase);
                }
            }

        }

        /// <summary>
        /// Appends the query string and then posts through the two-argument overload, which sends
        /// the token header.
        /// </summary>
        public virtual async Task<T> PostAsync(string URL, string content, Dictionary<string, string> queryStringParams)
        {
            string url = AddQueryStringToUrl(URL, queryStringParams);
            return await PostAsync(url, content);
        }

        /// <summary>
        /// Posts an empty JSON body to the URL exactly as given, without the token cache, the
        /// server prefix or an Authorization header, so the URL has to be absolute.
        /// </summary>
        public virtual async Task<T> PostAsync(string url)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                var content = new StringContent(string.Empty, Encoding.UTF8, ApplicationJson);
                using (var response = await httpClient.PostAsync(url, content))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return await Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync()));
                    }
                    await GetMensagemErro(response);
                    throw new Exception(response.ReasonPhrase);
                }
            }
        }

        public virtual async Task<T> PostAsync(string URL, string content)
        {
            return await PostAsync(URL, content, true);
        }

        /// <summary>
        /// Uses the empty-body overload, so the URL is not prefixed and no token is sent.
        /// </summary>
        public virtual T Post(string URL)
        {
            var task = Task.Run(async () => await PostAsync(URL));
            task.Wait();
            return task.Result;
        }

        public virtual T Post(string URL, string content)
        {
            var task = Task.Run(async () => await PostAsync(URL, content));
            task.Wait();
            return task.Result;
        }

        public virtual T Post(string URL, string content, Dictionary<string, string> queryStringParams)
        {
            var task = Task.Run(async () => await PostAsync(URL, content, queryStringParams));
            task.Wait();
            return task.Result;
        }

        /// <summary>
        /// Takes the same steps as PostAsync with the token flag set: token cache, server prefix,
        /// header when a token exists, and an exception on any failed status.
        /// </summary>
        public virtual async Task<T> PutAsync(string URL, string content)
        {
            await SetTokenCache(false);
            string _URLPesquisa = URL;
            if (!URL.StartsWith("http"))
            {
                _URLPesquisa = _configLib.UrlServidor + "/" + URL;
            }

            using (var httpClient = new HttpClient())
            {
                if (_token != null)
                {
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("Authorization", _token.GetAuthorizationToken);
                }

                var body = new StringContent(content, Encoding.UTF8, ApplicationJson);
                using (var response = await httpClient.PutAsync(_URLPesquisa, body))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        return await Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync()));
                    }
                    await GetMensagemErro(response);
                    throw new Exception(response.ReasonPhrase);
                }
            }
        }

        /// <summary>
        /// Always throws except for a listed custom code without its own exception type. A body
        /// that is not JSON, or an empty one, gives the reason phrase.
        /// </summary>
        private async Task GetMensagemErro(HttpResponseMessage response)
        {
            string result = await response.Content.ReadAsStringAsync();
            ApiErrorResponseModel model;
            try
            {
                model = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiErrorResponseModel>(result);
            }
            catch (Exception)
            {
                //Quando a api der uma mensagem a responsta não será do tipo json
                throw new Exception(response.ReasonPhrase);
            }
            // A body that is the JSON literal null also deserializes to null and is reported with
            // the reason phrase.
            if (model == null)
            {
                throw new Exception(response.ReasonPhrase);
            }

            //Adicionar verificação dos códigos customizados das exceções
            if (_listCustomExceptionsCode.Contains(model.Code))
            {
                if (model.Code == "SO006")
                {
                    throw new SOLRITRACustomInspectionAlreadyCompletedApiException(model.Code, model.Message);
                }
            }
            else
            {
                //Final da verificação das exceções customizadas
                throw new Exception($"{model.Message}: {model.DetailMessage}");
            }
        }

        /// <summary>
        /// Keys and values are URL-encoded, and a URL that already has a query gets "&amp;" instead
        /// of another "?". For example, {a:1, b:2} gives "URL?a=1&amp;b=2".
        /// </summary>
        private string AddQueryStringToUrl(string URL, Dictionary<string, string> queryStringParams)
        {
            string result = URL;
            if (queryStringParams == null || queryStringParams.Count == 0)
            {
                return result;
            }

            StringBuilder strQueryString = new StringBuilder();
            // Uri.EscapeDataString turns a space into %20, so the value "x y" is sent as x%20y; a
            // null value is sent as an empty one.
            foreach (KeyValuePair<string, string> param in queryStringParams)
            {
                //Incluir & no final para facilitar o split
                strQueryString.Append(Uri.EscapeDataString(param.Key) + "=" + Uri.EscapeDataString(param.Value ?? string.Empty) + "&");
            }

            string paramQuery = strQueryString.ToString();

            // Substring drops the trailing "&": the single pair {k:null} builds "k=&", and "k=" is
            // appended.
            return result + (result.Contains("?") ? "&" : "?") + paramQuery.Substring(0, paramQuery.Length - 1);
        }

    }
}
