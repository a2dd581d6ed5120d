/*
 * Saves and restores a window's position and show state as XML text. GetPlacement reads the
 * handle's WINDOWPLACEMENT through Win32 GetWindowPlacement and serialises it with XmlSerializer.
 * SetPlacement deserialises such a string, resets the fields Win32 checks, and passes the result
 * to SetWindowPlacement. The three structs mirror the native layouts field for field. A string
 * produced by GetPlacement is the input SetPlacement expects.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// Sequential layout mirrors the native RECT: four ints in left, top, right, bottom order. The
    /// field order must not change.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        /// <summary>
        /// Byte size of the struct, which Win32 expects; SetPlacement overwrites whatever the XML
        /// held.
        /// </summary>
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        /// <summary>
        /// Position of the window in its restored, non-minimised and non-maximised state.
        /// </summary>
        public RECT normalPosition;
    }

    public static class WindowPlacement
    {
        private static Encoding encoding = new UTF8Encoding();
        /// <summary>
        /// One serializer is shared by both directions, so written and read XML have the same
        /// shape.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

        [DllImport("user32.dll")]
        private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;

        public static void SetPlacement(IntPtr windowHandle, string placementXml)
        {
            // Null or empty input leaves the window where it is.
            if (string.IsNullOrEmpty(placementXml))
            {
                return;
            }

            byte[] xmlBytes = encoding.GetBytes(placementXml);

            // XmlSerializer reports malformed input as InvalidOperationException, which is caught,
            // so bad XML leaves the window untouched.
            try
            {
                WINDOWPLACEMENT placement;

                using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                {
                    placement = (WINDOWPLACEMENT)serializer.Deserialize(memoryStream);
                }

                // The size is recomputed from the managed layout and the flags are cleared, so
                // stale values in saved XML have no effect.
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                placement.flags = 0;
                // A saved minimised state is restored as normal, so showCmd 2 becomes 1, while any
                // other command, such as maximised, is kept.
                placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                SetWindowPlacement(windowHandle, ref placement);
            }
            catch (InvalidOperationException)
            {
                // Parsing placement XML failed. Fail silently.
            }
        }

        public static string GetPlacement(IntPtr windowHandle)
        {
            WINDOWPLACEMENT placement;
            GetWindowPlacement(windowHandle, out placement);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    // The XML is decoded as UTF-8, the same encoding SetPlacement uses to turn the
                    // string back into bytes.
                    serializer.Serialize(xmlTextWriter, placement);
                    byte[] xmlBytes = memoryStream.ToArray();
                    return encoding.GetString(xmlBytes);
                }

            }
        }
    }
}
