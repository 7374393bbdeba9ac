/*
 * Checks that ApplicationStartupControl keeps the list passed by ref and the current user's
 * startup places in step while entries are registered, enabled or disabled, modified, deleted and
 * sorted. Places map as follows: 0 to the user's startup folder, 2 to the user's Run key, and 100
 * to entries launched by the software, which stay in the list only. Every entry a test puts into
 * the system uses one fixed name. Dispose deletes that name from both user places, then lets
 * Residue remove any key or folder that did not exist before the test. InSystem reads what the
 * system reports independently of the list, so each check can compare both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRo.SourceFile;
using FreeEcho.StartupControl;
using Microsoft.Win32;
using Xunit;

namespace BriviRo.Tests
{
    /// <summary>
    /// スタートアップの一覧 (ApplicationStartupControl) を、システム (スタブの EvbeRixStartupControl が
    /// 読み書きするレジストリとスタートアップフォルダ) と共に確かめる。
    /// </summary>
    public class ApplicationStartupControlTests : IDisposable
    {
        /// <summary>
        /// Dispose deletes entries with this name from the user's Run key and startup folder, so
        /// every system entry a test makes must use it.
        /// </summary>
        private const string m_name = "BriviRo.Tests entry";
        private readonly Residue m_residue = new Residue();
        /// <summary>
        /// Not readonly, because the methods under test take it by ref.
        /// </summary>
        private List<ApplicationStartupInformation> m_list = new List<ApplicationStartupInformation>();

        public ApplicationStartupControlTests()
        {
            // Any of the Run key, the two StartupApproved keys or the user's Startup folder that
            // is missing now is removed after the test.
            m_residue.Key(Registry.CurrentUser, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            m_residue.Key(Registry.CurrentUser, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\StartupApproved\\Run");
            m_residue.Key(Registry.CurrentUser, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\StartupApproved\\StartupFolder");
            m_residue.Folder(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Microsoft\\Windows\\Start Menu\\Programs\\Startup");
        }

        public void Dispose()
        {
            // Entries are deleted explicitly first because Residue removes only keys and folders
            // that were missing before the test. Places that already existed must still be cleared
            // of the test's entries.
            StartupControl.DeleteStartup(STARTUP_REGISTER_PLACE.REGISTRY_CONNECTION_USER, m_name);
            StartupControl.DeleteStartup(STARTUP_REGISTER_PLACE.STARTUP_FOLDER_CONNECTION_USER, m_name);
            m_residue.Dispose();
        }

        private static ApplicationStartupInformation Entry(int place, string name)
        {
            // The parameter contains quotes and a space, so the tests can see it reach the system
            // and come back unchanged.
            return new ApplicationStartupInformation { RegisterPlace = place, RegisterName = name, FullPath = "C:\\Program Files\\Tool\\" + name + ".exe", Parameter = "/x \"y z\"" };
        }

        /// <summary>システムにある、この名前の項目</summary>
        private static List<StartupInformation> InSystem(string name)
        {
            // Reads the registered entries fresh from the system, not from m_list.
            return StartupControl.GetRegisterStartup().Where(si => si.RegisterName == name).ToList();
        }

        private List<ApplicationStartupInformation> InList(string name)
        {
            return m_list.Where(asi => asi.RegisterName == name).ToList();
        }

        [Fact]
        public void RegisterStartupPutsTheEntryAtItsSortedPlaceAndIntoTheSystem()
        {
            // The starting list is already ordered by place: 0, 3, then 100.
            m_list.AddRange(new[] { Entry(0, "a"), Entry(3, "c"), Entry(100, "own") });

            // Place 2 goes between 0 and 3, giving a, the new entry, c, own.
            Assert.True(ApplicationStartupControl.RegisterStartup(ref m_list, Entry(2, m_name)));
            Assert.Equal(new[] { "a", m_name, "c", "own" }, m_list.Select(asi => asi.RegisterName));
            StartupInformation si = Assert.Single(InSystem(m_name));
            Assert.Equal(STARTUP_REGISTER_PLACE.REGISTRY_CONNECTION_USER, si.RegisterPlace);
            Assert.Equal("C:\\Program Files\\Tool\\" + m_name + ".exe", si.FullPath);
            Assert.Equal("/x \"y z\"", si.Parameter);
            // RegisterState true means the system sees the new entry as enabled.
            Assert.True(si.RegisterState);

            // 同じ場所の同じ名前 (大文字小文字は問わない) の前に入る
            Assert.True(ApplicationStartupControl.RegisterStartup(ref m_list, Entry(2, m_name.ToUpper())));
            // The upper-case copy lands at index 1, ahead of the earlier place 2 entry, so the
            // places read 0, 2, 2, 3, 100.
            Assert.Equal(new[] { 0, 2, 2, 3, 100 }, m_list.Select(asi => asi.RegisterPlace));
            Assert.Equal(m_name.ToUpper(), m_list[1].RegisterName);

            // ソフトウェアで実行する項目は一覧だけに入る
            Assert.True(ApplicationStartupControl.RegisterStartup(ref m_list, Entry(100, "own 2")));
            // Place 100 entries are added at the end of the list.
            Assert.Equal("own 2", m_list.Last().RegisterName);
            Assert.Empty(InSystem("own 2"));
        }

        [Fact]
        public void DisabledEntriesKeepTheirStateAcrossRenewal()
        {
            ApplicationStartupControl.RegisterStartup(ref m_list, Entry(2, m_name));

            // CANCEL disables the entry in the system. RenewalStartup then rebuilds the list, and
            // the entry comes back still CANCEL while the system reports RegisterState false.
            Assert.True(ApplicationStartupControl.ValidityInvalidStartup(ref m_list, 2, m_name, STARTUP_STATE.CANCEL));
            Assert.True(ApplicationStartupControl.RenewalStartup(ref m_list));
            Assert.Equal(STARTUP_STATE.CANCEL, Assert.Single(InList(m_name)).RegisterState);
            Assert.False(Assert.Single(InSystem(m_name)).RegisterState);

            ApplicationStartupControl.ValidityInvalidStartup(ref m_list, 2, m_name, STARTUP_STATE.VALIDITY);
            ApplicationStartupControl.RenewalStartup(ref m_list);
            Assert.Equal(STARTUP_STATE.VALIDITY, Assert.Single(InList(m_name)).RegisterState);

            // ソフトウェアの無効：システムからは消え、一覧には残る
            Assert.True(ApplicationStartupControl.ValidityInvalidStartup(ref m_list, 2, m_name, STARTUP_STATE.APPLICATION_CANCEL));
            // After the renewal below, the entry is still listed with APPLICATION_CANCEL even
            // though the system no longer holds it.
            Assert.Empty(InSystem(m_name));
            ApplicationStartupControl.RenewalStartup(ref m_list);
            Assert.Equal(STARTUP_STATE.APPLICATION_CANCEL, Assert.Single(InList(m_name)).RegisterState);

            // Enabling from APPLICATION_CANCEL returns true, and after renewal the entry is
            // VALIDITY again.
            Assert.True(ApplicationStartupControl.ValidityInvalidStartup(ref m_list, 2, m_name, STARTUP_STATE.VALIDITY));
            ApplicationStartupControl.RenewalStartup(ref m_list);
            Assert.Equal(STARTUP_STATE.VALIDITY, Assert.Single(InList(m_name)).RegisterState);
            // 有効な項目を有効にしても、状態は変わらない
            Assert.False(ApplicationStartupControl.ValidityInvalidStartup(ref m_list, 2, m_name, STARTUP_STATE.VALIDITY));
            // After leaving the system and coming back through these state changes, the quoted
            // parameter is still intact.
            Assert.Equal("/x \"y z\"", Assert.Single(InSystem(m_name)).Parameter);
        }

        [Fact]
        public void DeleteAndModifyChangeTheListAndTheSystem()
        {
            ApplicationStartupInformation first = Entry(100, "first");
            ApplicationStartupInformation second = Entry(100, "second");
            m_list.AddRange(new[] { first, second });
            // Place 2 sorts before the place 100 entries, so the list becomes the new entry,
            // first, second.
            ApplicationStartupControl.RegisterStartup(ref m_list, Entry(2, m_name));

            // レジストリからソフトウェアで実行へ
            Assert.True(ApplicationStartupControl.ModifyStartup(ref m_list, InList(m_name)[0], Entry(100, m_name)));
            // Moving to place 100 removes the entry from the Run key but keeps it in the list.
            Assert.Empty(InSystem(m_name));
            Assert.Equal(100, Assert.Single(InList(m_name)).RegisterPlace);

            // ソフトウェアで実行する項目同士は、その場で置き換わる (起動順を保つ)
            ApplicationStartupInformation renamed = Entry(100, "first renamed");
            Assert.True(ApplicationStartupControl.ModifyStartup(ref m_list, first, renamed));
            // renamed is the very object now at index 0, where first stood before.
            Assert.Same(renamed, m_list[0]);

            // ソフトウェアで実行からスタートアップフォルダへ
            Assert.True(ApplicationStartupControl.ModifyStartup(ref m_list, InList(m_name)[0], Entry(0, m_name)));
            Assert.Equal(STARTUP_REGISTER_PLACE.STARTUP_FOLDER_CONNECTION_USER, Assert.Single(InSystem(m_name)).RegisterPlace);

            // Deleting by place and name removes the entry from the list and the startup folder. A
            // second delete finds nothing and returns false.
            Assert.True(ApplicationStartupControl.DeleteStartup(ref m_list, 0, m_name));
            Assert.Empty(InSystem(m_name));
            Assert.Empty(InList(m_name));
            Assert.False(ApplicationStartupControl.DeleteStartup(ref m_list, 0, m_name));
            // The remaining entries keep their order through the moves and the deletion.
            Assert.Equal(new[] { "first renamed", "second" }, m_list.Select(asi => asi.RegisterName));
        }

        [Fact]
        public void SortingOrdersByPlaceThenNameAndKeepsTheOwnEntriesLaunchOrder()
        {
            string[] launch_order = { "m", "b", "x", "a", "k" };
            for (int index = 0; index < 20; index++)
            {
                // Twenty system entries are added. Their places cycle 0, 1, 2 and their names run
                // down from "system t" to "system a", so the list starts unsorted.
                m_list.Add(Entry(index % 3, "system " + (char)('t' - index)));
            }
            foreach (string name in launch_order)
            {
                // Each insert at index 7 pushes the earlier ones down, so they sit in reverse: k,
                // a, x, b, m.
                m_list.Insert(7, Entry(100, name));
            }
            // The expected order is the list order k, a, x, b, m, not alphabetical.
            launch_order = launch_order.Reverse().ToArray();

            ApplicationStartupControl.SortStartup(ref m_list);

            // The five place 100 entries must come last, keeping the order they had in the list.
            Assert.Equal(launch_order, m_list.Skip(20).Select(asi => asi.RegisterName));
            List<ApplicationStartupInformation> system = m_list.Take(20).ToList();
            // The first twenty entries must be ordered by place and then by name.
            Assert.Equal(system.OrderBy(asi => asi.RegisterPlace).ThenBy(asi => asi.RegisterName), system);
        }

        [Fact]
        public void OwnStartShortcutGivesBackTheExactPathOfElviNo()
        {
            // The exact path of the startup application next to the test runner.
            string elvino_path = new ApplicationData().GetApplicationPath() + @"\" + CommonData.m_application_startup_application_file_name;
            ApplicationStartupInformation own_start = new ApplicationStartupInformation { RegisterPlace = CommonData.m_value_startup_folder_connection_user, RegisterName = m_name, FullPath = elvino_path };

            Assert.True(ApplicationStartupControl.RegisterStartup(ref m_list, own_start));
            m_list.Clear();
            // The list is cleared first, so everything the renewal returns comes from the system.
            ApplicationStartupControl.RenewalStartup(ref m_list);

            ApplicationStartupInformation read = Assert.Single(InList(m_name));
            // The path read back must match exactly, and the window state must be NORMAL.
            Assert.Equal(elvino_path, read.FullPath);
            Assert.Equal(WINDOW_STATE.NORMAL, read.WindowState);
            // Deleting with the same place value also removes the entry from the system.
            Assert.True(ApplicationStartupControl.DeleteStartup(ref m_list, CommonData.m_value_startup_folder_connection_user, m_name));
            Assert.Empty(InSystem(m_name));
        }
    }
}
