/*
 * Drives an attachment popup in which each command builds a SOLRITRAMediaPicker from the record
 * key and user code captured at construction, runs one pick, capture, record or delete operation,
 * and then closes a popup by name. Closing with refresh raises OnAferAttachCustom before the popup
 * is destroyed, so a subscriber can reload its list first. The handlers are async void, so each
 * catches its own errors and shows them in a Shell alert instead of letting them propagate.
 * UserCode is read from SOLRITRAApplication.contexto once, so a user change after construction is
 * not seen here.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Resx;
using CyroTro.Utils;
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public class SOLRITRAAttachViewModel : SOLRITRABaseViewModel
    {
        /// <summary>
        /// Record key passed to every SOLRITRAMediaPicker this instance creates, so all attachments land
        /// on the same record.
        /// </summary>
        private int IdReferenceKey { get; set; }
        /// <summary>
        /// Captured once in the constructor and passed to every picker that adds a file.
        /// </summary>
        private string UserCode { get; set; }

        /// <summary>
        /// Raises a change notification on every set, even when the same instance is assigned
        /// again.
        /// </summary>
        private AttachFileModel _CurrentAttachFileModel;
        public AttachFileModel CurrentAttachFileModel
        {
            get => _CurrentAttachFileModel;
            set
            {
                _CurrentAttachFileModel = value;
                OnPropertyChanged(nameof(CurrentAttachFileModel));
            }
        }

        public Command ImageGalleryCommand { get; }
        public Command VideoGalleryCommand { get; }
        public Command TakePhotoCommand { get; }
        public Command TakeVideoCommand { get; }
        public Command PickDocumentCommand { get; }
        public Command ClosePopupCommand { get; }
        public Command DeleteAttachItemCommand { get; }
        public Command AudioRecordCommand { get; }
        /// <summary>
        /// Raised only from ClosePopupPage when refresh is true, synchronously and before the popup
        /// is destroyed.
        /// </summary>
        public event EventAferAttachCustom OnAferAttachCustom;
        public delegate void EventAferAttachCustom();

        /// <summary>
        /// Becomes true only after a delete finishes; nothing in this class sets it back to false.
        /// </summary>
        public bool isAttachDeleted { get; set; }

        public SOLRITRAAttachViewModel(int idReferenceKey)
        {
            IdReferenceKey = idReferenceKey;

            UserCode = SOLRITRAApplication.contexto.User;

            ImageGalleryCommand = new Command(OnImageGalleryTapped);
            VideoGalleryCommand = new Command(OnVideoGalleryTapped);
            TakePhotoCommand = new Command(OnTakePhotoTapped);
            TakeVideoCommand = new Command(OnTakeVideoTapped);
            PickDocumentCommand = new Command(OnPickDocumentTapped);
            ClosePopupCommand = new Command(OnClosePopupTapped);
            DeleteAttachItemCommand = new Command(OnDeleteAttachItem);
            AudioRecordCommand = new Command(OnAudioRecordTapped);
        }

        /// <summary>
        /// Each handler below follows the same order: store the file, then close the popup with
        /// refresh. An exception at either step skips the close and is shown to the user as an
        /// alert instead. Audio closes the popup first, since the recorder page opens beneath it,
        /// and refreshes once that page has closed.
        /// </summary>
        public virtual async void OnAudioRecordTapped()
        {
            try
            {
                // The picker is created before the popup closes, so it holds the key and user code
                // even though this view model's popup is gone.
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker(this.IdReferenceKey, this.UserCode);
                await ClosePopupPage("SOLRITRAAttachPopupPage", false);
                await mediaPicker.PickAudioAsync();
                // This second close runs after the recorder finishes so that OnAferAttachCustom
                // fires, and it asks to destroy the same popup name a second time.
                await ClosePopupPage("SOLRITRAAttachPopupPage", true);

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }

        }

        public virtual async void OnImageGalleryTapped()
        {
            try
            {
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker(this.IdReferenceKey, this.UserCode);
                await mediaPicker.PickPhotoAsync();
                await ClosePopupPage("SOLRITRAAttachPopupPage", true);

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }

        public virtual async void OnVideoGalleryTapped()
        {
            try
            {
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker(this.IdReferenceKey, this.UserCode);
                await mediaPicker.PickVideoAsync();
                await ClosePopupPage("SOLRITRAAttachPopupPage", true);
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }
        public virtual async void OnTakePhotoTapped()
        {
            try
            {
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker(this.IdReferenceKey, this.UserCode);
                await mediaPicker.CapturePhotoAsync();
                await ClosePopupPage("SOLRITRAAttachPopupPage", true);

            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }

        public virtual async void OnTakeVideoTapped()
        {
            try
            {
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker(this.IdReferenceKey, this.UserCode);
                await mediaPicker.CaptureVideoAsync();
                await ClosePopupPage("SOLRITRAAttachPopupPage", true);
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }

        public virtual async void OnPickDocumentTapped()
        {
            try
            {
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker(this.IdReferenceKey, this.UserCode);
                await mediaPicker.PickFileAsync();
                await ClosePopupPage("SOLRITRAAttachPopupPage", true);
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }

        /// <summary>
        /// The command parameter must be the popup's name as a string, because the cast throws on
        /// any other type.
        /// </summary>
        public virtual async void OnClosePopupTapped(object obj)
        {
            await ClosePopupPage((string)obj, false);
        }

        /// <summary>
        /// Uses a picker without key or user because deletion only needs the model, and it closes
        /// the delete-confirmation popup rather than the attach popup.
        /// </summary>
        public virtual async void OnDeleteAttachItem(object obj)
        {
            try
            {
                SOLRITRAMediaPicker mediaPicker = new SOLRITRAMediaPicker();
                await mediaPicker.DeleteFileAsync((AttachFileModel)obj);
                await ClosePopupPage("SOLRITRADeleteAttachPopupPage", true);
                // ClosePopupPage handles its own errors, so this flag is set even when the refresh
                // or destroy step failed.
                this.isAttachDeleted = true;
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }
        /// <summary>
        /// Catches its own exceptions, so a callback or destroy failure is reported here and never
        /// reaches the caller's catch block.
        /// </summary>
        private async Task ClosePopupPage(string popupPageName, bool refresh)
        {
            try
            {
                // The event has no subscribers by default, so it is only invoked when one is
                // attached.
                if (refresh && OnAferAttachCustom != null)
                    OnAferAttachCustom();

                await SOLRITRAApplication.DestroyPopupPage(popupPageName);
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert(Resources.Atencao, ex.Message, Resources.OK);
            }
        }
    }
}
