/*
 * Reads and saves per-user parameters in SQLite. GetItem returns the first row whose userCode
 * equals the argument, or null if there is none. SaveList saves each item in order.
 */
using CyroTro.Qualidade.Models;
using CyroTro.Services;
using System.Linq;
using System.Threading.Tasks;

namespace MinhaQualidade.Repository
{
    public class UserParamsRepository : DatabaseSQLite<UserParam>
    {
        public async Task<UserParam> GetItem(string userCode)
        {
            return await base.GetAllItems(x => x.userCode == userCode).FirstOrDefaultAsync();
        }

        public async Task SaveList(System.Collections.Generic.IEnumerable<UserParam> listModel)
        {
            foreach (var item in listModel)
            {
                await base.SaveAsync(item);
            }
        }
    }
}
