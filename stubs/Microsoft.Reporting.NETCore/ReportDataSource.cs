// A plain stand-in for the Microsoft.Reporting.NETCore report renderer, not the real one:
// a named table of rows handed to a report data set of the same name.
using System.Data;

namespace Microsoft.Reporting.NETCore;

public class ReportDataSource
{
  public ReportDataSource(string name, DataTable dataSourceValue)
  {
    Name = name;
    Value = dataSourceValue;
  }

  public string Name { get; }
  public DataTable Value { get; }
}
