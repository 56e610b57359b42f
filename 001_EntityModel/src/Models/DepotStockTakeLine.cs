/*
 * One line of a stock take, linked through StockTakeId, that sets an expected quantity beside a
 * counted one for an article.
 */
using System;

namespace EntityModel.Models;

public partial class DepotStockTakeLine
{
    public int Id { get; set; }

    public int? StockTakeId { get; set; }

    public string? ArticleId { get; set; }

    public int? QuantityExpected { get; set; }

    public int? QuantityCounted { get; set; }

    public int? Type { get; set; }
}
