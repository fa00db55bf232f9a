/*
 * Saves and deletes answers (FormResposta) in SQLite and ties each one to a user code.
 * SaveInsertUpdate reuses the IdSqlite of a stored answer owned by the current user, fills in the
 * owner when the answer has none, and clears isCloud before saving. DeleteById removes an answer
 * along with its answer items, which FormRespostaItemRepository.DeleteByItem deletes together with
 * their attachments.
 */
using CyroTro.Services;
using CyroTro.Qualidade.Models;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace MinhaQualidade.Repository
{
    public class FormRespostaRepository : DatabaseSQLite<FormResposta>
    {
        public async Task SaveList(IEnumerable<FormResposta> listModel)
        {
            foreach (var item in listModel)
            {
                await base.SaveAsync(item);
            }
        }

        public async Task SaveInsertUpdate(IEnumerable<FormResposta> listModel, string currentUser)
        {
            foreach (var item in listModel)
            {
                // A stored answer matches when formId and answerId agree and either its userCode
                // or its userCodeGroup equals currentUser, ignoring case.
                var itemExists = await base.GetFirst(x => x.formId == item.formId && x.answerId == item.answerId && (x.userCode.ToLower() == currentUser.ToLower() || x.userCodeGroup.ToLower() == currentUser.ToLower()));
                if (itemExists != null)
                {
                    item.IdSqlite = itemExists.IdSqlite;
                }
                // The owner is filled in only when both userCode and userCodeGroup are empty, and
                // it is stored in lower case. For example, currentUser "U1" gives userCode "u1".
                if (string.IsNullOrEmpty(item.userCode) && string.IsNullOrEmpty(item.userCodeGroup))
                {
                    item.userCode = currentUser.ToLower();
                }
                // Every saved answer is marked isCloud = false, whether it matched a stored row or
                // not.
                item.isCloud = false;
            }
            await SaveList(listModel);
        }

        /// <summary>
        /// An id with no stored answer does nothing.
        /// </summary>
        public async Task DeleteById(int id)
        {
            var resp = await base.GetFirst(p => p.IdSqlite == id);
            if (resp != null)
            {
                var currentUser = resp.userCode;
                // The group code takes precedence over the user code. For example, userCode "u1"
                // with userCodeGroup "G1" deletes the items whose recCreatedBy is "g1" in any
                // case, and leaves the items created by "u1".
                if (!string.IsNullOrEmpty(resp.userCodeGroup))
                    currentUser = resp.userCodeGroup;
                var respostaItemRepo = new FormRespostaItemRepository();
                var answerReply = await respostaItemRepo.GetAllItems(p => p.formId == resp.formId && p.recCreatedBy.ToLower() == currentUser.ToLower() && p.answerId == resp.answerId).ToListAsync();
                foreach (var itemReply in answerReply)
                {
                    await respostaItemRepo.DeleteByItem(itemReply);
                }
                await base.DeleteAsync(resp);
            }
        }

    }
}
