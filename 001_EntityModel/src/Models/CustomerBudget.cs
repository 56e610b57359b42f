/*
 * Holds one customer's budget for one year as twelve monthly text values, which TotalBudget sums
 * into a decimal total.
 */
using System;

namespace EntityModel.Models;

public class CustomerBudget
{
    public Guid Id { get; set; }

    public string CustCode { get; set; } = null!;

    public string Year { get; set; } = null!;

    public string? Jan { get; set; }

    public string? Feb { get; set; }

    public string? Mar { get; set; }

    public string? Apr { get; set; }

    public string? May { get; set; }

    public string? Jun { get; set; }

    public string? Jul { get; set; }

    public string? Aug { get; set; }

    public string? Sep { get; set; }

    public string? Oct { get; set; }

    public string? Nov { get; set; }

    public string? Dec { get; set; }

    /// <summary>
    /// Adds the twelve months as decimals. A null or empty month counts as 0, and any other month
    /// goes through Convert.ToDecimal, which parses the text with the current culture. For example,
    /// Jan "100" and Mar "50.5" with every other month empty gives 150.5. A month holding
    /// non-numeric text throws a FormatException instead of being skipped.
    /// </summary>
    public decimal TotalBudget()
    {
        return 0 +
           Convert.ToDecimal(string.IsNullOrEmpty(Jan) ? 0 : Jan) +
           Convert.ToDecimal(string.IsNullOrEmpty(Feb) ? 0 : Feb) +
           Convert.ToDecimal(string.IsNullOrEmpty(Mar) ? 0 : Mar) +
           Convert.ToDecimal(string.IsNullOrEmpty(Apr) ? 0 : Apr) +
           Convert.ToDecimal(string.IsNullOrEmpty(May) ? 0 : May) +
           Convert.ToDecimal(string.IsNullOrEmpty(Jun) ? 0 : Jun) +
           Convert.ToDecimal(string.IsNullOrEmpty(Jul) ? 0 : Jul) +
           Convert.ToDecimal(string.IsNullOrEmpty(Aug) ? 0 : Aug) +
           Convert.ToDecimal(string.IsNullOrEmpty(Sep) ? 0 : Sep) +
           Convert.ToDecimal(string.IsNullOrEmpty(Oct) ? 0 : Oct) +
           Convert.ToDecimal(string.IsNullOrEmpty(Nov) ? 0 : Nov) +
           Convert.ToDecimal(string.IsNullOrEmpty(Dec) ? 0 : Dec);
    }
}
