using System;
using System.Threading.Tasks;
using CyroTro.Services;

namespace CyroTro.Qualidade.Services
{
    public class ResposeRequestAPI
    {
        /// <summary>
        /// Método para obter a resposta de uma requisição de API
        /// </summary>
        /// <typeparam name="T">Classe da resposta</typeparam>
        /// <param name="URL">URL a consultar</param>
        /// <returns></returns>
        public async static Task<T> GetResponseByAPI<T>(string URL)
        {
            var service = new WebApiService<T>(true);

            return await service.GetAsync(URL);
        }
    }
}
