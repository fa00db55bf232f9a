/*
 * Downloads a file or an image from the server by numeric id and writes the response body to a
 * local path. Both public methods read the app configuration and take a Basic authorization value
 * from GetAutenticacaoBasica. They then build the request URI from the server URL, a fixed route
 * and the id, and hand the response to CreateFile. The authorization value is computed once per
 * instance and reused by later calls on that instance.
 */
using CyroTro.Models;
using CyroTro.Utils;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace CyroTro.Services
{
    public class ApiDownloadService
    {
        private const int BufferSize = 100 * 1024;
        private const string API_DOWNLOAD_ARQUIVO = "/api/construction-projects/v1/login/download-file/";
        private const string API_DOWNLOAD_IMAGEM = "/api/construction-projects/v1/login/download-image/";

        /// <summary>
        /// Cached Base64 of "login:password". It is null until the first call to
        /// GetAutenticacaoBasica.
        /// </summary>
        private string autenticacaoBasica { get; set; }

        /// <summary>
        /// Returns the cached value when it is set. Otherwise it decrypts the last user's stored
        /// password and Base64-encodes "login:password" as UTF-8, so "user:pass" becomes
        /// "dXNlcjpwYXNz". An instance that has already cached a value does not pick up a later
        /// change of user in the config.
        /// </summary>
        protected string GetAutenticacaoBasica(ConfigLib config)
        {
            if (autenticacaoBasica != null)
            {
                return autenticacaoBasica;
            }

            SOLRITRACriptografia cripto = new SOLRITRACriptografia();
            var strAutenticacaoBasica = string.Format("{0}:{1}", config.UltimoUsuario.login, cripto.Decrypt(config.UltimoUsuario.encryptedPassword));
            autenticacaoBasica = Convert.ToBase64String(Encoding.UTF8.GetBytes(strAutenticacaoBasica));

            return autenticacaoBasica;
        }

        public async Task DowloadArquivo(int idArquivo, string filename)
        {
            ConfigLib config = SOLRITRAApplication.GetConfigLib();
            var autenticacaoBasica = GetAutenticacaoBasica(config);

            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", autenticacaoBasica);
                // The route starts with "/", so it replaces any path in UrlServidor. It ends with
                // "/", so the id is appended after it: id 42 gives .../download-file/42.
                Uri uriDownfile = new Uri(new Uri(new Uri(config.UrlServidor), API_DOWNLOAD_ARQUIVO), idArquivo.ToString());
                using (var response = await httpClient.GetAsync(uriDownfile.AbsoluteUri))
                {
                    await CreateFile(filename, response);
                }
            }
        }

        public async Task DowloadImagem(int idImagem, string filename)
        {

            ConfigLib config = SOLRITRAApplication.GetConfigLib();
            var autenticacaoBasica = GetAutenticacaoBasica(config);

            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", autenticacaoBasica);
                Uri uriDownfile = new Uri(new Uri(new Uri(config.UrlServidor), API_DOWNLOAD_IMAGEM), idImagem.ToString());
                using (var response = await httpClient.GetAsync(uriDownfile.AbsoluteUri))
                {
                    await CreateFile(filename, response);
                }
            }
        }

        /// <summary>
        /// Writes the body to filename only on a 2xx status. On any other status it returns without
        /// writing or throwing, and an existing file is left untouched.
        /// </summary>
        private static async Task CreateFile(string filename, HttpResponseMessage httpResponseMessage)
        {
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                //Retrieve the file (in bytes) from the repsonse message
                Stream stream = await httpResponseMessage.Content.ReadAsStreamAsync();

                // The buffer we will before writing to the file
                byte[] buffer = new byte[BufferSize];

                // Track the number of bytes read
                int bytesReadTotal = 0;

                // An existing file is removed first, so a successful download replaces it.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                FileStream fileStream = File.Create(filename);

                try
                {
                    int bytesRead;
                    // Copies in chunks of up to 102,400 bytes until ReadAsync returns 0 at the end
                    // of the stream. Only bytesRead bytes of each chunk are written.
                    while ((bytesRead = await stream.ReadAsync(buffer, 0, BufferSize)) > 0)
                    {
                        bytesReadTotal += bytesRead;
                        await fileStream.WriteAsync(buffer, 0, bytesRead);
                    }
                }
                finally
                {
                    // Closing in finally releases the file even if reading or writing throws
                    // partway through the copy.
                    fileStream.Close();
                }
            }
        }
    }
}
