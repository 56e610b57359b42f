// A plain stand-in for the Microsoft.Reporting.NETCore report renderer, not the real one: it loads the
// report definition (RDLC) at ReportPath, raises SubreportProcessing for each subreport in it (whose
// definition is the .rdlc of that name beside the main one) so the caller hands in its data sources,
// and renders the text boxes and table rows, one line each, as a plain PDF.
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Reporting.NETCore;

/// <summary>
/// The PDF format is the only one accepted in this stub; the real LocalReport also renders other
/// formats, such as Excel and Word.
/// </summary>
public class LocalReport
{
  private static readonly Regex FieldValue = new Regex(@"^=\s*Fields!(\w+)\.Value\s*$");

  public string ReportPath { get; set; }

  public event SubreportProcessingEventHandler SubreportProcessing;

  public byte[] Render(string format)
  {
    if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentOutOfRangeException(nameof(format));
    }
    var lines = new List<string>();
    // The main report always starts with no data sources here, since this stub has no DataSources
    // collection, unlike the real LocalReport.
    RenderReport(Load(ReportPath), new List<ReportDataSource>(), lines);
    return PdfText.Write(lines);
  }

  private static XElement Load(string path)
  {
    try
    {
      if (string.IsNullOrEmpty(path))
      {
        throw new InvalidOperationException("The report definition has not been specified.");
      }
      return XDocument.Load(path).Root;
    }
    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is InvalidOperationException)
    {
      throw new InvalidOperationException("An error occurred during local report processing.", ex);
    }
  }

  private static XElement Child(XElement element, string name)
  {
    return element?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
  }

  private void RenderReport(XElement report, IList<ReportDataSource> dataSources, List<string> lines)
  {
    XElement body = report.Descendants().First(e => e.Name.LocalName == "Body");
    RenderItems(Child(body, "ReportItems"), report, dataSources, lines);
  }

  private void RenderItems(XElement items, XElement report, IList<ReportDataSource> dataSources, List<string> lines)
  {
    if (items == null)
    {
      return;
    }
    foreach (XElement item in items.Elements())
    {
      switch (item.Name.LocalName)
      {
        case "Textbox":
          lines.Add(TextOf(item, null, null, null));
          break;
        case "Rectangle":
          RenderItems(Child(item, "ReportItems"), report, dataSources, lines);
          break;
        case "Tablix":
          RenderTablix(item, report, dataSources, lines);
          break;
        case "Subreport":
          RenderSubreport(item, lines);
          break;
      }
    }
  }

  private void RenderSubreport(XElement subreport, List<string> lines)
  {
    string name = Child(subreport, "ReportName").Value;
    XElement definition;
    try
    {
      definition = Load(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ReportPath)), name + ".rdlc"));
    }
    catch (InvalidOperationException)
    {
      lines.Add("Error: Subreport could not be shown.");
      return;
    }

    // These args carry only DataSources here, while the real library's args also give the
    // subreport's ReportPath, Parameters and DataSourceNames.
    var args = new SubreportProcessingEventArgs();
    SubreportProcessing?.Invoke(this, args);

    foreach (XElement dataSet in definition.Descendants().Where(e => e.Name.LocalName == "DataSet"))
    {
      if (!args.DataSources.Any(d => d.Name == dataSet.Attribute("Name")?.Value))
      {
        lines.Add("Error: Subreport could not be shown.");
        return;
      }
    }
    RenderReport(definition, args.DataSources, lines);
  }

  private static void RenderTablix(XElement tablix, XElement report, IList<ReportDataSource> dataSources, List<string> lines)
  {
    string dataSetName = Child(tablix, "DataSetName")?.Value;
    DataTable table = null;
    var fields = new Dictionary<string, string>();
    if (dataSetName != null)
    {
      table = dataSources.FirstOrDefault(d => d.Name == dataSetName)?.Value
        ?? throw new InvalidOperationException(string.Format("A data source instance has not been supplied for the data source '{0}'.", dataSetName));
      XElement dataSet = report.Descendants().First(e => e.Name.LocalName == "DataSet" && e.Attribute("Name")?.Value == dataSetName);
      foreach (XElement field in dataSet.Descendants().Where(e => e.Name.LocalName == "Field"))
      {
        fields[field.Attribute("Name").Value] = Child(field, "DataField")?.Value;
      }
    }

    foreach (XElement row in tablix.Descendants().Where(e => e.Name.LocalName == "TablixRow"))
    {
      List<XElement> cells = row.Descendants().Where(e => e.Name.LocalName == "Textbox").ToList();
      bool isDetail = cells.SelectMany(c => c.Descendants().Where(e => e.Name.LocalName == "Value")).Any(v => FieldValue.IsMatch(v.Value));
      if (isDetail && table != null)
      {
        foreach (DataRow dataRow in table.Rows)
        {
          lines.Add(string.Join(" | ", cells.Select(c => TextOf(c, fields, table, dataRow))));
        }
      }
      else if (!isDetail)
      {
        lines.Add(string.Join(" | ", cells.Select(c => TextOf(c, null, null, null))));
      }
    }
  }

  private static string TextOf(XElement textbox, Dictionary<string, string> fields, DataTable table, DataRow row)
  {
    var text = new List<string>();
    foreach (XElement value in textbox.Descendants().Where(e => e.Name.LocalName == "Value"))
    {
      Match match = FieldValue.Match(value.Value);
      if (!match.Success)
      {
        text.Add(value.Value);
        continue;
      }
      string column = null;
      if (fields != null && fields.TryGetValue(match.Groups[1].Value, out column) && row != null && table.Columns.Contains(column))
      {
        text.Add(Convert.ToString(row[column]));
      }
    }
    return string.Concat(text);
  }
}
