// A plain stand-in for the Microsoft.Reporting.NETCore report renderer, not the real one:
// the handler LocalReport calls once for each subreport it renders.
namespace Microsoft.Reporting.NETCore;

public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);
