/*
 * Saves form questions to SQLite through the DatabaseSQLite base. SaveInsertUpdate matches each
 * incoming question to a stored row by formId and questionId and gives it that row's IdSqlite.
 * SaveList then saves them one at a time.
 */
using CyroTro.Services;
using CyroTro.Qualidade.Models;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace MinhaQualidade.Repository
{
    public class FormQuestaoRepository : DatabaseSQLite<FormQuestao>
    {
        public async Task SaveList(IEnumerable<FormQuestao> listModel)
        {
            foreach (var item in listModel)
            {
                await base.SaveAsync(item);
            }
        }

        public async Task SaveInsertUpdate(IEnumerable<FormQuestao> listModel)
        {
            foreach (var item in listModel)
            {
                // Stored rows are looked up before anything is saved, so a question whose keys
                // appear twice in the list gets no IdSqlite from its earlier twin.
                var itemExists = await base.GetAllItems(x => x.formId == item.formId && x.questionId == item.questionId).FirstOrDefaultAsync();
                if(itemExists != null)
                {
                    item.IdSqlite = itemExists.IdSqlite;
                }
            }
            await SaveList(listModel);
        }

    }
}
