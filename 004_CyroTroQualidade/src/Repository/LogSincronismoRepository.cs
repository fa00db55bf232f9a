/*
 * Removes the synchronisation log entries that refer to one key for one user, while keeping
 * entries in Alerta status.
 */
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CyroTro.Qualidade.Repository
{
    public class LogSincronismoRepository : DatabaseSQLite<LogSincronismoModel>
    {
        /// <summary>
        /// Deleta da o log de sincronismo de itens pela propriedade ID
        /// </summary>
        public async Task DeleteByIdReference(string id, string currentUser)
        {
            var list = await
                GetAllItems(p => p.keyReference == id && 
                                 p.usuario.ToLower() == currentUser.ToLower() &&
                                 p.status != StatusLogSincronismo.Alerta).ToListAsync();

            if (!(list is null))
            {
                // Matches are deleted one at a time, and each delete is awaited before the next
                // starts.
                foreach (var item in list)
                    await DeleteAsync(item);
            }
        }
    }
}
