/*
 * Uploads local files to the server's file store in three steps per file. A begin call returns a
 * GUID, one POST is sent per chunk of up to 102,400 bytes, and an end call carries the file's
 * total size. Files are handled one after another on a single HttpClient with Basic authorization
 * from GetAutenticacaoBasica. The GUIDs are returned in the same order as the file names. A
 * failure while reading or posting a file sends a cancel request for that GUID and rethrows, so
 * the whole call fails.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using CyroTro.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace CyroTro.Services
{
    public class ApiUploadService
    {
        private const int BufferSize = 100 * 1024;
        private const string API_BEGIN_UPLOAD = "/api/construction-projects/v1/fileserver/begin-upload";
        private const string API_UPLOAD = "/api/construction-projects/v1/fileserver/upload";
        private const string API_END_UPLOAD = "/api/construction-projects/v1/fileserver/end-upload";

        private string autenticacaoBasica { get; set; }

        /// <summary>
        /// Same caching as the download service: the value is computed once from the last user's
        /// login and decrypted password, then reused by this instance.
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

        /// <summary>
        /// An empty array makes no requests and returns an empty list.
        /// </summary>
        public async Task<List<Guid>> UploadFiles(string[] fileNames)
        {
            ConfigLib config = SOLRITRAApplication.GetConfigLib();
            var autenticacaoBasica = GetAutenticacaoBasica(config);

            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", autenticacaoBasica);

            List<Guid> result = new List<Guid>();
            // Total byte count of each completed file, kept in step with count.
            List<int> sizeArray = new List<int>();
            // Starts at -1 and is incremented after each file's read loop. That makes
            // sizeArray[count] the size of the file just uploaded: index 0 after the first file, 1
            // after the second.
            var count = -1;
            int bytesReadTotal = 0;

            foreach (string fileName in fileNames)
            {
                int bytesReadFile = 0;

                Uri uri = new Uri(new Uri(config.UrlServidor), API_BEGIN_UPLOAD);
                var response = await httpClient.GetAsync(uri.AbsoluteUri);

                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync().Result;
                    BeginUploadResult resultMessage = JsonConvert.DeserializeObject<BeginUploadResult>(content);

                    // The GUID is recorded before any chunk is sent. Guid.Parse throws if the
                    // server's value is not a GUID, and because this runs outside the try below,
                    // no cancel request is sent in that case.
                    Guid guid = Guid.Parse(resultMessage.guid);
                    result.Add(guid);

                    try
                    {
                        int bytesRead = 0;

                        // the stream which we will use to read the local file
                        // with the fileName we passed in, start reading the file as a FileStream
                        // open the file and allow it to be read (can't write or modify it)
                        byte[] buffer = new byte[BufferSize];

                        // The using keyword ensures that our fileStream will clse
                        // once the reading is completed.
                        using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                        {
                            // A 250 KB file (256,000 bytes) is read as 102,400, 102,400 and 51,200
                            // bytes, which gives three POSTs.
                            while ((bytesRead = fileStream.Read(buffer, 0, BufferSize)) > 0)
                            {
                                bytesReadTotal += bytesRead;
                                bytesReadFile += bytesRead;

                                // A short last read shrinks the buffer so ByteArrayContent sends
                                // only the bytes just read, not leftover data from the earlier
                                // chunk.
                                if (buffer.Length != bytesRead)
                                {
                                    Array.Resize(ref buffer, bytesRead);
                                }

                                // The count query value is the byte count of this chunk, not a
                                // chunk index.
                                Uri chunkUri = new Uri(new Uri(config.UrlServidor), new Uri(API_UPLOAD+ string.Format("?guid={0}&count={1}", resultMessage.guid, bytesRead), UriKind.Relative));
                                ByteArrayContent byteArrayContent = new ByteArrayContent(buffer);
                                var chunkResponse = await httpClient.PostAsync(chunkUri.AbsoluteUri, byteArrayContent);
                                // A chunk the server refused cancels the upload below and fails the call.
                                chunkResponse.EnsureSuccessStatusCode();
                                // Restores the full buffer size for the next read. When no shrink
                                // happened, the size stays unchanged.
                                Array.Resize(ref buffer, BufferSize);

                            }
                            count++;
                            sizeArray.Add(bytesReadFile);
                            bytesReadFile = 0;
                        }
                    }
                    catch
                    {
                        // Cancel the upload and other attached resources
                        Uri cancelUri = new Uri(new Uri(config.UrlServidor), new Uri("/api/construction-projects/v1/fileserver/end-upload?guid=" + resultMessage.guid + "&canceled=true&filesize=0", UriKind.Relative));
                        // The cancel request reports filesize 0. Its response is not checked
                        // before the original exception is rethrown.
                        await httpClient.GetAsync(cancelUri.AbsoluteUri);
                        throw;
                    }

                    // Sent only after every chunk of this file has succeeded. It reports the
                    // file's byte total, for example 256,000 for the file above.
                    Uri endUri = new Uri(new Uri(config.UrlServidor), new Uri(API_END_UPLOAD + string.Format("?guid={0}&canceled=false&filesize={1}", resultMessage.guid, sizeArray[count]), UriKind.Relative));
                    await httpClient.GetAsync(endUri.AbsoluteUri);
                }
                else
                {
                    // A file the server would not begin fails the whole call, so none is left out unnoticed.
                    response.EnsureSuccessStatusCode();
                }
            }
            return result;
        }
    }
}
