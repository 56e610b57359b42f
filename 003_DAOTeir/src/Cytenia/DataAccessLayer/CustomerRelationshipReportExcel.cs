/*
 * Builds a comma-separated customer report as bytes. Execute loads whole tables from the context
 * into memory, then filters them per customer. For each customer it adds one fixed-order row of
 * sales sums, budget figures and contact details, one row per entry in the customer table. The
 * budget helpers read month columns from budget rows, and GetMonthValue turns a two-digit month
 * into a name for header text. The header list and each row list are filled in the same order, so
 * a column added to one must be added to the other at the same position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using EntityModel.Models;

namespace Cytenia.DataAccessLayer
{
    /// <summary>
    /// Builds a comma-separated report with one header row and then one row per customer. Values
    /// are joined with commas, and a row value holding a comma, quote or line break is quoted, so
    /// every row must add exactly as many cells as the header for the columns to line up.
    /// </summary>
    public class CustomerRelationshipReportExcel
    {
        /// <summary>
        /// Context that Execute reads every table from; it is set once by the constructor.
        /// </summary>
        private localdbContext _ctx;

        public CustomerRelationshipReportExcel(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public byte[] Execute(int year, string month)
        {
            // Each table is read in full here, and all later lookups filter these in-memory lists
            // rather than querying per customer.
            List<Strcustr> customerList = _ctx.Strcustrs.ToList();
            List<MonthlySalesHistory> monthlySalesHistoryList = _ctx.MonthlySalesHistories.ToList();
            List<CustomerBudget> budgetList = _ctx.CustomerBudgets.ToList();
            List<Contact> contactList = _ctx.Contacts.ToList();
            List<Itgslspr> subRepList = _ctx.Itgslsprs.ToList();
            List<Itgbusinesstype> typeList = _ctx.Itgbusinesstypes.ToList();
            List<Itgcustcategory> categoryList = _ctx.Itgcustcategories.ToList();

            // Four consecutive years, oldest first; index 3 is always the requested year. For year
            // 2023 the list is 2020, 2021, 2022, 2023.
            List<int> yearList = new List<int>();
            yearList.Add(year - 3);
            yearList.Add(year - 2);
            yearList.Add(year - 1);
            yearList.Add(year);
            List<string> td = new List<string>();
            // Maps a start year, as text, to the twelve "yyyy-MM" periods of a July-to-June span.
            // For key "2023" the list runs "2023-07" to "2024-06".
            Dictionary<string, List<string>> financialYearDict = new Dictionary<string, List<string>>();
            List<string> isHeader = new List<string>();
            List<string> months = new List<string>();
            // Each pass makes a fresh month list, so the four dictionary entries do not share one
            // list.
            for (int i = 0; i < yearList.Count; i++)
            {
                months = new List<string>();
                months.Add(string.Format("{0}-{1}", yearList[i], "07"));
                months.Add(string.Format("{0}-{1}", yearList[i], "08"));
                months.Add(string.Format("{0}-{1}", yearList[i], "09"));
                months.Add(string.Format("{0}-{1}", yearList[i], "10"));
                months.Add(string.Format("{0}-{1}", yearList[i], "11"));
                months.Add(string.Format("{0}-{1}", yearList[i], "12"));
                months.Add(string.Format("{0}-{1}", (Convert.ToInt32(yearList[i]) + 1), "01"));
                months.Add(string.Format("{0}-{1}", (Convert.ToInt32(yearList[i]) + 1), "02"));
                months.Add(string.Format("{0}-{1}", (Convert.ToInt32(yearList[i]) + 1), "03"));
                months.Add(string.Format("{0}-{1}", (Convert.ToInt32(yearList[i]) + 1), "04"));
                months.Add(string.Format("{0}-{1}", (Convert.ToInt32(yearList[i]) + 1), "05"));
                months.Add(string.Format("{0}-{1}", (Convert.ToInt32(yearList[i]) + 1), "06"));
                financialYearDict.Add(yearList[i].ToString(), months);
            }
            StringBuilder stringBuilder = new StringBuilder();
            // Header cells are added in exactly the order the row cells are added below. There are
            // 41 columns in all: 7 monthly, 6 July-to-June, 5 account, 12 contact, 4 analysis, 4
            // meeting and 3 link columns.
            isHeader.Add("Account Name");
            isHeader.Add("Actual " + yearList[0]);
            isHeader.Add("Actual " + yearList[1]);
            isHeader.Add("Actual " + yearList[2]);
            isHeader.Add("Actual " + yearList[3]);
            isHeader.Add("Budget " + yearList[3]);

            isHeader.Add("Act v Bud ($)");
            // The suffix is the last two digits of the year plus one. For 2020, "20" becomes 21,
            // giving "Actual YTD f21".
            isHeader.Add("Actual YTD f" + ((Convert.ToInt32(yearList[0].ToString().Substring(2, 2)) + 1)));
            isHeader.Add("Actual YTD f" + ((Convert.ToInt32(yearList[1].ToString().Substring(2, 2)) + 1)));
            isHeader.Add("Actual YTD f" + ((Convert.ToInt32(yearList[2].ToString().Substring(2, 2)) + 1)));
            isHeader.Add("Actual YTD f" + ((Convert.ToInt32(yearList[3].ToString().Substring(2, 2)) + 1)));
            isHeader.Add("Budget YTD f" + ((Convert.ToInt32(yearList[3].ToString().Substring(2, 2)) + 1)));
            isHeader.Add("YTD Act v Bud ($)");

            isHeader.Add("Account Number/s");
            isHeader.Add("Account Manager");
            isHeader.Add("Customer Name");
            isHeader.Add("Vertical");
            isHeader.Add("Category");
            isHeader.Add("#1 Key Contact name");
            isHeader.Add("#1 Key Contact role");
            isHeader.Add("#1 Key Contact Phone");
            isHeader.Add("#1 Key Contact email");
            isHeader.Add("#2 Key Contact name");
            isHeader.Add("#2 Key Contact role");
            isHeader.Add("#2 Key Contact Phone");
            isHeader.Add("#2 Key Contact email");
            isHeader.Add("#3 Key Contact name");
            isHeader.Add("#3 Key Contact role");
            isHeader.Add("#3 Key Contact Phone");
            isHeader.Add("#3 Key Contact email");

            isHeader.Add("Market Analysis");
            isHeader.Add("Customer Analysis");
            isHeader.Add("Customer Engagement Requirement");
            isHeader.Add("Specific Reporting Requirement");
            // The header uses the month name from GetMonthValue. For month "03" and year 2023 it
            // reads "March 2023 Presentation in Sharepoint".
            isHeader.Add(string.Format("{1} {0} Presentation in Sharepoint", yearList[3], GetMonthValue(month)));
            isHeader.Add(string.Format("{1} {0} Minutes in Sharepoint", yearList[3], GetMonthValue(month)));
            // The next month is found by adding one and padding to two digits, so "03" becomes
            // "04", which is April. A non-numeric month makes Convert.ToInt32 throw.
            isHeader.Add(string.Format("{1} {0} Presentation in Sharepoint", yearList[3], GetMonthValue((Convert.ToInt32(month) + 1).ToString().PadLeft(2, '0'))));
            isHeader.Add(string.Format("{1} {0} Minutes in Sharepoint", yearList[3], GetMonthValue((Convert.ToInt32(month) + 1).ToString().PadLeft(2, '0'))));

            isHeader.Add("Presentation link");
            isHeader.Add("Minutes Sharepoint link");
            isHeader.Add("SOP");

            // Header cells are joined without EscapeCell, so each header text must stay free of
            // commas, quotes and line breaks.
            stringBuilder.AppendLine(string.Join(",", isHeader));
            foreach (Strcustr customer in customerList)
            {
                // Every contact with this customer's code, in the list's order. The first three
                // fill the contact columns.
                List<Contact> contacts = contactList.Where(x => x.CustCode == customer.CustCode).ToList();
                // Rep, business type and category each take the first match or null. A null
                // produces an empty cell below.
                Itgslspr isRep = subRepList.Where(x => x.SmanCode == customer.SlsPsnCode).FirstOrDefault();
                Itgbusinesstype typeDet = typeList.Where(x => x.BusTypeCode == customer.BusinessType).FirstOrDefault();
                Itgcustcategory catDet = categoryList.Where(x => x.CategoryCode == customer.CustCategory).FirstOrDefault();
                td = new List<string>();
                td.Add(customer.BusName);

                // The three earlier years each get the sum for the same month in that calendar
                // year. For 2023 and "08", these are the periods "2020-08", "2021-08" and
                // "2022-08". The month is inserted as given, so "8" would look for "2020-8".
                td.Add(monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && x.MonthlyPeriod == string.Format("{0}-{1}", yearList[0].ToString(), month)).Sum(x => x.GrossAmount).ToString());
                td.Add(monthlySalesHistoryList.Where(x =>x.CustCode == customer.CustCode && x.MonthlyPeriod == string.Format("{0}-{1}", yearList[1].ToString(), month)).Sum(x => x.GrossAmount).ToString());
                td.Add(monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && x.MonthlyPeriod == string.Format("{0}-{1}", yearList[2].ToString(), month)).Sum(x => x.GrossAmount).ToString());
                // The requested year's month actual and budget are kept as strings because both
                // are written as cells and also used in the difference.
                string monthValue = monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && x.MonthlyPeriod == string.Format("{0}-{1}", yearList[3].ToString(), month)).Sum(x => x.GrossAmount).ToString();
                string budgetValue = GetCustomerBudgetMonth(yearList[3], customer.CustCode, month, budgetList);
                td.Add(monthValue);
                td.Add(budgetValue);
                // Actual minus budget for the month. For example, 1500 actual and 1200 budget give
                // 300.
                td.Add((Convert.ToDecimal(string.IsNullOrEmpty(monthValue) ? 0 : monthValue) - Convert.ToDecimal(string.IsNullOrEmpty(budgetValue) ? 0 : budgetValue)).ToString());
                // Sums every period in the July-to-June span that starts in that year, not only
                // the months up to the requested month.
                td.Add(monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && financialYearDict[yearList[0].ToString()].Contains(x.MonthlyPeriod)).Sum(x => x.GrossAmount).ToString());
                td.Add(monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && financialYearDict[yearList[1].ToString()].Contains(x.MonthlyPeriod)).Sum(x => x.GrossAmount).ToString());
                td.Add(monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && financialYearDict[yearList[2].ToString()].Contains(x.MonthlyPeriod)).Sum(x => x.GrossAmount).ToString());
                string ytdAmountValue = monthlySalesHistoryList.Where(x => x.CustCode == customer.CustCode && financialYearDict[yearList[3].ToString()].Contains(x.MonthlyPeriod)).Sum(x => x.GrossAmount).ToString();
                // The budget for the same July-to-June span comes from two budget rows; see
                // GetCustomerBudget.
                string ytdBudgetValue = GetCustomerBudget(yearList[3], customer.CustCode, budgetList);
                td.Add(ytdAmountValue);
                td.Add(ytdBudgetValue);
                td.Add((Convert.ToDecimal(string.IsNullOrEmpty(ytdAmountValue) ? 0 : ytdAmountValue) - Convert.ToDecimal(string.IsNullOrEmpty(ytdBudgetValue) ? 0 : ytdBudgetValue)).ToString());
                td.Add(customer.CustCode);
                td.Add(isRep == null ? "" : isRep.SmanName);
                td.Add(customer.BusName);
                td.Add(typeDet == null ? "" : typeDet.Description);
                td.Add(catDet == null ? "" : catDet.Description);
                // i counts every contact, including those past the third, and only the first three
                // write cells.
                int i = 0;
                if (contacts != null && contacts.Count > 0)
                {
                    foreach (Contact contact in contacts)
                    {
                        if (i < 3)
                        {
                            td.Add(contact.name);
                            td.Add(contact.Role);
                            td.Add(contact.Phone);
                            td.Add(contact.Email);
                        }
                        i++;
                    }
                }
                // Pads missing contacts with four empty cells each, so the row keeps 12 contact
                // cells. With one contact, j runs 1 and 2 and adds 8 blanks. With four or more,
                // the loop does not run.
                for (int j = i; j < 3; j++)
                {
                    td.Add("");
                    td.Add("");
                    td.Add("");
                    td.Add("");
                }
                td.Add(customer.MarketAnalysis);
                td.Add(customer.CustomerAnalysis);
                td.Add(customer.EngagementCycle);
                td.Add(customer.SpecificReportingRequirement);
                // Four empty cells line up with the four presentation and minutes headers.
                td.Add("");
                td.Add("");
                td.Add("");
                td.Add("");
                // The link fills "Presentation link", and the two blanks fill "Minutes Sharepoint
                // link" and "SOP".
                td.Add(customer.PresentationLink);
                td.Add("");
                td.Add("");
                // Row cells pass through EscapeCell, so free-text fields holding commas or line
                // breaks stay in one column.
                stringBuilder.AppendLine(string.Join(",", td.Select(EscapeCell)));
            }
            
            // ASCII encoding writes any non-ASCII character, such as an accented name, as "?".
            return Encoding.ASCII.GetBytes(stringBuilder.ToString());
        }

        /// <summary>
        /// Null becomes an empty cell, and a value without a comma, quote or line break is returned
        /// unchanged. Otherwise the value is wrapped in quotes with inner quotes doubled. For
        /// example, a, "b" becomes "a, ""b""".
        /// </summary>
        private static string EscapeCell(string value)
        {
            if (value == null) return "";
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
        /// <summary>
        /// Totals a July-to-June budget. July to December come from the row for year, and January
        /// to June come from the row for year + 1. For 2023 this combines the "2023" row's second
        /// half with the "2024" row's first half.
        /// </summary>
        public string GetCustomerBudget(int year, string customerID, List<CustomerBudget> customerBudgetList)
        {
            decimal resultValue = 0;
            // Only the first row matching year and customer is used; any duplicates are ignored.
            CustomerBudget result1 = customerBudgetList.Where(x => x.Year == year.ToString() && x.CustCode == customerID).FirstOrDefault();
            CustomerBudget result2 = customerBudgetList.Where(x => x.Year == (year + 1).ToString() && x.CustCode == customerID).FirstOrDefault();
            
            // A missing row adds nothing, and an empty month string counts as 0. A non-numeric
            // month value makes Convert.ToDecimal throw.
            if (result1 != null)
            {
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result1.Jul) ? 0 : result1.Jul);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result1.Aug) ? 0 : result1.Aug);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result1.Sep) ? 0 : result1.Sep);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result1.Oct) ? 0 : result1.Oct);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result1.Nov) ? 0 : result1.Nov);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result1.Dec) ? 0 : result1.Dec);

            }
            // With neither row present, the result is "0".
            if (result2 != null)
            {
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result2.Jan) ? 0 : result2.Jan);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result2.Feb) ? 0 : result2.Feb);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result2.Mar) ? 0 : result2.Mar);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result2.Apr) ? 0 : result2.Apr);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result2.May) ? 0 : result2.May);
                resultValue = resultValue + Convert.ToDecimal(string.IsNullOrEmpty(result2.Jun) ? 0 : result2.Jun);

            }
            return resultValue.ToString();
        }
        /// <summary>
        /// Returns one month's budget from the row whose Year matches the calendar year. A missing
        /// row, or a month outside "01" to "12", gives "0".
        /// </summary>
        public string GetCustomerBudgetMonth(int year, string customerID, string Month, List<CustomerBudget> customerBudgetList)
        {
            // Takes the first matching row, the same way GetCustomerBudget does.
            CustomerBudget result = customerBudgetList.Where(x => x.Year == year.ToString() && x.CustCode == customerID).FirstOrDefault();            
            if (result != null)
            {
                // Only exact two-digit strings match, so "7" falls to the default and returns "0".
                switch (Month)
                {
                    case "01":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Jan) ? 0 : result.Jan).ToString();
                    case "02":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Feb) ? 0 : result.Feb).ToString();
                    case "03":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Mar) ? 0 : result.Mar).ToString();
                    case "04":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Apr) ? 0 : result.Apr).ToString();
                    case "05":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.May) ? 0 : result.May).ToString();
                    case "06":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Jun) ? 0 : result.Jun).ToString();
                    case "07":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Jul) ? 0 : result.Jul).ToString();
                    case "08":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Aug) ? 0 : result.Aug).ToString();
                    case "09":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Sep) ? 0 : result.Sep).ToString();
                    case "10":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Oct) ? 0 : result.Oct).ToString();
                    case "11":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Nov) ? 0 : result.Nov).ToString();
                    case "12":
                        return Convert.ToDecimal(string.IsNullOrEmpty(result.Dec) ? 0 : result.Dec).ToString();
                    default:
                        return "0";
                }
            }
            return "0";
        }

        /// <summary>
        /// Maps "01" to "12" onto English month names. Any other input, including "13", returns
        /// "0".
        /// </summary>
        public string GetMonthValue(string month)
        {
            switch (month)
            {                    
                case "01": return "January";
                case "02": return "February";
                case "03": return "March";
                case "04": return "April";
                case "05": return "May";
                case "06": return "June";
                case "07": return "July";
                case "08": return "August";
                case "09": return "September";
                case "10": return "October";
                case "11": return "November";
                case "12": return "December";
                default: return "0";
            }
        }
    }
}
