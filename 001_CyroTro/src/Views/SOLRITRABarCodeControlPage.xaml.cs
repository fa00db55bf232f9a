using CyroTro.Resx;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Nome base da página do leitor de código de barras
    /// </summary>
    public partial class SOLRITRABarCodeControlPage : SOLRITRABaseQRCodePage
    {
        /// <summary>
        /// Construtora
        /// </summary>
        public SOLRITRABarCodeControlPage()
        {
            //Carregar layout
            InitializeComponent();

            // Hands the XAML elements to the base page. This must come after InitializeComponent,
            // because the named fields are null before it.
            gridExterna = gridExternaCamadas;

            frameCamera = frameCameraInterna;
        }

        /// <summary>
        /// Pegar a lista de formatos possíveis
        /// </summary>
        /// <returns>Lista de formatos possíveis</returns>
        protected override List<BarcodeFormat> GetPossibleFormats()
        {
            return new List<BarcodeFormat>() {BarcodeFormat.All_1D, BarcodeFormat.AZTEC, BarcodeFormat.CODABAR, BarcodeFormat.CODE_39,
             BarcodeFormat.CODE_93, BarcodeFormat.CODE_128, BarcodeFormat.DATA_MATRIX, BarcodeFormat.EAN_8, BarcodeFormat.EAN_13, BarcodeFormat.ITF, BarcodeFormat.MAXICODE,
                 BarcodeFormat.PDF_417, BarcodeFormat.RSS_14, BarcodeFormat.RSS_EXPANDED, BarcodeFormat.UPC_A, BarcodeFormat.UPC_E, BarcodeFormat.All_1D,
                 BarcodeFormat.UPC_EAN_EXTENSION, BarcodeFormat.PLESSEY, BarcodeFormat.IMB};
        }

        /// <summary>
        ///Evento que ocorre ao ser mostrada a página
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Animation animacao = new Animation();

            // The first half of each cycle fades the laser in from 0 to 1, and the second half
            // fades it back out.
            animacao.Add(0, 0.5, new Animation(p => boxView.Opacity = p, 0, 1));
            animacao.Add(0.5, 1, new Animation(p => boxView.Opacity = p, 1, 0));

            // Runs every 16 ms over a 500 ms cycle and repeats forever, so the line fades in over
            // 250 ms and out over 250 ms. The name must match the one in OnDisappearing.
            animacao.Commit(this, "AnimacaoLaser", 16, 500, repeat: () => true);
        }

        /// <summary>
        /// Evento que ocorre ao abrir a página
        /// </summary>
        protected override void OnOpenPage()
        {
            base.OnOpenPage();

            DependencyService.Get<IScreenOrientation>().SetOrientation(SOLRITRAScreenOrientation.Landscape);
        }

        /// <summary>
        /// Evento que ocorre ao fechar a página
        /// </summary>
        protected override void OnClosePage()
        {
            base.OnClosePage();

            // Restores portrait so later pages do not stay in landscape.
            DependencyService.Get<IScreenOrientation>().SetOrientation(SOLRITRAScreenOrientation.Portrait);
        }

        /// <summary>
        ///Evento que ocorre ao ser fechada a página
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Without this abort, the repeat callback keeps the animation running after the page
            // is gone.
            this.AbortAnimation("AnimacaoLaser");
        }
    }
}
