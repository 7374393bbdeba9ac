/*
 * Loads the interface texts from an XML language file into up to three groups of string fields,
 * replacing a field only where the file supplies a value for it. ReadFile opens the document and
 * finds the root Language element. For each group whose bit is set in the READ_LANGUAGE argument,
 * it creates the group object if it is absent and copies matching child elements into its fields
 * through ReadValue. Groups that are not requested stay as they were, so the briviro and briviro_as groups
 * remain null until a read asks for them. Elements missing from the file leave the value already
 * held, so a partial file keeps defaults or texts from an earlier read.
 */
using System;
using System.Xml;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// 読み込む言語データ (ビットフラグ)
    /// </summary>
    [Flags]
    public enum READ_LANGUAGE
    {
        /// <summary>全ての場所で使うもの</summary>
        all_place = 1,
        /// <summary>BriviRo のもの</summary>
        briviro = 2,
        /// <summary>ElviNo のもの</summary>
        briviro_as = 4,
        /// <summary>BriviRo が使うもの</summary>
        BRIVIRO = all_place | briviro,
        /// <summary>全て (ElviNo が使うもの)</summary>
        ALL = all_place | briviro | briviro_as,
    }

    /// <summary>
    /// 多言語データ
    /// </summary>
    public class LanguageData
    {
        /// <summary>
        /// BriviRo の言語データクラスへの参照。
        /// </summary>
        public LanguageData_BriviRo m_language_data_briviro;

        /// <summary>
        /// BriviRoAS の言語データクラスへの参照。
        /// </summary>
        public LanguageData_BriviRoAS m_language_data_briviro_as;

        /// <summary>
        /// 全ての場所で使う言語データクラスへの参照。
        /// </summary>
        public LanguageData_AllPlace m_language_data_all_place = new LanguageData_AllPlace();

        /// <summary>
        /// ここでメンバ変数を初期化します。
        /// </summary>
        public LanguageData()
        {
        }

        /// <summary>指定したファイルを読み込みメンバ変数に格納します。</summary>
        /// <param name="full_path">指定するファイルの絶対パス</param>
        /// <param name="read_language">その機能</param>
        public bool ReadFile(string full_path, READ_LANGUAGE read_language)
        {
            // Stays false unless the root element is found. Any exception during loading or
            // reading jumps to the empty catch and the method returns false, but fields assigned
            // before the failure keep their new values.
            bool result = false;
            try
            {
                // These three nodes are scratch variables passed by ref into every ReadValue call.
                // Each call overwrites them, so the values they hold between calls carry no
                // meaning for the next lookup.
                XmlNode target_xml_node = null;
                XmlNode language_xml_node = null;
                XmlNode value_xml_node = null;
                XmlDocument xmlDocument_language = new XmlDocument();
                // With a null resolver the document does not fetch external resources, such as a
                // DTD or entities, that the file may reference while it loads.
                xmlDocument_language.XmlResolver = null;
                // Throws if the file is missing, unreadable or not well-formed XML. The catch
                // below turns any of these into a false result and leaves every field unchanged.
                xmlDocument_language.Load(full_path);
                // Called on the document, this path matches only the document element, so the
                // file's root must be named exactly Language (case-sensitive). Otherwise no group
                // is read and false is returned.
                language_xml_node = xmlDocument_language.SelectSingleNode("Language");
                if (language_xml_node != null)
                {
                    // READ_LANGUAGE is treated as bit flags: both values are ANDed, and a group is
                    // read only when its bit is present in the request. For example, a request
                    // combining all_place and briviro_as runs this block and the briviro_as block
                    // and skips the briviro block.
                    if ((READ_LANGUAGE.all_place & read_language) != 0)
                    {
                        // Guards against a caller having set the field to null. The object is
                        // recreated from its class defaults before the file's values are applied.
                        if (m_language_data_all_place == null)
                            m_language_data_all_place = new LanguageData_AllPlace();
                        // Each key is looked up as a direct child of the root. For example,
                        // <Language><Cancel>text</Cancel></Language> replaces m_cancel with
                        // "text".
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Confirmation", ref m_language_data_all_place.m_confirmation);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Cancel", ref m_language_data_all_place.m_cancel);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "AnErrorOccurred", ref m_language_data_all_place.m_an_error_occurred);
                    }
                    // Same flag test for the largest group. Its texts are read only when the
                    // caller's request includes the briviro bit.
                    if ((READ_LANGUAGE.briviro & read_language) != 0)
                    {
                        // The briviro group stays null until a ReadFile call with this bit gets past
                        // the root check. Code that reads these fields before such a call would
                        // dereference null.
                        if (m_language_data_briviro == null)
                            m_language_data_briviro = new LanguageData_BriviRo();
                        // The element name in the file, not the field name, is the key for each
                        // text. If either side is renamed without the other, the element is simply
                        // not found and the field keeps its current text without any error.
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "InitializationFailed", ref m_language_data_briviro.m_initialization_failed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "DoAllUsersShareSettingInformation", ref m_language_data_briviro.m_do_all_users_share_setting_information);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Main", ref m_language_data_briviro.m_main);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Setting", ref m_language_data_briviro.m_setting);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Information", ref m_language_data_briviro.m_information);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "SoftwareName", ref m_language_data_briviro.m_software_name);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Version", ref m_language_data_briviro.m_version);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Instructions", ref m_language_data_briviro.m_instructions);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Website", ref m_language_data_briviro.m_website);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "EMail", ref m_language_data_briviro.m_e_mail);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "BulletinBoard", ref m_language_data_briviro.m_bulletin_board);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "UpdateConfirmation", ref m_language_data_briviro.m_update_confirmation);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ICouldNotOpenIt", ref m_language_data_briviro.m_i_could_not_open_it);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "UpdatingConfirmationFailed", ref m_language_data_briviro.m_updating_confirmation_failed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ItIsTheLatestVersion", ref m_language_data_briviro.m_it_is_the_latest_version);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "IHaveTheLatestVersionOpenAWebsite", ref m_language_data_briviro.m_i_have_the_latest_version_open_a_website);
                        // Here the key is a child element also named Language inside the root
                        // Language element. The lookup is relative to the root, so the root itself
                        // is not matched again.
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Language", ref m_language_data_briviro.m_language);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Translator", ref m_language_data_briviro.m_translator);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ConfirmUpdateWhenExecuted", ref m_language_data_briviro.m_confirm_update_when_executed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ExecuteWithAdministratorAuthority", ref m_language_data_briviro.m_execute_with_administrator_authority);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ShowProgress", ref m_language_data_briviro.m_show_progress);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "HowToWait", ref m_language_data_briviro.m_how_to_wait);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Time", ref m_language_data_briviro.m_time);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "CpuUsageIsLessThanOrEqualToValue", ref m_language_data_briviro.m_cpu_usage_is_less_than_or_equal_to_value);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "IfTheProcessExecutedEarlierIsIdle", ref m_language_data_briviro.m_if_the_process_executed_earlier_is_idle);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "CpuUtilization", ref m_language_data_briviro.m_cpu_utilization);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Application", ref m_language_data_briviro.m_application);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Addition", ref m_language_data_briviro.m_addition);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Correction", ref m_language_data_briviro.m_correction);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistrationPlace", ref m_language_data_briviro.m_registration_place);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "StartupFolderLoggedOnUser", ref m_language_data_briviro.m_startup_folder_logged_on_user);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "StartupFolderAllUsers", ref m_language_data_briviro.m_startup_folder_all_users);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistryLoggedOnUser", ref m_language_data_briviro.m_registry_logged_on_user);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistryNextTimeOnlyLoggedOnUser", ref m_language_data_briviro.m_registry_next_time_only_logged_on_user);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistryAllUsers", ref m_language_data_briviro.m_registry_all_users);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistryNextTimeOnlyAllUsers", ref m_language_data_briviro.m_registry_next_time_only_all_users);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistryAllUsers32Bit", ref m_language_data_briviro.m_registry_all_users_32_bit);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistryNextTimeOnlyAllUsers32Bit", ref m_language_data_briviro.m_registry_next_time_only_all_users_32_bit);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RunBySoftware", ref m_language_data_briviro.m_run_by_software);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "FileNameOrFolderName", ref m_language_data_briviro.m_file_name_or_folder_name);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "FileSelection", ref m_language_data_briviro.m_file_selection);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "SelectFolder", ref m_language_data_briviro.m_select_folder);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegisteredName", ref m_language_data_briviro.m_registered_name);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "WorkingDirectory", ref m_language_data_briviro.m_working_directory);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Parameters", ref m_language_data_briviro.m_parameters);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "SizeWhenExecuted", ref m_language_data_briviro.m_size_when_executed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "NormalWindow", ref m_language_data_briviro.m_normal_window);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Maximize", ref m_language_data_briviro.m_maximize);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Minimize", ref m_language_data_briviro.m_minimize);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Latency", ref m_language_data_briviro.m_latency);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Minute", ref m_language_data_briviro.m_minute);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Seconds", ref m_language_data_briviro.m_seconds);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ThereAreDuplicateItems", ref m_language_data_briviro.m_there_are_duplicate_items);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Added", ref m_language_data_briviro.m_added);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "AddFailed", ref m_language_data_briviro.m_add_failed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Fixed", ref m_language_data_briviro.m_fixed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "FixingFailed", ref m_language_data_briviro.m_fixing_failed);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "PleaseEnterTheRegisteredName", ref m_language_data_briviro.m_please_enter_the_registered_name);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Delete", ref m_language_data_briviro.m_delete);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "PropertyDisplay", ref m_language_data_briviro.m_property_display);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "FolderDisplay", ref m_language_data_briviro.m_folder_display);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "EnableSoftwareStartup", ref m_language_data_briviro.m_enable_software_startup);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "SoftwareStartupDisabled", ref m_language_data_briviro.m_software_startup_disabled);
                        // The key is spelled YouNeedToRunThisSoftwareAsOnAdministrator, so a
                        // language file must use exactly that element name for this text to be
                        // replaced.
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "YouNeedToRunThisSoftwareAsOnAdministrator", ref m_language_data_briviro.m_you_need_to_run_this_software_as_an_administrator);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "MoveUp", ref m_language_data_briviro.m_move_up);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "MoveDown", ref m_language_data_briviro.m_move_down);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Activation", ref m_language_data_briviro.m_activation);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Invalidation", ref m_language_data_briviro.m_invalidation);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "StartupItems", ref m_language_data_briviro.m_startup_items);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RegistrationStatus", ref m_language_data_briviro.m_registration_status);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Validity", ref m_language_data_briviro.m_validity);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "DisableWindowsStandard", ref m_language_data_briviro.m_disable_windows_standard);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "InvalidSoftware", ref m_language_data_briviro.m_invalid_software);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "DisableWindowsStandardYesNoCancel", ref m_language_data_briviro.m_disable_windows_standard_yes_no_cancel);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Yes", ref m_language_data_briviro.m_yes);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "No", ref m_language_data_briviro.m_no);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "CanIDeleteIt", ref m_language_data_briviro.m_can_i_delete_it);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "ItHasBeenDeleted", ref m_language_data_briviro.m_it_has_been_deleted);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "DeletionFailed", ref m_language_data_briviro.m_deletion_failed);
                    }
                    // The briviro_as group holds only two texts and is created and filled in the same
                    // way as the others.
                    if ((READ_LANGUAGE.briviro_as & read_language) != 0)
                    {
                        if (m_language_data_briviro_as == null)
                            m_language_data_briviro_as = new LanguageData_BriviRoAS();
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "Remaining", ref m_language_data_briviro_as.m_remaining);
                        ReadValue(ref target_xml_node, ref language_xml_node, ref value_xml_node, "RunNow", ref m_language_data_briviro_as.m_run_now);
                    }
                    // True only means the root was found and the requested groups were processed,
                    // not that any element matched. A file whose Language root is empty still
                    // returns true and changes nothing.
                    result = true;
                }
            }
            catch
            {
            }
            // A false result can also follow partial updates, because an exception raised after
            // some fields were read does not roll them back.
            return result;
        }

        /// <summary>設定値を読み込みます。</summary>
        /// <param name="xml_node_target">ここで例外がスローされたら下の式のここと_value_の例外。</param>
        /// <param name="xml_node">"setting"の部分</param>
        /// <param name="xml_node_value">ここで例外がスローされたら下の式のここと_target_の例外。</param>
        /// <param name="node_path">"ConnectionString"などのノードパス</param>
        /// <param name="value">読み込んだ値</param>
        private void ReadValue(ref XmlNode xml_node_target,
            ref XmlNode xml_node, ref XmlNode xml_node_value,
            string node_path, ref string value)
        {
            // Exceptions from a single lookup are swallowed here, so one failing key leaves its
            // field unchanged and does not stop the keys after it in ReadFile.
            try
            {
                // The path is evaluated as XPath relative to xml_node. A plain name selects the
                // first child element with that name, so if the file repeats an element, only the
                // first one counts.
                xml_node_target = xml_node.SelectSingleNode(node_path);
                if (xml_node_target != null)
                {
                    // The first child is taken as the text. For <Cancel>abc</Cancel> it is a text
                    // node whose Value is "abc". For an empty element such as <Cancel/> there is
                    // no child and the value is left unchanged. If the first child is itself an
                    // element, its Value is null, and that null is written into the field.
                    xml_node_value = xml_node_target.FirstChild;
                    if (xml_node_value != null)
                        value = xml_node_value.Value;
                }
            }
            catch
            {
            }
        }
    }
}
