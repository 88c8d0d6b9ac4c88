/*
 * Renders the first page of a PDF file into the Img image on a worker task. Load is async void, so
 * its errors are caught here and passed to ToError instead of reaching the caller.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PdfiumViewer;
using LiDarHelper.Public.Function;
using System.Drawing.Imaging;
using System.Windows.Controls;

namespace SafetyDesigner.ItemGrid.Items
{
    /// <summary>
    /// UsrPdf.xaml 的交互逻辑
    /// </summary>
    public partial class UsrPdf : UserControl
    {
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
        private PdfDocument pdfDoc;
        public UsrPdf()
        {
            InitializeComponent();
        }


        ~UsrPdf()
        {
            pdfDoc?.Dispose();
        }

        public async void Load(string file)
        {
            try
            {
                // A missing file does nothing and leaves the current image in place.
                if (File.Exists(file))
                {
                    Img.Source = await Task.Run(() =>
                    {
                        // The token is checked before the document is opened.
                        tokenSource.Token.ThrowIfCancellationRequested();
                        // The using block disposes the document as soon as the page is rendered.
                        // The field holds an open document only during rendering.
                        using (pdfDoc = PdfDocument.Load(file))
                        {
                            // Page index 0 at 300 dpi on both axes, with a transparent background.
                            using var image = pdfDoc.Render(0, 300, 300, PdfRenderFlags.Transparent);
                            return image.BitmapToBitmapImage(ImageFormat.Bmp);
                        }
                    }, tokenSource.Token);
                }
            }
            catch (Exception e)
            {
                e.ToError();
            }
        }
    }
}
