/*
 * For each path, Key and Folder find the topmost part that does not exist yet and queue one delete
 * for it. Dispose runs the queued deletes in the order they were recorded. Parts that already
 * existed are never queued, so they and their contents are left alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace BriviRo.Tests
{
    /// <summary>
    /// テストの前になかったレジストリキーとフォルダを覚えておき、テストの後に消す
    /// (一番上の、なかったものから消す)。
    /// </summary>
    internal sealed class Residue : IDisposable
    {
        private readonly List<Action> m_delete = new List<Action>();

        public void Key(RegistryKey hive, string key_name)
        {
            string[] parts = key_name.Split('\\');
            // Prefixes are checked from the top. For SOFTWARE\A\B with SOFTWARE present and A
            // missing, the delete targets SOFTWARE\A and the method returns.
            for (int count = 1; count <= parts.Length; count++)
            {
                string part = string.Join("\\", parts, 0, count);
                using (RegistryKey key = hive.OpenSubKey(part))
                {
                    if (null == key)
                    {
                        // Passing false keeps DeleteSubKeyTree from throwing if the key is already
                        // gone.
                        m_delete.Add(() => hive.DeleteSubKeyTree(part, false));
                        return;
                    }
                }
            }
        }

        public void Folder(string folder_path)
        {
            string missing = null;
            // Backslashes become the platform separator so Windows-style paths work elsewhere too.
            // The loop climbs through parents until one exists or GetDirectoryName returns null at
            // the root, leaving missing at the topmost absent folder.
            for (string path = Path.GetFullPath(folder_path.Replace('\\', Path.DirectorySeparatorChar)); null != path && !Directory.Exists(path); path = Path.GetDirectoryName(path))
            {
                missing = path;
            }
            if (null != missing)
            {
                // Existence is checked again at disposal, since the test may never have created
                // the folder.
                m_delete.Add(() => { if (Directory.Exists(missing)) Directory.Delete(missing, true); });
            }
        }

        public void Dispose()
        {
            m_delete.ForEach(delete => delete());
        }
    }
}
