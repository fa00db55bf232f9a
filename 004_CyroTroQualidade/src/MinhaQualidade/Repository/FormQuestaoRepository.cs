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
            foreach (var form in listModel)
            {
                await base.SaveAsync(form);
            }
        }

        /// <summary>
        /// Upserts by matching (formId, questionId), reusing the local IdSqlite of the existing
        /// row.
        /// </summary>
        public async Task SaveInsertUpdate(IEnumerable<FormQuestao> listModel)
        {
            foreach (var form in listModel)
            {
                var formExists = await base.GetAllItems(x => x.formId == form.formId && x.questionId == form.questionId).FirstOrDefaultAsync();
                if(formExists != null)
                {
                    form.IdSqlite = formExists.IdSqlite;
                }
            }
            await SaveList(listModel);
        }

    }
}
