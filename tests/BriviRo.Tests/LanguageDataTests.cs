/*
 * Loads the shipped language files through ReadLanguageData and checks which text groups get
 * filled. The main test seeds every string field with a marker, reads a language, then requires
 * each field to hold a value found in that file. This shows every field was overwritten. The other
 * tests check that reading only the BriviRo groups leaves the BriviRo AS group null, and that a
 * missing file or a wrong root element returns false and leaves the defaults as they were.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BriviRo.SourceFile;
using Xunit;

namespace BriviRo.Tests
{
    /// <summary>
    /// 言語ファイル (Language\*.lang) を ApplicationData.ReadLanguageData で読み込んで確かめる。
    /// </summary>
    public class LanguageDataTests
    {
        /// <summary>
        /// This marker is placed in every field before reading, so a field the read did not set
        /// still holds it afterwards.
        /// </summary>
        private const string m_unread = "\u0001";
        private readonly string m_language_folder = new ApplicationData().GetApplicationPath() + "\\" + CommonData.m_language_folder_name;

        /// <summary>ReadFile が読む全ての文字列 (m_ok だけは読まない)</summary>
        private static FieldInfo[] Texts(object group)
        {
            return group.GetType().GetFields().Where(field => field.FieldType == typeof(string) && field.Name != "m_ok").ToArray();
        }

        private static object[] Groups(LanguageData language_data)
        {
            // The three groups the tests walk. The second and third can be null on a fresh
            // ApplicationData.
            return new object[] { language_data.m_language_data_all_place, language_data.m_language_data_briviro, language_data.m_language_data_briviro_as };
        }

        [Fact]
        public void EveryShippedLanguageFillsEveryText()
        {
            // The folder must hold exactly the seven shipped languages, compared after sorting by
            // name.
            string[] languages = Directory.GetFiles(m_language_folder, "*" + CommonData.m_language_file_extension).Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToArray();
            Assert.Equal(new[] { "Deutsch", "English", "français", "italiano", "norsk", "日本語", "한국어" }.OrderBy(name => name), languages);

            foreach (string language in languages)
            {
                // The values of every element under the root form the set that each read text must
                // come from.
                string[] file_texts = XDocument.Load(m_language_folder + "\\" + language + CommonData.m_language_file_extension).Root.Elements().Select(element => element.Value).ToArray();
                ApplicationData application_data = new ApplicationData();
                application_data.m_setting_data.m_language = language;
                // The BriviRo group is null on a fresh ApplicationData, as the missing-file test
                // shows. Both groups are created here so every field can be seeded with the
                // marker.
                application_data.m_language_data.m_language_data_briviro = new LanguageData_BriviRo();
                application_data.m_language_data.m_language_data_briviro_as = new LanguageData_BriviRoAS();
                foreach (object group in Groups(application_data.m_language_data))
                {
                    foreach (FieldInfo text in Texts(group))
                    {
                        text.SetValue(group, m_unread);
                    }
                }

                // The language name is the assertion message, so a failure names the file.
                Assert.True(application_data.ReadLanguageData(READ_LANGUAGE.ALL), language);

                foreach (object group in Groups(application_data.m_language_data))
                {
                    foreach (FieldInfo text in Texts(group))
                    {
                        // Only membership is checked. A text matched to the wrong element still
                        // passes, but one left at the marker fails.
                        Assert.Contains((string)text.GetValue(group), file_texts);
                    }
                }
            }
            // 日本語.lang は既定の日本語のまま
            ApplicationData japanese = new ApplicationData();
            Assert.True(japanese.ReadLanguageData(READ_LANGUAGE.ALL));
            // With no language set, every BriviRo text after reading must equal the default in a
            // fresh LanguageData_BriviRo.
            Assert.All(Texts(japanese.m_language_data.m_language_data_briviro), text => Assert.Equal(text.GetValue(new LanguageData_BriviRo()), text.GetValue(japanese.m_language_data.m_language_data_briviro)));
        }

        [Fact]
        public void BriviRoReadsOnlyItsOwnGroups()
        {
            ApplicationData application_data = new ApplicationData();
            application_data.m_setting_data.m_language = "English";

            Assert.True(application_data.ReadLanguageData(READ_LANGUAGE.BRIVIRO));

            // BRIVIRO fills both the shared group and the BriviRo group from English.lang, as
            // these two English texts show.
            Assert.Equal("Cancel", application_data.m_language_data.m_language_data_all_place.m_cancel);
            Assert.Equal("Startup folder (all users)", application_data.m_language_data.m_language_data_briviro.m_startup_folder_all_users);
            // The BriviRo AS group is not read and stays null.
            Assert.Null(application_data.m_language_data.m_language_data_briviro_as);
        }

        [Fact]
        public void MissingFileOrWrongRootLeavesTheTextsUnchanged()
        {
            string wrong_root = m_language_folder + "\\wrong root" + CommonData.m_language_file_extension;
            // The root element here is not the one the reader expects.
            File.WriteAllText(wrong_root, "<Sprache><Cancel>Abbrechen</Cancel></Sprache>");
            try
            {
                foreach (string language in new[] { "missing", "wrong root" })
                {
                    ApplicationData application_data = new ApplicationData();
                    application_data.m_setting_data.m_language = language;

                    Assert.False(application_data.ReadLanguageData(READ_LANGUAGE.ALL));

                    // On failure the shared group keeps its default and the BriviRo group is never
                    // created.
                    Assert.Equal(new LanguageData_AllPlace().m_cancel, application_data.m_language_data.m_language_data_all_place.m_cancel);
                    Assert.Null(application_data.m_language_data.m_language_data_briviro);
                }
            }
            finally
            {
                // Removed in finally so the folder again holds only the shipped languages, which
                // the first test counts.
                File.Delete(wrong_root);
            }
        }
    }
}
