/*
 * Saves form question items to SQLite through the DatabaseSQLite base. SaveList awaits SaveAsync
 * for each item in turn. SaveInsertUpdate first looks up a stored row with the same formId,
 * questionId and itemId for every item and copies that row's IdSqlite onto it. Items with no match
 * keep the IdSqlite they already had. Only after all lookups does it hand the whole list to
 * SaveList.
 */
using CyroTro.Services;
using CyroTro.Qualidade.Models;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace MinhaQualidade.Repository
{
    public class FormQuestaoItemRepository : DatabaseSQLite<FormQuestaoItem>
    {
        public async Task SaveList(IEnumerable<FormQuestaoItem> listModel)
        {
            foreach (var item in listModel)
            {
                await base.SaveAsync(item);
            }
        }

        public async Task SaveInsertUpdate(IEnumerable<FormQuestaoItem> listModel)
        {
            foreach (var item in listModel)
            {
                // Two list entries with the same three keys both receive the same stored IdSqlite,
                // because every lookup runs before any save.
                var itemExists = await base.GetAllItems(x => x.formId == item.formId && x.questionId == item.questionId && x.itemId == item.itemId).FirstOrDefaultAsync();
                if (itemExists != null)
                {
                    item.IdSqlite = itemExists.IdSqlite;
                }
            }
            await SaveList(listModel);
        }

    }
}
