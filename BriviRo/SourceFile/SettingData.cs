/*
 * 設定データ。ReadFile と WriteFile で XML の設定ファイルを読み書きする。スタートアップ項目は、
 * システムから読み直せないもの (ソフトウェアで実行する項目と、ソフトウェアで無効にした項目) だけを
 * 全ての値と共に書き込む。その順番は ElviNo の起動順なので、リストの順番のまま書き込み、読み込む。
 * 残りの項目は ApplicationStartupControl.RenewalStartup がシステムから読み直す。
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FreeEcho.StartupControl;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// 待つ方法
    /// </summary>
    public enum WAIT_METHOD
    {
        /// <summary>時間</summary>
        TIME,
        /// <summary>CPU使用率が値以下</summary>
        CPU_USE_RATE,
        /// <summary>先に実行したプロセスがアイドル状態</summary>
        AGO_PROCESS_IDLE,
    }

    /// <summary>
    /// 設定データ
    /// </summary>
    public class SettingData
    {
        /// <summary>言語 (Language フォルダの言語ファイル名)</summary>
        public string m_language = "日本語";
        /// <summary>実行した時に更新確認</summary>
        public bool m_auto_update_check = false;
        /// <summary>管理者権限で実行</summary>
        public bool m_uac_execution = false;
        /// <summary>進行状況を表示</summary>
        public bool m_show_progress_state = true;
        /// <summary>待つ方法</summary>
        public WAIT_METHOD m_wait_method = WAIT_METHOD.TIME;
        /// <summary>CPU使用率 (1 から 100)</summary>
        public int m_cpu_use_rate = 50;
        /// <summary>追加修正ウィンドウの高さ</summary>
        public int m_startup_addition_modify_window_size_height = 450;
        /// <summary>スタートアップ項目</summary>
        public List<ApplicationStartupInformation> m_application_startup_information = new List<ApplicationStartupInformation>();

        /// <summary>
        /// 設定ファイルを読み込む (ファイルにない値は今の値のまま)
        /// </summary>
        /// <param name="full_path">設定ファイルの絶対パス</param>
        public bool ReadFile(string full_path)
        {
            // Returns true only when the file loads and has a Setting root element. A missing
            // file, malformed XML or a value that fails to parse all return false.
            bool result = false;
            try
            {
                XmlDocument xml_document = new XmlDocument();
                // A null XmlResolver stops Load from fetching external resources, such as a DTD
                // named in the file.
                xml_document.XmlResolver = null;
                xml_document.Load(full_path);
                // From the document node, "Setting" matches only a root element with that name.
                // Any other root gives false with nothing changed.
                XmlNode setting_xml_node = xml_document.SelectSingleNode("Setting");
                if (null != setting_xml_node)
                {
                    // Startup items are collected in a separate list and swapped in at the end,
                    // but scalar fields are assigned as they are read. If CpuUseRate is "abc", the
                    // language, the three flags and the wait method have already been replaced,
                    // while the height and the startup list keep their old values.
                    List<ApplicationStartupInformation> application_startup_information = new List<ApplicationStartupInformation>();
                    m_language = ReadValue(setting_xml_node, "Language", m_language);
                    // A missing element falls back to the current value's text, so it parses back
                    // unchanged. bool.Parse accepts the "True" and "False" that ToString writes,
                    // in any letter case.
                    m_auto_update_check = bool.Parse(ReadValue(setting_xml_node, "AutoUpdateCheck", m_auto_update_check.ToString()));
                    m_uac_execution = bool.Parse(ReadValue(setting_xml_node, "UacExecution", m_uac_execution.ToString()));
                    m_show_progress_state = bool.Parse(ReadValue(setting_xml_node, "ShowProgressState", m_show_progress_state.ToString()));
                    // Enum.Parse takes the member name that WriteFile writes, such as
                    // "CPU_USE_RATE".
                    m_wait_method = (WAIT_METHOD)Enum.Parse(typeof(WAIT_METHOD), ReadValue(setting_xml_node, "WaitMethod", m_wait_method.ToString()));
                    m_cpu_use_rate = int.Parse(ReadValue(setting_xml_node, "CpuUseRate", m_cpu_use_rate.ToString()));
                    m_startup_addition_modify_window_size_height = int.Parse(ReadValue(setting_xml_node, "StartupAdditionModifyWindowSizeHeight", m_startup_addition_modify_window_size_height.ToString()));
                    // Only direct children of Setting with this name are read, in document order.
                    // That order is the list order that WriteFile wrote.
                    foreach (XmlElement item in setting_xml_node.SelectNodes("ApplicationStartupInformation"))
                    {
                        ApplicationStartupInformation asi = new ApplicationStartupInformation();
                        // GetAttribute returns an empty string for a missing attribute. Text
                        // fields therefore become "" rather than null, while a missing numeric,
                        // enum or bool attribute fails to parse and ends the whole read with
                        // false.
                        asi.FullPath = item.GetAttribute("FullPath");
                        asi.LinkFileFullPath = item.GetAttribute("LinkFileFullPath");
                        asi.Parameter = item.GetAttribute("Parameter");
                        asi.RawRegisterValue = item.GetAttribute("RawRegisterValue");
                        asi.RegisterName = item.GetAttribute("RegisterName");
                        asi.RegisterPlace = int.Parse(item.GetAttribute("RegisterPlace"));
                        asi.RegisterState = (STARTUP_STATE)Enum.Parse(typeof(STARTUP_STATE), item.GetAttribute("RegisterState"));
                        asi.WindowState = (WINDOW_STATE)Enum.Parse(typeof(WINDOW_STATE), item.GetAttribute("WindowState"));
                        asi.WorkingDirectory = item.GetAttribute("WorkingDirectory");
                        asi.m_run_administrator = bool.Parse(item.GetAttribute("RunAdministrator"));
                        asi.m_wait_minute = int.Parse(item.GetAttribute("WaitMinute"));
                        asi.m_wait_second = int.Parse(item.GetAttribute("WaitSecond"));
                        application_startup_information.Add(asi);
                    }
                    // Reached only after every item has parsed, so the list is replaced whole or
                    // not at all.
                    m_application_startup_information = application_startup_information;
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 設定ファイルに書き込む
        /// </summary>
        /// <param name="full_path">設定ファイルの絶対パス</param>
        public bool WriteFile(string full_path)
        {
            bool result = false;
            try
            {
                XmlDocument xml_document = new XmlDocument();
                // The root is created first but appended after the declaration, so the declaration
                // is the first node in the document.
                XmlElement setting_xml_element = xml_document.CreateElement("Setting");
                // When saving to a path, XmlDocument.Save uses the encoding named in this
                // declaration.
                xml_document.AppendChild(xml_document.CreateXmlDeclaration("1.0", "utf-8", null));
                xml_document.AppendChild(setting_xml_element);
                // Element order does not matter to ReadFile, which looks each value up by name.
                WriteValue(setting_xml_element, "Language", m_language);
                WriteValue(setting_xml_element, "AutoUpdateCheck", m_auto_update_check.ToString());
                WriteValue(setting_xml_element, "UacExecution", m_uac_execution.ToString());
                WriteValue(setting_xml_element, "ShowProgressState", m_show_progress_state.ToString());
                WriteValue(setting_xml_element, "WaitMethod", m_wait_method.ToString());
                WriteValue(setting_xml_element, "CpuUseRate", m_cpu_use_rate.ToString());
                WriteValue(setting_xml_element, "StartupAdditionModifyWindowSizeHeight", m_startup_addition_modify_window_size_height.ToString());
                // Items are written in list order, which ReadFile keeps when it reads them back.
                foreach (ApplicationStartupInformation asi in m_application_startup_information)
                {
                    // システムから読み直せる項目は書き込まない
                    if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == asi.RegisterPlace || STARTUP_STATE.APPLICATION_CANCEL == asi.RegisterState)
                    {
                        // Only items the application registers itself (APPLICATION_STARTUP) or has
                        // disabled (APPLICATION_CANCEL) are written. An item that is registered
                        // elsewhere and not disabled, for example, is left out of the file.
                        XmlElement item = xml_document.CreateElement("ApplicationStartupInformation");
                        // A null string is written as an empty attribute, so it reads back as ""
                        // rather than null.
                        item.SetAttribute("FullPath", asi.FullPath ?? "");
                        item.SetAttribute("LinkFileFullPath", asi.LinkFileFullPath ?? "");
                        item.SetAttribute("Parameter", asi.Parameter ?? "");
                        item.SetAttribute("RawRegisterValue", asi.RawRegisterValue ?? "");
                        item.SetAttribute("RegisterName", asi.RegisterName ?? "");
                        // RegisterPlace is written as its number, which is the form int.Parse in
                        // ReadFile expects.
                        item.SetAttribute("RegisterPlace", asi.RegisterPlace.ToString());
                        // Enum values are written as member names, which Enum.Parse in ReadFile
                        // turns back into values.
                        item.SetAttribute("RegisterState", asi.RegisterState.ToString());
                        item.SetAttribute("WindowState", asi.WindowState.ToString());
                        item.SetAttribute("WorkingDirectory", asi.WorkingDirectory ?? "");
                        item.SetAttribute("RunAdministrator", asi.m_run_administrator.ToString());
                        item.SetAttribute("WaitMinute", asi.m_wait_minute.ToString());
                        item.SetAttribute("WaitSecond", asi.m_wait_second.ToString());
                        setting_xml_element.AppendChild(item);
                    }
                }
                // Save replaces any existing file at full_path.
                xml_document.Save(full_path);
                result = true;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 値を読み込む
        /// </summary>
        /// <param name="xml_node">"Setting"の部分</param>
        /// <param name="node_path">"Language"などのノードパス</param>
        /// <param name="value">ノードがない時の値</param>
        private string ReadValue(XmlNode xml_node, string node_path, string value)
        {
            try
            {
                // node_path is an XPath expression relative to the Setting node. A plain name such
                // as "Language" selects the first child with that name.
                XmlNode value_xml_node = xml_node.SelectSingleNode(node_path);
                if (null != value_xml_node)
                {
                    // An empty element yields "", which replaces the default. For bool and int
                    // settings that then makes the Parse in ReadFile throw.
                    value = value_xml_node.InnerText;
                }
            }
            catch
            {
            }
            // If the lookup throws, the caller's fallback value comes back unchanged.
            return value;
        }

        /// <summary>
        /// 値を書き込む
        /// </summary>
        /// <param name="xml_element">"Setting"の部分</param>
        /// <param name="node_path">"Language"などのノード名</param>
        /// <param name="value">値</param>
        private void WriteValue(XmlElement xml_element, string node_path, string value)
        {
            try
            {
                // AppendChild returns the new element, so InnerText sets that element's text.
                // Characters such as "<" are escaped when the document is saved.
                xml_element.AppendChild(xml_element.OwnerDocument.CreateElement(node_path)).InnerText = value;
            }
            catch
            {
            }
        }
    }
}
