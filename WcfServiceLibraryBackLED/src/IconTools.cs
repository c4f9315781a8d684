using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using System.Drawing.Imaging;
using System.Collections.Generic;
using Path = System.IO.Path;

namespace WcfServiceLibraryBackLED
{
    public static class IconTools
    {
        internal const uint SHGFI_ICON = 0x100;
        internal const uint SHGFI_LARGEICON = 0x0;
        internal const uint SHGFI_SMALLICON = 0x1;
        const uint SHGFI_USEFILEATTRIBUTES = 0x10;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        private class NativeMethods
        {
            [DllImport("shell32.dll")]
            public static extern IntPtr SHGetFileInfo(string pszPath,
                                                        uint dwFileAttributes,
                                                        ref SHFILEINFO psfi,
                                                        uint cbSizeFileInfo,
                                                        ShellIconSize uFlags);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool DestroyIcon(IntPtr handle);
        }

        [Flags]
        public enum ProcessAccessFlags : uint
        {
            All = 0x001F0FFF,
            Terminate = 0x00000001,
            CreateThread = 0x00000002,
            VirtualMemoryOperation = 0x00000008,
            VirtualMemoryRead = 0x00000010,
            DuplicateHandle = 0x00000040,
            CreateProcess = 0x000000080,
            SetQuota = 0x00000100,
            SetInformation = 0x00000200,
            QueryInformation = 0x00000400,
            QueryLimitedInformation = 0x00001000,
            Synchronize = 0x00100000
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool QueryFullProcessImageName([In] IntPtr hprocess, [In] int dwFlags, [Out] StringBuilder lpExeName, out int size);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(ProcessAccessFlags dwDesiredAccess, [MarshalAs(UnmanagedType.Bool)] bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hHandle);

        #region Public methods
        /// <summary>
        /// Gets an icon associated with a file
        /// </summary>
        /// <param name="filename">filename for which to get the icon</param>
        /// <param name="size">size of the icon</param>
        /// <returns>an Icon object of the requested size</returns>
        public static Bitmap GetIconForFile(string filename, ShellIconSize size)
        {

            Bitmap bitmap = null;

            SHFILEINFO shfi = new SHFILEINFO();
            NativeMethods.SHGetFileInfo(filename, 0, ref shfi, (uint)Marshal.SizeOf(shfi), size);
            System.Drawing.Icon icon = null;
            // hIcon stays zero when the shell finds no icon, and null is returned.
            if (shfi.hIcon.ToInt32() != 0)
            {
                // The clone is detached from the shell handle, which is destroyed after the bitmap
                // has been built.
                icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();

                // Icons whose height differs from the LED size are squared before scaling, so
                // shape is kept. For example, a 48x32 icon is centred on a 48x48 canvas first.
                int maxSizeIcon = Abecedario.SIZE_LED;
                if (icon.Height != maxSizeIcon)
                {
                    using (Bitmap iconBitmap = icon.ToBitmap())
                    using (Bitmap imageAux = iconBitmap.CopyToSquareCanvas(Color.Transparent))
                        bitmap = (Bitmap)imageAux.GetThumbnailImage(maxSizeIcon, maxSizeIcon, null, IntPtr.Zero);
                } else bitmap = icon.ToBitmap();
                icon.Dispose();
                NativeMethods.DestroyIcon(shfi.hIcon);
            }
            return bitmap;
        }

        /// <summary>
        /// Centres the source on a square canvas whose side is the longer edge. For example, 30x20
        /// becomes 30x30 and is drawn at (0,5). Odd gaps round down: 30x21 is drawn at y=4, leaving
        /// 5 rows below.
        /// </summary>
        public static Bitmap CopyToSquareCanvas(this Bitmap sourceBitmap, Color canvasBackground)
        {
            int maxEdge = Math.Max(sourceBitmap.Width, sourceBitmap.Height);
            Bitmap canvas = new Bitmap(maxEdge, maxEdge, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(canvas))
            {
                g.Clear(canvasBackground);
                int diffX = (maxEdge - sourceBitmap.Width) / 2;
                int diffY = (maxEdge - sourceBitmap.Height) / 2;
                // This overload sizes by the image's resolution, so a source whose DPI differs
                // from the screen can be drawn larger or smaller than its pixel size.
                g.DrawImage(sourceBitmap, new System.Drawing.Point(diffX, diffY));
            }

            return canvas;
        }

        /// <summary>
        /// Gets an icon for a file extension
        /// </summary>
        /// <param name="extension">the extensions, eg. ".txt"</param>
        /// <param name="size">icon size</param>
        /// <returns>an Icon object of the requested size</returns>
        public static Bitmap GetIconForExtension(string extension, ShellIconSize size)
        {
            // With this flag the shell uses the name alone, so the extension need not exist as a
            // file.
            size |= (ShellIconSize)SHGFI_USEFILEATTRIBUTES;
            return GetIconForFile(extension, size);
        }

        public static string GetExecutablePath(Process Process)
        {
            // From version 6 the path is read with only limited query access instead of through
            // MainModule.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                return GetExecutablePathAboveVista(Process.Id);
            }
            return Process.MainModule.FileName;
        }

        /// <summary>
        /// Throws Win32Exception if the process cannot be opened or its name cannot be read. Once
        /// opened, the handle is always closed.
        /// </summary>
        private static string GetExecutablePathAboveVista(int ProcessId)
        {
            var buffer = new StringBuilder(1024);
            IntPtr hprocess = OpenProcess(ProcessAccessFlags.QueryLimitedInformation, false, ProcessId);
            if (hprocess != IntPtr.Zero)
            {
                try
                {
                    // Goes in as the buffer capacity (1024) and comes back as the number of
                    // characters written.
                    int size = buffer.Capacity;
                    if (QueryFullProcessImageName(hprocess, 0, buffer, out size))
                    {
                        return buffer.ToString();
                    }
                }
                finally
                {
                    CloseHandle(hprocess);
                }
            }
            throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Expects the executable to sit in the package root beside AppxManifest.xml. Returns null
        /// otherwise.
        /// </summary>
        public static Bitmap GetModernAppLogo(string exePath)
        {
            string manifestDir = Path.GetDirectoryName(exePath);
            return GetIconFromManifestPath(manifestDir);
        }

        private static Bitmap GetIconFromManifestPath(string dir)
        {
            // The Windows 10 foundation namespace is tried first, then the 2010 one. If neither
            // has Properties/Logo, null is returned.
            XNamespace ns = "http://schemas.microsoft.com/appx/manifest/foundation/windows10";
            string manifest = Path.Combine(dir, "AppxManifest.xml");
            string logoStr = "";
            if (File.Exists(manifest))
            {
                using (var manifestFile = File.OpenRead(manifest))
                {
                    XDocument manifestDoc = XDocument.Load(manifestFile);
                    try
                    {
                        logoStr = manifestDoc.Root.Element(XName.Get("Properties", ns.NamespaceName)).Element(XName.Get("Logo", ns.NamespaceName)).Value;
                    }
                    catch (Exception ex)
                    {
                        ns = "http://schemas.microsoft.com/appx/2010/manifest";
                        logoStr = manifestDoc.Root.Element(XName.Get("Properties", ns.NamespaceName))?.Element(XName.Get("Logo", ns.NamespaceName))?.Value;
                    }
                }
                if (logoStr == null) return null;

                // Example: Logo "Assets\StoreLogo.png" searches dir\Assets and its subfolders for
                // names containing "StoreLogo". This also finds scaled variants such as
                // StoreLogo.scale-200.png.
                string[] file = logoStr.Split('.');
                var sizeWidth = 0;
                var fileIconMaxSize = "";
                
                string logoDir = Path.Combine(dir, Path.GetDirectoryName(logoStr));
                string[] images = Directory.Exists(logoDir) ? Directory.GetFiles(logoDir, "*" + file[0].Substring(file[0].LastIndexOf("\\") + 1) + "*", SearchOption.AllDirectories) : new string[0];
                foreach (string fileIcon in images)
                {
                    if (File.Exists(fileIcon))
                    {
                        using (Bitmap original = new Bitmap(fileIcon))
                        using (Bitmap imageIcon = original.CopyToSquareCanvas(Color.Transparent))
                        {
                            // Candidates are compared by squared width, which is their longer edge.
                            // The widest one wins.
                            if (imageIcon.Width > sizeWidth)
                            {
                                sizeWidth = imageIcon.Width;
                                fileIconMaxSize = fileIcon;
                            }
                        }
                    }
                }

                // With no matching files nothing is selected, and null is returned.
                if (fileIconMaxSize == "") return null;
                using (Bitmap original = new Bitmap(fileIconMaxSize))
                {
                    return original.CopyToSquareCanvas(Color.Transparent);
                }
            }
            return null;
        }

        /// <summary>
        /// Scans package folders whose names contain folderName and returns the first logo found,
        /// in enumeration order. Returns null if none yields one.
        /// </summary>
        public static Bitmap GetModernAppLogoByFolderName(string folderName)
        {
            DirectoryInfo d = new DirectoryInfo(@"C:\Program Files\WindowsApps"); 
            List<DirectoryInfo> folders = d.EnumerateDirectories("*" + folderName + "*").ToList();
            foreach (DirectoryInfo dir in folders)
            {
                Bitmap icon = GetIconFromManifestPath(dir.FullName);
                if (icon != null) return icon;
            }
            return null;
        }

        private static Bitmap RemoveTransparency(string file)
        {
            Bitmap aux = new Bitmap(file);
            Bitmap bitmap = new Bitmap(aux.Size.Width, aux.Size.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.DrawRectangle(new Pen(new SolidBrush(Color.Black)), 0, 0, bitmap.Width, bitmap.Height);
            g.DrawImage(aux, 0, 0);
            return bitmap;
        }

        /// <summary>
        /// Saves into an Iconos folder beside destinationPath, not inside it, and only when
        /// destinationPath exists. For example, C:\Data\Apps saves to C:\Data\Iconos. A trailing
        /// separator makes GetParent return the folder itself. An existing file is never
        /// overwritten.
        /// </summary>
        public static void SaveIconWithProcessName(Bitmap source, string fileName, string destinationPath)
        {
            if (Directory.Exists(destinationPath))
            {
                DirectoryInfo resultDirectory = Directory.GetParent(destinationPath);
                Directory.CreateDirectory(Path.Combine(resultDirectory.ToString(), "Iconos"));
                if (!System.IO.File.Exists(Path.Combine(resultDirectory.ToString(), "Iconos", fileName)))
                    source.Save(Path.Combine(resultDirectory.ToString(), "Iconos", fileName));
            }
        }
        #endregion

    }
}
