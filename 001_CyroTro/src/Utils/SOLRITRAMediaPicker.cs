/*
 * Lets the user take or pick a photo, video, PDF or audio recording. The file is copied into the
 * app data folder under a generated name, and an attachment record is stored that links it to a
 * reference key and user code. Each public capture or pick method routes to ExecuteMideaAction,
 * which opens the matching picker and passes the result to SaveFileAsync. Audio is handled
 * differently: a recorder page is pushed, and its OnFileSelected event saves the file. If the
 * feature is not supported or permission is denied, the action ends quietly.
 */
using CyroTro.Models;
using CyroTro.Repository;
using CyroTro.Resx;
using CyroTro.Views;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CyroTro.Utils
{
    public class SOLRITRAMediaPicker
    {
        #region Propriedades

        /// <summary>
        /// Key that saved attachment records point to. The parameterless constructor sets it to 0
        /// and leaves UserCode null.
        /// </summary>
        private int IdReferenceKey { get; set; }
        private string UserCode { get; set; }

        #endregion Propriedades

        public SOLRITRAMediaPicker()
        {
            IdReferenceKey = 0;
        }

        public SOLRITRAMediaPicker(int idReferenceKey, string userCode)
        {
            IdReferenceKey = idReferenceKey;
            UserCode = userCode;
        }

        public async Task CapturePhotoAsync()
        {
            await ExecuteMideaAction(AttachActionEnum.TakePhoto);
        }

        public async Task CaptureVideoAsync()
        {
            await ExecuteMideaAction(AttachActionEnum.TakeVideo);
        }

        public async Task PickPhotoAsync()
        {
            await ExecuteMideaAction(AttachActionEnum.GalleryImage);
        }

        public async Task PickVideoAsync()
        {
            await ExecuteMideaAction(AttachActionEnum.GalleryVideo);
        }

        public async Task PickFileAsync()
        {
            await ExecuteMideaAction(AttachActionEnum.Document);
        }

        public async Task PickAudioAsync()
        {
            await ExecuteMideaAction(AttachActionEnum.Audio);
        }

        /// <summary>
        /// A null result, for example from a cancelled picker or an unlisted action, leaves
        /// mediaFile null. SaveFileAsync then does nothing.
        /// </summary>
        public async Task ExecuteMideaAction(AttachActionEnum action)
        {
            try
            {
                MediaPickerOptions options = new MediaPickerOptions();
                FileResult mediaFile = null;
                string newFileName = string.Empty;

                switch (action)
                {
                    case AttachActionEnum.GalleryImage:
                        options.Title = Resources.CaptionBuscaImageGaleria;
                        mediaFile = await MediaPicker.PickPhotoAsync(options);
                        newFileName = GetFileName("IMG", mediaFile);
                        break;
                    case AttachActionEnum.GalleryVideo:
                        options.Title = Resources.CaptionBuscaVideoGaleria;
                        mediaFile = await MediaPicker.PickVideoAsync(options);
                        newFileName = GetFileName("VID", mediaFile);
                        break;
                    case AttachActionEnum.TakePhoto:
                        options.Title = Resources.CaptionCriaFoto;
                        mediaFile = await MediaPicker.CapturePhotoAsync(options);
                        newFileName = GetFileName("IMG", mediaFile);
                        break;
                    case AttachActionEnum.TakeVideo:
                        options.Title = Resources.CaptionCriaVideo;
                        mediaFile = await MediaPicker.CaptureVideoAsync(options);
                        newFileName = GetFileName("VID", mediaFile);
                        break;
                    case AttachActionEnum.Audio:
                        // Audio is saved by the recorder page's event handler, so the save below
                        // skips it.
                        await GetFileAudio();
                        break;
                    case AttachActionEnum.Document:
                        mediaFile = await FilePicker.PickAsync(new PickOptions
                        {
                            PickerTitle = Resources.CaptionBuscaDocumentos,
                            FileTypes = FilePickerFileType.Pdf
                        });
                        newFileName = GetFileName("DOC", mediaFile);
                        break;
                    default:
                        break;
                }

                if (action != AttachActionEnum.Audio)
                {
                    await SaveFileAsync(mediaFile, (int)action, newFileName);
                }
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns an empty string for a null file. Otherwise it builds the prefix, an underscore,
        /// a 12-digit local timestamp (two-digit year through seconds) and the original extension,
        /// e.g. "IMG_" + 12 digits + ".jpg".
        /// </summary>
        private string GetFileName(string prefixo, FileResult mediaFile)
        {
            string newFileName = string.Empty;
            if (mediaFile != null)
            {
                string extension = System.IO.Path.GetExtension(mediaFile.FileName);
                newFileName = $"{prefixo}_{DateTime.Now.ToString("yyMMddHHmmss")}{extension}";
            }
            return newFileName;
        }

        private async Task GetFileAudio()
        {
            SOLRITRAAudioRecorderPage page = new SOLRITRAAudioRecorderPage();
            var closed = new TaskCompletionSource<bool>();
            // The handler is attached before the page is shown, so a recording chosen there gets
            // saved.
            page.OnFileSelected += PageAudio_OnFileSelected;
            // Returns once the recorder page has closed, so the recording is saved by then.
            page.Disappearing += (s, e) => closed.TrySetResult(true);
            await Xamarin.Forms.Shell.Current.Navigation.PushAsync(page);
            await closed.Task;
        }

        /// <summary>
        /// Receives the recording chosen on the recorder page and saves it under an AUD name with
        /// the audio type.
        /// </summary>
        private async Task PageAudio_OnFileSelected(object sender, FileResultEventArgs e)
        {
            FileResult mediaFile = e.FileResult;

            if (mediaFile != null)
            {
                string newFileName = GetFileName("AUD", mediaFile);
                await SaveFileAsync(mediaFile, (int)AttachActionEnum.Audio, newFileName);
            }
        }

        /// <summary>
        /// Copies the chosen file into AppDataDirectory under newfileName. It then adds an
        /// AttachFileModel with the path, typeId (the enum's int value), IdReferenceKey and
        /// UserCode.
        /// </summary>
        private async Task SaveFileAsync(FileResult mediaFile, int typeId, string newfileName)
        {
            if (mediaFile == null)
            {
                return;
            }

            var localFolder = Xamarin.Essentials.FileSystem.AppDataDirectory;
            var newFile = Path.Combine(localFolder, newfileName);
            using (var stream = await mediaFile.OpenReadAsync())
            {
                // Streams over 100,000,000 bytes are rejected before anything is written, so
                // neither a partial file nor a record is left.
                if (stream.Length > 100000000)
                {
                    throw new Exception(Resources.ValidacaoTamanhoMaximoArquivoAnexo);
                }
                using (var newStream = File.OpenWrite(newFile))
                {
                    await stream.CopyToAsync(newStream);
                }
            }

            if (typeId == (int)AttachActionEnum.Audio)
            {
                // For audio, the original recording is removed once it has been copied, leaving
                // only the app-data copy.
                File.Delete(mediaFile.FullPath);
            }

            // The record is added only if the copy exists on disk.
            if (File.Exists(newFile))
            {
                AttachFileRepository attFileRepo = new AttachFileRepository();
                await attFileRepo.SaveAsync(new AttachFileModel
                {
                    idReferenceKey = IdReferenceKey,
                    filePath = newFile,
                    typeId = typeId,
                    recCreatedBy = UserCode
                });
            }
        }

        /// <summary>
        /// Removes the record first and then the file. The file delete is skipped if the file is
        /// already gone.
        /// </summary>
        public async Task DeleteFileAsync(AttachFileModel fileModel)
        {
            AttachFileRepository attFileRepo = new AttachFileRepository();
            await attFileRepo.DeleteAsync(fileModel);

            if (File.Exists(fileModel.filePath))
            {
                File.Delete(fileModel.filePath);
            }
        }

        /// <summary>
        /// Reads the whole file into memory. An empty file gives an empty string, and a missing
        /// file throws from File.ReadAllBytes.
        /// </summary>
        public static string GetAllBytesBase64(string path)
        {
            var allBytes = File.ReadAllBytes(path);
            if (allBytes.Length > 0)
            {
                return Convert.ToBase64String(allBytes);
            }
            return string.Empty;
        }
    }
}
