// A plain stand-in for the Microsoft.Reporting.NETCore report renderer, not the real one:
// what a SubreportProcessing handler receives; it adds the subreport's data sources to DataSources.
namespace Microsoft.Reporting.NETCore;

public class SubreportProcessingEventArgs : EventArgs
{
  internal SubreportProcessingEventArgs() { }

  public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();
}
