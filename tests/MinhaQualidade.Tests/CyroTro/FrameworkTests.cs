/*
 * Checks small framework helpers of the app: password encryption, decimal parsing under a comma
 * culture, the main-thread invoker and an image's Clicked event. The last two start the app
 * through AppHarness so the headless platform's main-thread queue exists. They call
 * HeadlessPlatform.RunPending to run the queued work on the test's own thread before reading
 * results. The first two need no app at all.
 */
using CyroTro.Custom;
using CyroTro.Services;
using CyroTro.Utils;
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MinhaQualidade.Tests.CyroTro
{
    public class FrameworkTests
    {
        [Fact]
        public void PasswordEncryptionIsStableAndReversibleOnlyWithItsKey()
        {
            var cripto = new SOLRITRACriptografia();
            var stored = cripto.Encrypt("s3nha");

            // Offline login compares the stored text with a fresh encryption of the typed password.
            Assert.Equal(stored, cripto.Encrypt("s3nha"));
            Assert.NotEqual(stored, cripto.Encrypt("s3nhA"));
            Assert.Equal("s3nha", cripto.Decrypt(stored));
            // The same stored text decrypted through Criptografia with a different key must fail
            // with a cryptographic exception rather than give wrong text. ThrowsAny also accepts
            // subclasses of CryptographicException.
            Assert.ThrowsAny<CryptographicException>(() => new Criptografia().Decrypt(stored, "other key"));
        }

        [Fact]
        public void DecimalsKeepTheirSignAndSpacesOnACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // The culture is changed for the whole thread while the test runs, and the finally
            // puts it back so later tests do not parse under pt-BR.
            CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                // Under pt-BR the comma is the decimal separator. So " -1,5 ", with its
                // surrounding spaces and its minus sign, must give -1.5, not 15 and not an error.
                Assert.Equal(-1.5m, SOLRITRADecimal.Parse(" -1,5 "));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MainThreadHelperRunsTheActionThereAndPassesOnItsFailure()
        {
            using (new AppHarness())
            {
                var thread = 0;
                var done = SOLRITRADevice.BeginInvokeOnMainThreadAsync(() => thread = Environment.CurrentManagedThreadId);
                var failed = SOLRITRADevice.BeginInvokeOnMainThreadAsync(() => throw new InvalidOperationException());
                // Both actions are only queued until now. Running the pending work on the test's
                // thread executes them, which is why the recorded thread id is the test's own.
                HeadlessPlatform.RunPending();
                Assert.True(done.Result);
                Assert.Equal(Environment.CurrentManagedThreadId, thread);
                // The throwing action faults its task, and the task's AggregateException carries
                // the original exception as its inner exception.
                Assert.IsType<InvalidOperationException>(failed.Exception.InnerException);
            }
        }

        [Fact]
        public void AnImageStillRaisesClickedForTheHandlerLeftOnIt()
        {
            using (new AppHarness())
            {
                var image = new SOLRITRACustomImage();
                var raised = 0;
                EventHandler count = (s, e) => raised++, other = (s, e) => { };
                image.Clicked += count;
                image.Clicked += other;
                // Removing one handler must leave the others attached, so only count stays
                // subscribed and one tap must raise exactly one count.
                image.Clicked -= other;
                // Sending Tapped through the image's first TapGestureRecognizer stands for a
                // user's tap. RunPending then runs whatever the tap queued before the count is
                // read.
                image.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(image);
                HeadlessPlatform.RunPending();
                Assert.Equal(1, raised);
            }
        }
    }
}
