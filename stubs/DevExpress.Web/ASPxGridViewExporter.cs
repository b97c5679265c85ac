// Stand-in for the DevExpress ASP.NET grid exporter (DevExpress.Web.ASPxGridViewExporter): a
// non-visual control that writes the grid named by GridViewID (its visible columns, captions as the
// header row, and its rows after FilterExpression, in the grid's group order) to the response as an
// .xlsx workbook (through MiniExcel) or a PDF (through PdfSharpCore: pages of PaperKind, Landscape,
// Left/RightMargin in hundredths of an inch, columns as wide as their text up to MaxColumnWidth
// points, the font made smaller when the columns do not fit the page), then ends the response.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using MiniExcelLibs;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace DevExpress.Web
{
    public enum GridViewExportedRowType { All, Selected }

    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }
        public bool Landscape { get; set; }
        public int LeftMargin { get; set; } = 100;
        public int RightMargin { get; set; } = 100;
        public GridViewExportedRowType ExportedRowType { get; set; }
        public int MaxColumnWidth { get; set; } = 300;
        public string FileName { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;

        /// <summary>The header row (captions) and the rows' texts of the grid's visible columns.</summary>
        List<string[]> Lines()
        {
            ASPxGridView grid = (ASPxGridView)NamingContainer.FindControl(GridViewID);
            List<GridViewDataColumn> columns = grid.Columns.Where(c => c.Visible).ToList();
            List<string[]> lines = new List<string[]> { columns.Select(c => c.Caption).ToArray() };
            grid.Walk(grid.FilteredRows(), 0, (level, column, key) => { },
                (level, row) => lines.Add(columns.Select(c => ASPxGridView.Text(row, c.FieldName)).ToArray()));
            return lines;
        }

        public void WriteXlsxToResponse()
        {
            List<string[]> lines = Lines();
            // Keyed by column number, so that equal captions stay apart; the first row is the captions.
            var rows = lines.Select(l => l.Select((text, i) => new { text, i })
                .ToDictionary(x => "C" + x.i, x => (object)x.text)).ToList();
            MemoryStream stream = new MemoryStream();
            stream.SaveAs(rows, false, "Sheet1", ExcelType.XLSX);
            Write(stream.ToArray(), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx");
        }

        public void WritePdfToResponse()
        {
            List<string[]> lines = Lines();
            PdfDocument document = new PdfDocument();
            PdfSharpCore.PageSize size;
            if (!Enum.TryParse(PaperKind.ToString(), out size)) size = PdfSharpCore.PageSize.A4;
            Func<PdfPage> addPage = () =>
            {
                PdfPage added = document.AddPage();
                added.Size = size;
                added.Orientation = Landscape ? PdfSharpCore.PageOrientation.Landscape : PdfSharpCore.PageOrientation.Portrait;
                return added;
            };
            PdfPage page = addPage();
            double left = LeftMargin * 0.72, width = page.Width.Point - left - RightMargin * 0.72, top = 36, bottom = page.Height.Point - 36;

            // Column widths at 8 pt, each up to MaxColumnWidth; one font size so that they fit the page.
            XGraphics gfx = XGraphics.FromPdfPage(page);
            XFont measure = new XFont("DejaVu Sans", 8), measureBold = new XFont("DejaVu Sans", 8, XFontStyle.Bold);
            int count = lines[0].Length;
            double[] widths = new double[count];
            for (int n = 0; n < lines.Count; n++)
                for (int i = 0; i < count; i++)
                    widths[i] = Math.Max(widths[i], Math.Min(MaxColumnWidth, gfx.MeasureString(lines[n][i], n == 0 ? measureBold : measure).Width + 6));
            double scale = Math.Min(1, width / Math.Max(1, widths.Sum()));
            XFont font = new XFont("DejaVu Sans", 8 * scale), bold = new XFont("DejaVu Sans", 8 * scale, XFontStyle.Bold);
            double lineHeight = 11 * scale, y = top;

            for (int n = 0; n < lines.Count; n++)
            {
                if (n > 0 && y + lineHeight > bottom)
                {
                    gfx.Dispose();
                    gfx = XGraphics.FromPdfPage(addPage());
                    y = top;
                    DrawLine(gfx, lines[0], widths, scale, left, ref y, lineHeight, bold);
                }
                DrawLine(gfx, lines[n], widths, scale, left, ref y, lineHeight, n == 0 ? bold : font);
            }
            gfx.Dispose();
            MemoryStream stream = new MemoryStream();
            document.Save(stream, false);
            Write(stream.ToArray(), "application/pdf", ".pdf");
        }

        static void DrawLine(XGraphics gfx, string[] line, double[] widths, double scale, double x, ref double y, double lineHeight, XFont font)
        {
            for (int i = 0; i < line.Length; i++)
            {
                gfx.DrawString(line[i], font, XBrushes.Black, new XRect(x + 3 * scale, y, widths[i] * scale, lineHeight), XStringFormats.TopLeft);
                x += widths[i] * scale;
            }
            y += lineHeight;
        }

        void Write(byte[] content, string contentType, string extension)
        {
            HttpResponse response = Page.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + FileName + extension + "\"");
            response.BinaryWrite(content);
            response.End();
        }
    }
}
