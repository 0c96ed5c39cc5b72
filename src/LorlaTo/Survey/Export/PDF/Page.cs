/*
 * Page identifiers. AdvancedExportOptions is AdvancedExport plus one, which is 11.
 */
namespace LorlaTo.Survey.Export.PDF
{
    public enum Page
    {
        Main = 0,
        AdvancedExport = 10,
        AdvancedExportOptions = Page.AdvancedExport + 1,
        Progess = 100
    }
}
