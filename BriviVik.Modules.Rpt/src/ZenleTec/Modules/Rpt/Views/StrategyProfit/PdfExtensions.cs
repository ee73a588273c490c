using DevExpress.Pdf;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using static ZenleTec.Modules.Rpt.Views.StrategyProfit.DocInfo;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
	public static class PdfExtensions
	{
		private const string WatermarkFontName = "微软雅黑";
		private const float WatermarkFontSize = 12f;

		private static PdfStringFormat pdfStringFormat
		{
			get
			{
				var pdfStringFormat = PdfStringFormat.GenericTypographic;
				pdfStringFormat.Alignment = PdfStringAlignment.Center;
				pdfStringFormat.LineAlignment = PdfStringAlignment.Center;
				return pdfStringFormat;
			}
		}

		public static PdfDocumentProcessor CreateFromStream(Stream fs)
		{
			var processor = new PdfDocumentProcessor();
			processor.LoadDocument(fs);
			return processor;
		}

		/// <summary>
		/// Stamps the text diagonally across the centre of every page, scaled so its unrotated
		/// width is three quarters of the crop box width. Cancellation is checked before starting
		/// and before each page.
		/// </summary>
		public static void AddWatermark(this PdfDocumentProcessor processor, string text, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();

			// Alpha 0x3F is about a quarter opacity over black, so the watermark stays
			// translucent.
			using (var brush = new SolidBrush(Color.FromArgb(unchecked((int)0x3F000000))))
			using (var systemFont = new Font(PdfExtensions.WatermarkFontName, PdfExtensions.WatermarkFontSize))
				foreach (var pdfPage in processor.Document.Pages)
				{
					token.ThrowIfCancellationRequested();

					var maxTxtWidth = pdfPage.CropBox.Width*0.75;
					using (var graph = processor.CreateGraphics())
					{
						var textSize = graph.MeasureString(text, systemFont);
						// Scale factor that stretches the 12pt measured width to the target width.
						// For a 600pt wide page and text measuring 150 wide, times is 450 / 150 =
						// 3, giving a 36pt font.
						var times = (float)(maxTxtWidth/textSize.Width);

						// Moves the origin to the page centre, rotates 45 degrees, then shifts
						// back by half the scaled text box so the rotated text is centred on the
						// page.
						graph.TranslateTransform((float)pdfPage.CropBox.Width*0.5f, (float)pdfPage.CropBox.Height*0.5f);
						graph.RotateTransform(-45);
						graph.TranslateTransform(-textSize.Width*times*0.5f, -textSize.Height*times*0.5f);

						using (var pdfFont = new Font(PdfExtensions.WatermarkFontName, PdfExtensions.WatermarkFontSize*times))
						{
							var layout = new RectangleF(0, 0, textSize.Width*times, textSize.Height*times);
							graph.DrawString(text, pdfFont, brush, layout, pdfStringFormat);
						}

						// The 72 values are the horizontal and vertical resolution used to map
						// graphics units onto the page.
						graph.AddToPageForeground(pdfPage, 72, 72);
					}
				}
		}

		public static void Save(this PdfDocumentProcessor processor, string fileName, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();

			processor.SaveDocument(fileName);
		}

		public static void AddAttachments(this PdfDocumentProcessor processor, IEnumerable<AttachmentTempObject> files, CancellationToken token)
		{
			foreach (var f in files)
			{
				token.ThrowIfCancellationRequested();
				// The whole file is read into memory. A missing path throws, and files before it
				// stay attached.
				processor.AttachFile(new PdfFileAttachment
				{
					CreationDate = System.DateTime.Now,
					Description = f.Description,
					FileName = f.Name,
					Data = System.IO.File.ReadAllBytes(f.Path),
					Relationship = PdfAssociatedFileRelationship.Unspecified
				});
			}
		}
	}
}
