namespace DAOTeir.Framework.Utils;
/// <summary>
/// Marks a paged list; PageList&lt;T&gt; implements it.
/// </summary>
public interface IPageList
{
}
