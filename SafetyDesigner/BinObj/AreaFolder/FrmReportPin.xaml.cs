/*
 * Window that shows a wiring-diagram PDF as an image. The path defaults to the translated
 * Wire_conn PDF in the application's document folder, and the second constructor can replace it.
 * On load, if the file exists, its first page is rendered on a worker task and becomes the pdf
 * control's source.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LiDarHelper.Public.Function;
using PdfiumViewer;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    /// Interaction logic for FrmReportPin.xaml
    /// </summary>
    public partial class FrmReportPin : ILangUpdate
    {
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();

        private readonly string path = AppDomain.CurrentDomain.BaseDirectory + "\\document\\"
                                                                             + Lang.ToI18N("Wire_conn") + ".pdf";

        public FrmReportPin()
        {
            InitializeComponent();
        }

        public FrmReportPin(string pinFile) : this()
        {
            // The field initializer has already run by this point, so this assignment overrides
            // the default path. A readonly field may still be set in a constructor.
            path = pinFile;
        }

        private async void FrmReportPin_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (File.Exists(path))
                {
                    pdf.Source = await Task.Run(() =>
                    {
                        tokenSource.Token.ThrowIfCancellationRequested();
                        using (PdfDocument document = PdfDocument.Load(path))
                        {
                            // Renders page 0 at 450 by 600 pixels at 96 DPI, with forPrinting
                            // false.
                            using (var image = document.Render(0, 450, 600, 96, 96, false))
                            {
                                return IrCommon.BitmapToBitmapImage(image);
                            }
                        }
                    }, tokenSource.Token);
                }

                LangUpdate();
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user sees no message.
                IrLogExpand.ToError(ex, "");
            }
        }

        public void LangUpdate()
        {
            Title = Lang.ToI18N("Wire connection");
        }
    }
}
