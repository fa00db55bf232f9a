/*
 * Saves forms to SQLite through the DatabaseSQLite base. SaveInsertUpdate keys on formId alone: a
 * stored form with the same formId lends its IdSqlite to the incoming one before the whole list
 * goes to SaveList.
 */
using CyroTro.Services;
using CyroTro.Qualidade.Models;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace MinhaQualidade.Repository
{
    public class FormRepository : DatabaseSQLite<Form>
    {
        public async Task SaveList(IEnumerable<Form> listModel)
        {
            foreach (var form in listModel)
            {
                await base.SaveAsync(form);
            }
        }

        public async Task SaveInsertUpdate(IEnumerable<Form> listModel)
        {
            foreach (var form in listModel)
            {
                // A null result leaves the incoming form's IdSqlite as it was.
                var formExists = await base.GetFirst(x => x.formId == form.formId);
                if(formExists != null)
                {
                    form.IdSqlite = formExists.IdSqlite;
                }
            }
            await SaveList(listModel);
        }

    }
}
