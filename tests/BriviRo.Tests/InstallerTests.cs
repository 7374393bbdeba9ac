/*
 * Loads the built installer assembly from the bin folder. It checks that each embedded file
 * resource matches the built file byte for byte and that the readme resource matches the readme
 * text. It also checks that the compiled WPF resources contain the main window and one entry under
 * language/ for each language.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using BriviRo.SourceFile;
using Xunit;

namespace BriviRo.Tests
{
    /// <summary>
    /// ビルドしたインストーラー (bin\Install_BriviRo.exe) が、ビルドしたファイルをそのまま持っているか確かめる。
    /// </summary>
    public class InstallerTests
    {
        [Fact]
        public void InstallerCarriesTheBuiltFilesAndItsWindow()
        {
            // The bin folder is reached by going three folders up from the test runner's path.
            string bin = Path.GetFullPath(new ApplicationData().GetApplicationPath() + "/../../../bin");
            Assembly installer = Assembly.LoadFrom(bin + "/Install_BriviRo.exe");
            System.Type resources = installer.GetType("Install_BriviRo.Properties.Resources");
            string[] files = { "EvbeRixStartupControl.dll", "EvbeRixUpdateCheck.dll", "BriviRo.exe", "ElviNo.exe", "Uninstall_BriviRo.exe" };
            string[] languages = { "Deutsch", "English", "français", "italiano", "norsk", "日本語", "한국어" };

            foreach (string file in files.Concat(languages.Select(language => "Language/" + language + CommonData.m_language_file_extension)))
            {
                // Each resource property is named after the file without its extension, so
                // Language/English.lang is read from the property English. The properties are
                // internal and static, hence NonPublic and Static.
                object resource = resources.GetProperty(Path.GetFileNameWithoutExtension(file), BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Equal(File.ReadAllBytes(bin + "/" + file), (byte[])resource);
            }
            Assert.Equal(File.ReadAllText(bin + "/" + CommonData.m_readme_file_name), resources.GetProperty("Readme", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));

            using (ResourceReader reader = new ResourceReader(installer.GetManifestResourceStream("Install_BriviRo.g.resources")))
            {
                string[] baml = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();
                Assert.Contains("sourcefile/mainwindow.baml", baml);
                // There are seven languages, so seven BAML names must start with language/.
                Assert.Equal(languages.Length, baml.Count(name => name.StartsWith("language/")));
            }
        }
    }
}
