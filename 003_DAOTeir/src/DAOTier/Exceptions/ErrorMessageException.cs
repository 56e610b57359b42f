namespace DAOTier.Exceptions
{
    /// <summary>
    /// Carries a readable message about a failed write; callers read only Message.
    /// </summary>
    public class ErrorMessageException : Exception
    {
        public ErrorMessageException(string message) : base(message)
        {
        }
    }
}
