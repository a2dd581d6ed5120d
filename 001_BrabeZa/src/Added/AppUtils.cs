// Added for the build: the application helpers the first commit's files call as AppUtils.X
// (log, URLs, test mode, shell, drawing and formatting helpers), written from their callers.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace BrabeZa
{
    public static class AppUtils
    {
        private const string DefaultApiUrl = "https://api.brabeza.example/";
        private const string DefaultServerUrl = "https://www.brabeza.example/";

        private static string _apiUrl = DefaultApiUrl;
        private static string _serverUrl = DefaultServerUrl;
        private static string _connectUrl;
        private static EUnitsTestMode _unitsTestMode = EUnitsTestMode.None;

        public static readonly string AppDataPath = CreateAppDataPath();

        /// <summary>
        /// The one log of the application; it writes AppDataPath\BrabeZa.log.
        /// </summary>
        public static readonly LogManager LogManager = new LogManager();

        public static readonly Pen FocusPen = new Pen(Color.FromArgb(120, 120, 120)) { DashStyle = DashStyle.Dot };

        public static readonly IFormatProvider NumberFormat = CultureInfo.InvariantCulture.NumberFormat;

        public static readonly IFormatProvider DateTimeFormat = CultureInfo.InvariantCulture.DateTimeFormat;

        private static string CreateAppDataPath()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrabeZa");
            Directory.CreateDirectory(path);
            return path;
        }

        public static bool IsAdmin
        {
            get
            {
                try
                {
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public static bool IsNetworkOnline
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }

        /// <summary>
        /// True when the processor has the AES instructions (the "aes" CPU flag).
        /// </summary>
        public static bool IsAesNiSupports
        {
            get
            {
                try
                {
                    return File.Exists("/proc/cpuinfo") &&
                           File.ReadAllLines("/proc/cpuinfo").Any(l => l.StartsWith("flags") && l.Split(' ', '\t').Contains("aes"));
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        #region Test mode
        public static EUnitsTestMode UnitsTestMode
        {
            get { return _unitsTestMode; }
        }

        public static EUnitsTestMode GetUnitsTestMode()
        {
            return _unitsTestMode;
        }

        public static void SetUnitsTestMode(EUnitsTestMode mode)
        {
            _unitsTestMode = mode;
        }
        #endregion

        #region URLs
        /// <summary>
        /// Base of the API calls (config, activation, speed-test results); -test-server sets it.
        /// </summary>
        public static void SetApiUrl(string url)
        {
            _apiUrl = url.EndsWith("/") ? url : url + "/";
        }

        public static string GetConfigUrl()
        {
            return _apiUrl + "clusters/list";
        }

        public static string GetActivationUrl()
        {
            return _apiUrl + "activation";
        }

        public static string GetSpeedTestResultsUrl()
        {
            return _apiUrl + "speed_tests/results";
        }

        /// <summary>
        /// The website from the config; the help pages hang below it.
        /// </summary>
        public static void SetServerUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                _serverUrl = url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>
        /// The connection-requests server from the config, which the usage manager talks to.
        /// </summary>
        public static void SetConnectUrl(string url)
        {
            _connectUrl = url;
        }

        public static string GetConnectUrl()
        {
            return _connectUrl;
        }

        public static string ReferAFriendUrl { get; set; }

        public static string SmartDnsHelpUrl { get { return _serverUrl + "support/video-streaming-optimizer"; } }
        public static string SmartDnsLearnWhyUrl { get { return _serverUrl + "video-streaming-optimizer/why"; } }
        public static string SmartDnsSeeMoreUrl { get { return _serverUrl + "video-streaming-optimizer/channels"; } }
        public static string SmartDnsTestUrl { get { return _serverUrl + "video-streaming-optimizer/test"; } }
        public static string SmartDnsUnblockSitesUrl { get { return _serverUrl + "video-streaming-optimizer/sites"; } }
        public static string ContactUsUrl { get { return _serverUrl + "support/contact"; } }
        #endregion

        #region Shell
        public static void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                LogManager.TraceMessage("Can't open an empty url");
                return;
            }
            LogManager.TraceMessage("Opening url {0}", url);
            try
            {
                // Outside Windows the desktop's opener is run directly (Mono's shell start only
                // looks for it in fixed places).
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    Process.Start(url);
                else
                    Process.Start(new ProcessStartInfo("xdg-open", url) { UseShellExecute = false });
            }
            catch (Exception e)
            {
                LogManager.TraceMessage("Can't open url {0}. {1}", url, e.Message);
            }
        }

        /// <summary>
        /// Writes the text to a temporary file and opens it in Notepad.
        /// </summary>
        public static void ShowLogInNotepad(string text)
        {
            try
            {
                var fileName = Path.Combine(Path.GetTempPath(), "BrabeZaLog.txt");
                File.WriteAllText(fileName, text);
                Process.Start("notepad.exe", "\"" + fileName + "\"");
            }
            catch (Exception e)
            {
                LogManager.TraceMessage("Can't show log. {0}", e.Message);
            }
        }
        #endregion

        #region Drawing
        public static Point GetSystemDpi()
        {
            try
            {
                using (var g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return new Point((int)g.DpiX, (int)g.DpiY);
                }
            }
            catch (Exception)
            {
                return new Point(96, 96);
            }
        }

        public static GraphicsPath RoundedCornerRectangle(int x, int y, int width, int height, float radius)
        {
            var path = new GraphicsPath();
            float d = radius * 2;
            path.AddArc(x, y, d, d, 180, 90);
            path.AddArc(x + width - d, y, d, d, 270, 90);
            path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
            path.AddArc(x, y + height - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }

        public static Image ConvertImageToGrayscale(Image image)
        {
            if (image == null) return null;
            var result = new Bitmap(image.Width, image.Height);
            var matrix = new ColorMatrix(new[]
            {
                new[] { .3f, .3f, .3f, 0, 0 },
                new[] { .59f, .59f, .59f, 0, 0 },
                new[] { .11f, .11f, .11f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });
            using (var g = Graphics.FromImage(result))
            using (var attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// The address the API server sees for this client, or an empty string.
        /// </summary>
        public static string GetExternalIpAddress()
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(_apiUrl + "ip");
                request.Timeout = 5000;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd().Trim();
                }
            }
            catch (Exception e)
            {
                LogManager.TraceMessage("Can't get external ip address. {0}", e.Message);
                return string.Empty;
            }
        }
    }
}

namespace AppUtils
{
}
