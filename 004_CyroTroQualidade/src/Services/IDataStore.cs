/*
 * Generic async store contract in which add, update and delete report success as bool and items
 * are keyed by a string id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyroTro.Qualidade.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
