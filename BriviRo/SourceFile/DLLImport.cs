/*
 * Declares the shell32 entry points and constants used to open a file's Properties sheet and to
 * query a file's icon, display name or type through the Windows shell, and to release the icon and
 * bitmap handles that this gives. SHOP values go in the
 * shopObjectType argument of SHObjectProperties. SHGFI values are combined with bitwise OR into
 * the flags of SHGetFileInfo, which fills a SHFILEINFO.
 */
using System;

using System.Runtime.InteropServices;

namespace BriviRo.SourceFile
{
    public class SHOP
    {
        public static uint PRINTERNAME = 0x00000001;    // pszObjectName is a printer name
        public static uint FILEPATH = 0x00000002;       // pszObjectName is a file system path
        public static uint VOLUMEGUID = 0x00000004;     // pszObjectName is a {GUID}
    }

    public class DLLImport
    {
        /// <summary>
        /// Opens the shell's Properties sheet for the named object; the object type must match
        /// pszObjectName, for example FILEPATH with a full file path, and a null page name opens
        /// the default page.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern bool SHObjectProperties(IntPtr hwnd,
                                       UInt32 shopObjectType,
                                       [MarshalAs(UnmanagedType.LPWStr)] string pszObjectName,
                                       [MarshalAs(UnmanagedType.LPWStr)] string pszPropertyPage);

        /// <summary>
        /// Field order and sizes follow the native SHFILEINFO. With no CharSet given, the ByValTStr
        /// strings are marshalled as ANSI, which pairs this layout with the ANSI form of
        /// SHGetFileInfo that the declaration below binds to by default.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }


        /// <summary>
        /// Pass Marshal.SizeOf of SHFILEINFO as cbFileInfo. The meaning of the returned IntPtr
        /// depends on the flags, and when SHGFI_ICON is set, the icon handle placed in hIcon must
        /// be released with DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr SHGetFileInfo(
            string pszPath, 
            uint dwFileAttribs, 
            out SHFILEINFO psfi, 
            uint cbFileInfo,
            SHGFI uFlags);

        /// <summary>
        /// SHGetFileInfo で受け取ったアイコンを解放する
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// GetHbitmap で作った HBITMAP を解放する
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// SHGFI_LARGEICON is zero, so large icons are the default unless SHGFI_SMALLICON is ORed
        /// in.
        /// </summary>
        public enum SHGFI : int
        {
            /// <summary>get icon</summary>
            SHGFI_ICON = 0x000000100,
            /// <summary>get display name</summary>
            SHGFI_DISPLAYNAME = 0x000000200,
            /// <summary>get type name</summary>
            SHGFI_TYPENAME = 0x000000400,
            /// <summary>get attributes</summary>
            SHGFI_ATTRIBUTES = 0x000000800,
            /// <summary>get icon location</summary>
            SHGFI_ICONLOCATION = 0x000001000,
            /// <summary>return exe type</summary>
            SHGFI_EXETYPE = 0x000002000,
            /// <summary>get system icon index</summary>
            SHGFI_SYSICONINDEX = 0x000004000,
            /// <summary>put a link overlay on icon</summary>
            SHGFI_LINKOVERLAY = 0x000008000,
            /// <summary>show icon in selected state</summary>
            SHGFI_SELECTED = 0x000010000,
            /// <summary>get only specified attributes</summary>
            SHGFI_ATTR_SPECIFIED = 0x000020000,
            /// <summary>get large icon</summary>
            SHGFI_LARGEICON = 0x000000000,
            /// <summary>get small icon</summary>
            SHGFI_SMALLICON = 0x000000001,
            /// <summary>get open icon</summary>
            SHGFI_OPENICON = 0x000000002,
            /// <summary>get shell size icon</summary>
            SHGFI_SHELLICONSIZE = 0x000000004,
            /// <summary>pszPath is a pidl</summary>
            SHGFI_PIDL = 0x000000008,
            /// <summary>use passed dwFileAttribute</summary>
            SHGFI_USEFILEATTRIBUTES = 0x000000010,
            /// <summary>apply the appropriate overlays</summary>
            SHGFI_ADDOVERLAYS = 0x000000020,
            /// <summary>Get the index of the overlay in the upper 8 bits of the iIcon</summary>
            SHGFI_OVERLAYINDEX = 0x000000040,
        }
    }
}
