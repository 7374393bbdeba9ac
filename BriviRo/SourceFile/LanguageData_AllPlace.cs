/*
 * Default Japanese texts for the confirmation title, cancel and error messages, shared by all
 * screens.
 */
namespace BriviRo.SourceFile
{
    public class LanguageData_AllPlace
    {
        public string m_confirmation = "確認";
        public string m_cancel = "キャンセル";
        public string m_an_error_occurred = "エラーが発生しました。";
    }
}
