/*
 * Search filter categories: any, PDF, document, spreadsheet or presentation.
 */
namespace WelraVik.IPC
{
    internal enum SearchCategory
    {
        Any = 0,
        Pdf = 1,
        Document = 2,
        Spreadsheet = 3,
        Presentation = 4,
    }
}
