/*
 * Keeps the program's in-memory list of startup entries in step with the startup control library.
 * Entries whose place is 0 to 7 are cast to STARTUP_REGISTER_PLACE and changed through the
 * library. Entries at the APPLICATION_STARTUP place live only in the list and never touch the
 * library. RenewalStartup rebuilds the list from what the library reports, keeps the entries it
 * cannot report, and sorts by place and then by name. RegisterStartup relies on that order when it
 * picks an insert position, so any change to the list should keep it sorted.
 */
using System;
using System.Collections.Generic;
using FreeEcho.StartupControl;

namespace BriviRo.SourceFile
{
    /// <summary>
    /// 登録状態
    /// </summary>
    public enum STARTUP_STATE
    {
        /// <summary>有効</summary>
        VALIDITY,
        /// <summary>Windows標準の無効</summary>
        CANCEL,
        /// <summary>ソフトウェアの無効 (システムから削除し、リストには残す)</summary>
        APPLICATION_CANCEL,
        /// <summary>存在しない</summary>
        NOT_PRESENT,
    }

    /// <summary>
    /// ライブラリの登録場所 (0 から 7) 以外の登録場所
    /// </summary>
    public enum APPLICATION_REGISTER_PLACE
    {
        /// <summary>ソフトウェアで実行</summary>
        APPLICATION_STARTUP = 100,
    }

    /// <summary>
    /// Library entry extended with per-program fields. RegisterState becomes a three-way
    /// STARTUP_STATE instead of the library's bool.
    /// </summary>
    public class ApplicationStartupInformation : StartupInformation
    {
        public bool m_run_administrator;
        public int m_wait_minute;
        public int m_wait_second;
        public STARTUP_STATE RegisterState;
        public bool m_execution_completion;
        /// <summary>
        /// Starts at 100 until Copy overwrites it.
        /// </summary>
        public int RegisterPlace = (int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP;
        /// <summary>
        /// Converts a library entry. The bool state maps true to VALIDITY and false to CANCEL, and
        /// the extra fields keep their defaults because the library type has no such data.
        /// </summary>
        public void Copy(StartupInformation si)
        {
            try
            {
                FullPath = si.FullPath;
                LinkFileFullPath = si.LinkFileFullPath;
                Parameter = si.Parameter;
                RawRegisterValue = si.RawRegisterValue;
                RegisterName = si.RegisterName;
                RegisterPlace = (int)si.RegisterPlace;
                if (true == si.RegisterState)
                {
                    RegisterState = STARTUP_STATE.VALIDITY;
                }
                else
                {
                    RegisterState = STARTUP_STATE.CANCEL;
                }
                WindowState = si.WindowState;
                WorkingDirectory = si.WorkingDirectory;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Full copy between program entries. The administrator flag and the wait times are
        /// included, but m_execution_completion is not.
        /// </summary>
        public void Copy(ApplicationStartupInformation asi)
        {
            try
            {
                FullPath = asi.FullPath;
                LinkFileFullPath = asi.LinkFileFullPath;
                RegisterState = asi.RegisterState;
                m_run_administrator = asi.m_run_administrator;
                m_wait_minute = asi.m_wait_minute;
                m_wait_second = asi.m_wait_second;
                Parameter = asi.Parameter;
                RawRegisterValue = asi.RawRegisterValue;
                RegisterName = asi.RegisterName;
                RegisterPlace = asi.RegisterPlace;
                WindowState = asi.WindowState;
                WorkingDirectory = asi.WorkingDirectory;
            }
            catch
            {
            }
        }
    }

    public class ApplicationStartupControl
    {
        /// <summary>
        /// Registers first and inserts only on success, so a failed library call leaves the list
        /// untouched and returns false. APPLICATION_STARTUP entries skip the library, and places
        /// outside 0 to 7 (other than that one) are never inserted.
        /// </summary>
        public static bool RegisterStartup(ref List<ApplicationStartupInformation> application_startup_information, ApplicationStartupInformation register_asi)
        {
            bool result = false;
            try
            {
                // Counts the entries passed, up to the first entry with a greater place, or with
                // the same place and a case-insensitively equal name, and inserts in front of it.
                int insert_pos = 0;
                bool is_register = false;
                if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == register_asi.RegisterPlace)
                {
                    is_register = true;
                }
                else if (0 <= register_asi.RegisterPlace && register_asi.RegisterPlace <= 7)
                {
                    is_register = StartupControl.RegisterStartup((STARTUP_REGISTER_PLACE)register_asi.RegisterPlace, register_asi.RegisterName, register_asi.FullPath, register_asi.Parameter, register_asi.WindowState, register_asi.WorkingDirectory);
                }
                if (true == is_register)
                {
                    foreach (ApplicationStartupInformation asi in application_startup_information)
                    {
                        if (register_asi.RegisterPlace == asi.RegisterPlace)
                        {
                            if (string.Equals(asi.RegisterName, register_asi.RegisterName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                break;
                            }
                        }
                        // Example: places [0, 2] with a new place-1 entry count 1 for place 0,
                        // then place 2 is greater, so the entry is inserted at index 1.
                        if (register_asi.RegisterPlace < asi.RegisterPlace)
                        {
                            break;
                        }
                        ++insert_pos;
                    }
                    // An empty list never enters the loop and inserts at 0.
                    if (insert_pos < 0)
                    {
                        insert_pos = 0;
                    }
                    application_startup_information.Insert(insert_pos, register_asi);
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Finds the first entry whose place matches and whose name matches exactly, with case
        /// counting. The result of the library delete is not checked, so the list entry is removed
        /// either way.
        /// </summary>
        public static bool DeleteStartup(ref List<ApplicationStartupInformation> application_startup_information, int register_place, string register_name)
        {
            bool result = false;
            try
            {
                int delete_pos = 0;
                foreach (ApplicationStartupInformation asi in application_startup_information)
                {
                    if (register_place == asi.RegisterPlace && register_name == asi.RegisterName)
                    {
                        if (0 <= register_place && register_place <= 7)
                        {
                            StartupControl.DeleteStartup((STARTUP_REGISTER_PLACE)register_place, register_name);
                        }
                        application_startup_information.RemoveAt(delete_pos);
                        result = true;
                        // Break straight after RemoveAt, so the foreach never advances over the
                        // changed list.
                        break;
                    }
                    ++delete_pos;
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// An old entry at a library place is deleted and nulled first. If both the old and the new
        /// entries are APPLICATION_STARTUP, the new object replaces the old one at its index,
        /// matched by reference. Every other case deletes whatever remains and re-registers the new
        /// entry, which also places it in sorted order. The result is that of the replacement or of
        /// the re-registration, so a failed registration (the old entry already gone) returns false.
        /// </summary>
        public static bool ModifyStartup(ref List<ApplicationStartupInformation> application_startup_information, ApplicationStartupInformation before_asi, ApplicationStartupInformation after_asi)
        {
            bool result = false;
            try
            {
                if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP != before_asi.RegisterPlace)
                {
                    DeleteStartup(ref application_startup_information, before_asi.RegisterPlace, before_asi.RegisterName);
                    before_asi = null;
                }
                if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == after_asi.RegisterPlace && null != before_asi)
                {
                    for (int pos = 0; pos < application_startup_information.Count; pos++)
                    {
                        if (application_startup_information[pos] == before_asi)
                        {
                            application_startup_information[pos] = after_asi;
                            result = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (null != before_asi)
                    {
                        DeleteStartup(ref application_startup_information, before_asi.RegisterPlace, before_asi.RegisterName);
                        before_asi = null;
                    }
                    result = RegisterStartup(ref application_startup_information, after_asi);
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Acts only on the first entry matching place and exact name. For library places the
        /// stored state changes only when the library call reports success, and that is the result;
        /// list-only entries always succeed.
        /// </summary>
        public static bool ValidityInvalidStartup(ref List<ApplicationStartupInformation> application_startup_information, int register_place, string register_name, STARTUP_STATE startup_state)
        {
            bool result = false;
            try
            {
                foreach (ApplicationStartupInformation asi in application_startup_information)
                {
                    if (register_place == asi.RegisterPlace && register_name == asi.RegisterName)
                    {
                        bool is_done = false;
                        if (0 <= register_place && register_place <= 7)
                        {
                            switch (startup_state)
                            {
                                case STARTUP_STATE.VALIDITY:
                                    switch (asi.RegisterState)
                                    {
                                        case STARTUP_STATE.CANCEL:
                                            is_done = StartupControl.ValidateStartup((STARTUP_REGISTER_PLACE)asi.RegisterPlace, asi.RegisterName);
                                            break;
                                        // An APPLICATION_CANCEL entry no longer exists in the
                                        // system, so it is re-created from the fields kept in the
                                        // list instead of being re-enabled.
                                        case STARTUP_STATE.APPLICATION_CANCEL:
                                            is_done = StartupControl.RegisterStartup((STARTUP_REGISTER_PLACE)asi.RegisterPlace, asi.RegisterName, asi.FullPath, asi.Parameter, asi.WindowState, asi.WorkingDirectory);
                                            break;
                                        default:
                                            break;
                                    }
                                    if (true == is_done)
                                    {
                                        asi.RegisterState = STARTUP_STATE.VALIDITY;
                                    }
                                    break;
                                case STARTUP_STATE.CANCEL:
                                    is_done = StartupControl.CancelStartup((STARTUP_REGISTER_PLACE)asi.RegisterPlace, asi.RegisterName);
                                    if (true == is_done)
                                    {
                                        asi.RegisterState = STARTUP_STATE.CANCEL;
                                    }
                                    break;
                                case STARTUP_STATE.APPLICATION_CANCEL:
                                    // Deletes the system entry but keeps the list entry and its
                                    // data, which is what later lets VALIDITY re-register it.
                                    is_done = StartupControl.DeleteStartup((STARTUP_REGISTER_PLACE)asi.RegisterPlace, asi.RegisterName);
                                    if (true == is_done)
                                    {
                                        asi.RegisterState = STARTUP_STATE.APPLICATION_CANCEL;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            result = is_done;
                        }
                        else if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == register_place)
                        {
                            // List-only entries just take the requested state, with no library
                            // call.
                            asi.RegisterState = startup_state;
                            result = true;
                        }
                        break;
                    }
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Starts from the library's current entries. It then keeps the list-only
        /// APPLICATION_STARTUP entries and the APPLICATION_CANCEL entries, because the library no
        /// longer reports the deleted ones.
        /// </summary>
        public static bool RenewalStartup(ref List<ApplicationStartupInformation> application_startup_information)
        {
            bool result = false;
            try
            {
                List<ApplicationStartupInformation> new_asi = new List<ApplicationStartupInformation>();
                foreach (StartupInformation si in StartupControl.GetRegisterStartup())
                {
                    ApplicationStartupInformation asi = new ApplicationStartupInformation();
                    asi.Copy(si);
                    new_asi.Add(asi);
                }
                foreach (ApplicationStartupInformation asi in application_startup_information)
                {
                    if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == asi.RegisterPlace || STARTUP_STATE.APPLICATION_CANCEL == asi.RegisterState)
                    {
                        new_asi.Add(asi);
                    }
                }
                // Those kept entries were already copied into new_asi, so clearing the old list
                // does not lose them. Any other holder of the old list object sees it empty,
                // though.
                application_startup_information.Clear();
                application_startup_information = new_asi;
                SortStartup(ref application_startup_information);
                result = true;
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Orders by place ascending and then by name using culture-aware CompareTo. Two
        /// APPLICATION_STARTUP entries keep the order they had (ElviNo's launch order), so their
        /// names are ignored.
        /// </summary>
        public static void SortStartup(ref List<ApplicationStartupInformation> application_startup_information)
        {
            try
            {
                // List.Sort is not stable, so the earlier order is compared explicitly.
                List<ApplicationStartupInformation> before_sort = new List<ApplicationStartupInformation>(application_startup_information);
                application_startup_information.Sort((data1, data2) =>
                {
                    int result;
                    if ((int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == data1.RegisterPlace && (int)APPLICATION_REGISTER_PLACE.APPLICATION_STARTUP == data2.RegisterPlace)
                    {
                        result = before_sort.IndexOf(data1).CompareTo(before_sort.IndexOf(data2));
                    }
                    else
                    {
                        if (data1.RegisterPlace != data2.RegisterPlace)
                        {
                            result = ((data1.RegisterPlace < data2.RegisterPlace) ? -1 : 1);
                        }
                        else
                        {
                            result = data1.RegisterName.CompareTo(data2.RegisterName);
                        }
                    }
                    return (result);
                });
            }
            catch
            {
            }
        }
    }
}
