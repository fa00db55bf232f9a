/*
 * Holds notification constants shared across the app: activity tag, channel id, localized channel
 * name, notify app id and notification id.
 */
namespace MinhaQualidade
{
    using MinhaQualidade.Resx;

    public static class MinhaQualidadeConsts
    {
        public static readonly string ACTIVITY_TAG = "minhaqualidade_activity";

        public static readonly string CHANNEL_ID = "minhaqualidade_inspection_receive";
        /// <summary>
        /// A method, unlike the readonly fields, so the resource is read on every call rather than
        /// once.
        /// </summary>
        public static string CHANNEL_NAME()
        {
            return Resources.SPrjCaptionChannelNameNotify;
        }  


        public static readonly string MINHAS_INSPECOES_NOTIFYAPPID = "YOUR_NOTIFY_APP_ID";

        public static readonly int NOTIFICATION_ID = 101;
    }
}
