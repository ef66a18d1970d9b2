/*
 * Keys for the Dictionary<ConfigKey, object> Config maps exposed by IDesignerForm and
 * IMTXDesignerDoc. ServerUrls is 1 and each later member takes the next integer, so
 * default(ConfigKey), which is 0, matches no key.
 */
namespace IxriRia.ComLib
{
    /// <summary>
    /// Config Dictionary Key
    /// </summary>
    public enum ConfigKey
    {
        ServerUrls = 1,
        ServerUrl,
        SQLHistoryCount,
        SwiffChartUrl,
        DataRowCount,
        SheetFormat,
        VisibleFormula,
        VisibleExcelMenu,
        ExecuteOrder,
        FormState,
        FormWidth,
        FormHeight,
        FormSkinName,
        Language,
        QueryBuilderLanguage,
        QueryBuilderCommnetColumn,
        AddinXlaPath,
        AutoBackupFolder,
        BaseHrefURL,
        FileExtention
    }
}
