namespace BriviRo.SourceFile
{
    /// <summary>
    /// 多言語データクラス
    /// </summary>
    public class LanguageData_BriviRoAS
    {
        /// <summary>残り</summary>
        public string m_remaining = "残り";
        /// <summary>今すぐ実行</summary>
        public string m_run_now = "今すぐ実行";
    }
}
