using CyroTro.Resx;
using System;
using Xamarin.Forms;

namespace CyroTro.Services
{
    /// <summary>
    /// Wraps the Xamarin.Forms DependencyService. A missing platform implementation becomes an
    /// exception whose localized message names the interface, not a null result.
    /// </summary>
    public class SOLRITRADependencyService
    {
        /// <summary>
        /// Obtém as instâncias pela chamada da interface: T 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Get<T>() where T : class
        {
            // GlobalInstance hands back the same shared instance on every call.
            return Get<T>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// Obtém as instâncias pela chamada da interface: T 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fetchTarget"></param>
        /// <returns></returns>
        public static T Get<T>(DependencyFetchTarget fetchTarget) where T : class
        {
            T res = DependencyService.Get<T>(fetchTarget);
            if (res == null)
            {
                throw new Exception(
                    string.Format(Resources.MessageErroImplementacaoNaoEncontrada, typeof(T).Name));
            }
            return res;
        }
    }
}
