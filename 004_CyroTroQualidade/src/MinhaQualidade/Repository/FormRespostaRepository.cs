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
            foreach (var form in listModel)
            {
                await base.SaveAsync(form);
            }
        }

        /// <summary>
        /// Matches a row owned by the user either directly or through the group,
        /// case-insensitively. Rows with no owner are given the lower-cased current user. Every
        /// saved row is marked isCloud = false.
        /// </summary>
        public async Task SaveInsertUpdate(IEnumerable<FormResposta> listModel, string currentUser)
        {
            foreach (var form in listModel)
            {
                var formExists = await base.GetFirst(x => x.formId == form.formId && x.answerId == form.answerId && (x.userCode.ToLower() == currentUser.ToLower() || x.userCodeGroup.ToLower() == currentUser.ToLower()));
                if (formExists != null)
                {
                    form.IdSqlite = formExists.IdSqlite;
                }
                if (string.IsNullOrEmpty(form.userCode) && string.IsNullOrEmpty(form.userCodeGroup))
                {
                    form.userCode = currentUser.ToLower();
                }
                form.isCloud = false;
            }
            await SaveList(listModel);
        }

        /// <summary>
        /// Answer items are found by the group code when one is set, otherwise by userCode. They
        /// are deleted, with their attachments, before the answer itself. An unknown id does
        /// nothing.
        /// </summary>
        public async Task DeleteById(int id)
        {
            var resp = await base.GetFirst(p => p.IdSqlite == id);
            if (resp != null)
            {
                var currentUser = resp.userCode;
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
