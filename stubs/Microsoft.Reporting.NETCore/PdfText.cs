// A plain stand-in for the Microsoft.Reporting.NETCore report renderer, not the real one: writes lines
// of text as a minimal PDF (A4 pages, Helvetica 10 pt, uncompressed content streams).
using System.Text;

namespace Microsoft.Reporting.NETCore;

internal static class PdfText
{
  private const int LinesPerPage = 64;
  private const int CharsPerLine = 100;

  public static byte[] Write(IList<string> lines)
  {
    var wrapped = new List<string>();
    foreach (string line in lines)
    {
      string rest = (line ?? string.Empty).Replace("\r", string.Empty).Replace('\n', ' ').Replace('\t', ' ');
      do
      {
        // Text is cut hard every 100 characters, not at word breaks, whereas the real renderer
        // lays text out by the report design.
        wrapped.Add(rest.Length > CharsPerLine ? rest.Substring(0, CharsPerLine) : rest);
        rest = rest.Length > CharsPerLine ? rest.Substring(CharsPerLine) : string.Empty;
      } while (rest.Length > 0);
    }
    var pages = wrapped.Chunk(LinesPerPage).ToList();
    if (pages.Count == 0)
    {
      pages.Add(new string[0]);
    }

    // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content stream for each page.
    var objects = new List<byte[]>();
    string kids = string.Join(" ", pages.Select((p, i) => string.Format("{0} 0 R", 4 + 2 * i)));
    objects.Add(Latin1("<< /Type /Catalog /Pages 2 0 R >>"));
    objects.Add(Latin1(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids, pages.Count)));
    objects.Add(Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
    for (int i = 0; i < pages.Count; i++)
    {
      var content = new StringBuilder("BT /F1 10 Tf 12 TL 40 800 Td\n");
      foreach (string line in pages[i])
      {
        content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
      }
      content.Append("ET\n");
      byte[] stream = Latin1(content.ToString());
      objects.Add(Latin1(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {0} 0 R >>", 5 + 2 * i)));
      objects.Add(Concat(Latin1(string.Format("<< /Length {0} >>\nstream\n", stream.Length)), stream, Latin1("endstream")));
    }

    using var pdf = new MemoryStream();
    Append(pdf, Latin1("%PDF-1.4\n"));
    var offsets = new List<long>();
    for (int i = 0; i < objects.Count; i++)
    {
      offsets.Add(pdf.Position);
      Append(pdf, Latin1(string.Format("{0} 0 obj\n", i + 1)));
      Append(pdf, objects[i]);
      Append(pdf, Latin1("\nendobj\n"));
    }
    long xref = pdf.Position;
    var trailer = new StringBuilder();
    trailer.Append(string.Format("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1));
    foreach (long offset in offsets)
    {
      trailer.Append(offset.ToString("D10")).Append(" 00000 n \n");
    }
    trailer.Append(string.Format("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref));
    Append(pdf, Latin1(trailer.ToString()));
    return pdf.ToArray();
  }

  private static string Escape(string text)
  {
    var escaped = new StringBuilder();
    foreach (char c in text)
    {
      if (c == '\\' || c == '(' || c == ')')
      {
        escaped.Append('\\');
      }
      escaped.Append(c > 255 || c < 32 ? '?' : c);
    }
    return escaped.ToString();
  }

  private static byte[] Latin1(string text)
  {
    return Encoding.Latin1.GetBytes(text);
  }

  private static byte[] Concat(params byte[][] parts)
  {
    return parts.SelectMany(p => p).ToArray();
  }

  private static void Append(MemoryStream stream, byte[] bytes)
  {
    stream.Write(bytes, 0, bytes.Length);
  }
}
