using System.Threading.Tasks;

namespace CyroTro.IServices
{
    public interface IFileManager
    {
        /// <summary>
        /// Guarda un archivo en el dispositivo
        /// </summary>
        /// <param name="file">archivo a guardar</param>
        /// <param name="fileName">nombre del archivo</param>
        ResultSaveFile SaveFile(byte[] file, string fileName);

        /// <summary>
        /// Copia la base de datos en ShareHelper
        /// </summary>
        /// <param name="titleShareFile">Título del diálogo de compartir</param>
        /// <param name="messageShareFile">Message del diálogo de compartir</param>
        void BackupDataBase(string titleShareFile, string messageShareFile);

        /// <summary>
        /// Resstaura una base de datos
        /// </summary>
        void RestoreDataBase();

        /// <summary>
        /// Comparte el archivo de backup
        /// </summary>
        /// <param name="title">Título a compartir</param>
        /// <param name="message">Mensaje a compartir</param>
        Task ShareFileBackup(string title, string message);
    }
}
