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
            foreach (var form in listModel)
            {
                await base.SaveAsync(form);
            }
        }

        /// <summary>
        /// Upserts by matching (formId, questionId, itemId). Copying the existing local IdSqlite
        /// makes the save update that row instead of inserting a duplicate.
        /// </summary>
        public async Task SaveInsertUpdate(IEnumerable<FormQuestaoItem> listModel)
        {
            foreach (var form in listModel)
            {
                var formExists = await base.GetAllItems(x => x.formId == form.formId && x.questionId == form.questionId && x.itemId == form.itemId).FirstOrDefaultAsync();
                if (formExists != null)
                {
                    form.IdSqlite = formExists.IdSqlite;
                }
            }
            await SaveList(listModel);
        }

    }
}
