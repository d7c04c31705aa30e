namespace MIVEFEN.GoogleDriveAccess
{
    /// <summary>
    /// Download state of a TSVFile: Working while its request runs, then Ready or Error.
    /// </summary>
    public enum FileUpdateStatus
    {
        Ready,
        Working,
        Error
    }
}

// The TSV tool's files import this namespace; it holds no types.
namespace MIVEFEN.Sheets
{
}
