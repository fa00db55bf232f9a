/*
 * Saves and deletes answer items in SQLite. Before saving, SaveInsertUpdate looks for a stored
 * item with the same formId, answerId, questionId and answerItemId whose recCreatedBy equals
 * userCode, ignoring case. When it finds one, it copies that item's IdSqlite onto the incoming
 * item. DeleteByItem removes an answer item together with its attachments.
 */
using CyroTro.Services;
using CyroTro.Qualidade.Models;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using CyroTro.Repository;
using CyroTro.Models;
using MinhaQualidade;

namespace MinhaQualidade.Repository
{
    public class FormRespostaItemRepository : DatabaseSQLite<FormRespostaItem>
    {
        public async Task SaveList(IEnumerable<FormRespostaItem> listModel)
        {
            foreach (var item in listModel)
            {
                await base.SaveAsync(item);
            }
        }

        public async Task SaveInsertUpdate(IEnumerable<FormRespostaItem> listModel, string userCode)
        {
            foreach (var item in listModel)
            {
                // Because the creator takes part in the match, the same answer item saved for
                // another user finds no row to take an IdSqlite from.
                var itemExists = await base.GetFirst(x => x.formId == item.formId && x.answerId == item.answerId && x.questionId == item.questionId && x.recCreatedBy.ToLower() == userCode.ToLower() && x.answerItemId == item.answerItemId);
                if (itemExists != null)
                {
                    item.IdSqlite = itemExists.IdSqlite;
                }
            }
            await SaveList(listModel);
        }

        /// <summary>
        /// Deletes every AttachFileRepository row whose idReferenceKey equals the item's IdSqlite,
        /// one by one, and only then deletes the item itself. Nothing wraps the steps in a
        /// transaction, so a failure partway leaves the deletions already made in place.
        /// </summary>
        public async Task DeleteByItem(FormRespostaItem item)
        {
            var attRepo = new AttachFileRepository();
            var attList = await attRepo.GetAllItems(p => p.idReferenceKey == item.IdSqlite).ToListAsync();
            foreach (var att in attList)
            {
                await attRepo.DeleteAsync(att);
            }
            await base.DeleteAsync(item);
        }
    }
}
