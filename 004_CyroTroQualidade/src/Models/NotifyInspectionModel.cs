/*
 * Holds a notification about an inspection that points at a form answer through formId and
 * answerId, and can be built from a JSON string. Deserialize returns null for a null or empty
 * string. Otherwise it lets Newtonsoft.Json map matching property names, and a parse error
 * propagates to the caller. IdSqlite is excluded from JSON, so a deserialized instance keeps it at
 * zero.
 */
using Newtonsoft.Json;
using CyroTro.Models;
using SQLite;
using System;

namespace CyroTro.Qualidade.Models
{
    /// <summary>
    /// This type does not derive from SOLRITRABaseModel, so it raises no property change notices.
    /// </summary>
    public class NotifyInspectionModel : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int IdSqlite { get; set; }

        public string id { get; set; }

        public int formId { get; set; }
        public int answerId { get; set; }

        public string description { get; set; }
        public string localDescription { get; set; }
        public DateTime dueDate { get; set; }
        public int categoryId { get; set; }

        public int notificationId { get; set; }
        public int notificationType { get; set; }

        public static NotifyInspectionModel Deserialize(string resultJson)
        {
            try
            {
                if (string.IsNullOrEmpty(resultJson) == false)
                {
                    return JsonConvert.DeserializeObject<NotifyInspectionModel>(resultJson);
                }

                return null;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
    }
}
