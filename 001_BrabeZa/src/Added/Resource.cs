// Added for the build: the images, icons and font archives the screens load (Resource.resx and
// Properties/Resources.resx in the first commit, whose files are missing). The images are plain
// drawn stand-ins of the sizes the layouts expect; no font archive is shipped (mpr/mprb are
// null), so MainForm falls back to a system font family.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace BrabeZa
{
    internal static class Resource
    {
        private static readonly Dictionary<string, object> Cache = new Dictionary<string, object>();

        /// <summary>
        /// Each getter passes a name, which is also the cache key, a pixel size, a fill colour and
        /// whether to print the name on the image. For example, 100x100 is at least 12 each way and
        /// under 300 wide, so Draw gives it rounded corners of radius min(6, 100/4) = 6, then
        /// writes "BigError" in its top-left corner.
        /// </summary>
        internal static Bitmap BigError { get { return Image("BigError", 100, 100, Color.FromArgb(0xC3,0x08,0x1B), true); } }
        internal static Bitmap BigGlobe { get { return Image("BigGlobe", 133, 138, Color.FromArgb(0x1E,0x6B,0xC8), true); } }
        /// <summary>
        /// Caps 8 pixels wide fall below the 12-pixel threshold in Draw, so they take the Clear
        /// path: filled edge to edge, with no rounded corners, no transparency and no label.
        /// </summary>
        internal static Bitmap BlueMedBtnLeftD { get { return Image("BlueMedBtnLeftD", 8, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap BlueMedBtnLeftH { get { return Image("BlueMedBtnLeftH", 8, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        /// <summary>
        /// Passes the same arguments as BlueMedBtnLeftH and BlueMedBtnLeftP. The cache is keyed by
        /// name, though, so each of the three is drawn and stored as its own master bitmap.
        /// </summary>
        internal static Bitmap BlueMedBtnLeftN { get { return Image("BlueMedBtnLeftN", 8, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap BlueMedBtnLeftP { get { return Image("BlueMedBtnLeftP", 8, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap BlueMedBtnRightD { get { return Image("BlueMedBtnRightD", 8, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap BlueMedBtnRightH { get { return Image("BlueMedBtnRightH", 8, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap BlueMedBtnRightN { get { return Image("BlueMedBtnRightN", 8, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap BlueMedBtnRightP { get { return Image("BlueMedBtnRightP", 8, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        /// <summary>
        /// One-pixel-wide spans are flat fills as well. Width 1 is under 12, so the rounded path is
        /// never tried.
        /// </summary>
        internal static Bitmap BlueMedBtnSpanD { get { return Image("BlueMedBtnSpanD", 1, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap BlueMedBtnSpanH { get { return Image("BlueMedBtnSpanH", 1, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap BlueMedBtnSpanN { get { return Image("BlueMedBtnSpanN", 1, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap BlueMedBtnSpanP { get { return Image("BlueMedBtnSpanP", 1, 32, Color.FromArgb(0x1E,0x6B,0xC8), false); } }
        internal static Bitmap CfgBtnDisabled { get { return Image("CfgBtnDisabled", 32, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap CfgBtnHovered { get { return Image("CfgBtnHovered", 32, 32, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap CfgBtnNormal { get { return Image("CfgBtnNormal", 32, 32, Color.FromArgb(0x80,0x80,0x80), false); } }
        /// <summary>
        /// ColumnHeaderSpanN and ColumnHeaderSpanP pass identical arguments, so they come out pixel
        /// for pixel the same.
        /// </summary>
        internal static Bitmap ColumnHeaderSpanN { get { return Image("ColumnHeaderSpanN", 1, 24, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap ColumnHeaderSpanP { get { return Image("ColumnHeaderSpanP", 1, 24, Color.FromArgb(0x80,0x80,0x80), false); } }
        /// <summary>
        /// 70x24 takes the rounded path with radius min(6, min(70, 24)/4) = min(6, 6) = 6. Its
        /// label is drawn because the last argument is true.
        /// </summary>
        internal static Bitmap ConnectButtonD { get { return Image("ConnectButtonD", 70, 24, Color.FromArgb(0xC8,0xC8,0xC8), true); } }
        internal static Bitmap ConnectButtonH { get { return Image("ConnectButtonH", 70, 24, Color.FromArgb(0x2E,0xA0,0x43), true); } }
        internal static Bitmap ConnectButtonN { get { return Image("ConnectButtonN", 70, 24, Color.FromArgb(0x2E,0xA0,0x43), true); } }
        internal static Bitmap ConnectButtonP { get { return Image("ConnectButtonP", 70, 24, Color.FromArgb(0x2E,0xA0,0x43), true); } }
        /// <summary>
        /// 340 is not under 300, so this image and every other one 340 or more pixels wide is a
        /// flat Clear fill with square corners. The label is still written at (2, 2).
        /// </summary>
        internal static Bitmap ConnectToBestLocD { get { return Image("ConnectToBestLocD", 340, 60, Color.FromArgb(0xC8,0xC8,0xC8), true); } }
        internal static Bitmap ConnectToBestLocH { get { return Image("ConnectToBestLocH", 340, 60, Color.FromArgb(0x2E,0xA0,0x43), true); } }
        internal static Bitmap ConnectToBestLocN { get { return Image("ConnectToBestLocN", 340, 60, Color.FromArgb(0x2E,0xA0,0x43), true); } }
        internal static Bitmap ConnectToBestLocP { get { return Image("ConnectToBestLocP", 340, 60, Color.FromArgb(0x2E,0xA0,0x43), true); } }
        internal static Bitmap CyanMedBtnLeft { get { return Image("CyanMedBtnLeft", 8, 32, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        internal static Bitmap CyanMedBtnLeftH { get { return Image("CyanMedBtnLeftH", 8, 32, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        internal static Bitmap CyanMedBtnRight { get { return Image("CyanMedBtnRight", 8, 32, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        internal static Bitmap CyanMedBtnRightH { get { return Image("CyanMedBtnRightH", 8, 32, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        internal static Bitmap CyanMedBtnSpan { get { return Image("CyanMedBtnSpan", 1, 32, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        internal static Bitmap CyanMedBtnSpanH { get { return Image("CyanMedBtnSpanH", 1, 32, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        /// <summary>
        /// 753x500 is far past the 300-pixel limit, so it gets a flat fill plus the label.
        /// </summary>
        internal static Bitmap ErrPanelBack { get { return Image("ErrPanelBack", 753, 500, Color.FromArgb(0xF7,0xF7,0xF7), true); } }
        internal static Bitmap ErrPanelBack1 { get { return Image("ErrPanelBack1", 753, 500, Color.FromArgb(0xF7,0xF7,0xF7), true); } }
        internal static Bitmap FraudsterPanelBack { get { return Image("FraudsterPanelBack", 753, 500, Color.FromArgb(0xF7,0xF7,0xF7), true); } }
        internal static Bitmap GrayBtn24LeftD { get { return Image("GrayBtn24LeftD", 8, 24, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GrayBtn24LeftH { get { return Image("GrayBtn24LeftH", 8, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24LeftN { get { return Image("GrayBtn24LeftN", 8, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24LeftP { get { return Image("GrayBtn24LeftP", 8, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24RightD { get { return Image("GrayBtn24RightD", 8, 24, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GrayBtn24RightH { get { return Image("GrayBtn24RightH", 8, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24RightN { get { return Image("GrayBtn24RightN", 8, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24RightP { get { return Image("GrayBtn24RightP", 8, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24SpanD { get { return Image("GrayBtn24SpanD", 1, 24, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GrayBtn24SpanH { get { return Image("GrayBtn24SpanH", 1, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24SpanN { get { return Image("GrayBtn24SpanN", 1, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtn24SpanP { get { return Image("GrayBtn24SpanP", 1, 24, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtnLeft { get { return Image("GrayBtnLeft", 8, 36, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtnLeftH { get { return Image("GrayBtnLeftH", 8, 36, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtnRight { get { return Image("GrayBtnRight", 8, 36, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtnRightH { get { return Image("GrayBtnRightH", 8, 36, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtnSpan { get { return Image("GrayBtnSpan", 1, 36, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayBtnSpanH { get { return Image("GrayBtnSpanH", 1, 36, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayMedBtnLeft { get { return Image("GrayMedBtnLeft", 8, 32, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayMedBtnLeftH { get { return Image("GrayMedBtnLeftH", 8, 32, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayMedBtnRight { get { return Image("GrayMedBtnRight", 8, 32, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayMedBtnRightH { get { return Image("GrayMedBtnRightH", 8, 32, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayMedBtnSpan { get { return Image("GrayMedBtnSpan", 1, 32, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GrayMedBtnSpanH { get { return Image("GrayMedBtnSpanH", 1, 32, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap GreenBtnLeft { get { return Image("GreenBtnLeft", 8, 36, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenBtnLeftD { get { return Image("GreenBtnLeftD", 8, 36, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GreenBtnLeftH { get { return Image("GreenBtnLeftH", 8, 36, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenBtnRight { get { return Image("GreenBtnRight", 8, 36, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenBtnRightD { get { return Image("GreenBtnRightD", 8, 36, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GreenBtnRightH { get { return Image("GreenBtnRightH", 8, 36, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenBtnSpan { get { return Image("GreenBtnSpan", 1, 36, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenBtnSpanD { get { return Image("GreenBtnSpanD", 1, 36, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GreenBtnSpanH { get { return Image("GreenBtnSpanH", 1, 36, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenMedBtnLeft { get { return Image("GreenMedBtnLeft", 8, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenMedBtnLeftD { get { return Image("GreenMedBtnLeftD", 8, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GreenMedBtnLeftH { get { return Image("GreenMedBtnLeftH", 8, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenMedBtnRight { get { return Image("GreenMedBtnRight", 8, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenMedBtnRightD { get { return Image("GreenMedBtnRightD", 8, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GreenMedBtnRightH { get { return Image("GreenMedBtnRightH", 8, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenMedBtnSpan { get { return Image("GreenMedBtnSpan", 1, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenMedBtnSpanD { get { return Image("GreenMedBtnSpanD", 1, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap GreenMedBtnSpanH { get { return Image("GreenMedBtnSpanH", 1, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenSmallBtnLeft { get { return Image("GreenSmallBtnLeft", 8, 24, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenSmallBtnLeftH { get { return Image("GreenSmallBtnLeftH", 8, 24, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenSmallBtnRight { get { return Image("GreenSmallBtnRight", 8, 24, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenSmallBtnRightH { get { return Image("GreenSmallBtnRightH", 8, 24, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenSmallBtnSpan { get { return Image("GreenSmallBtnSpan", 1, 24, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap GreenSmallBtnSpanH { get { return Image("GreenSmallBtnSpanH", 1, 24, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        /// <summary>
        /// 16x16 takes the rounded path with radius min(6, 16/4) = 4, leaving its four corners
        /// transparent.
        /// </summary>
        internal static Bitmap LeftArrow { get { return Image("LeftArrow", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap ProgressBackLeft { get { return Image("ProgressBackLeft", 6, 32, Color.FromArgb(0xD8,0xD8,0xD8), false); } }
        internal static Bitmap ProgressBackLeft2 { get { return Image("ProgressBackLeft2", 6, 32, Color.FromArgb(0xD8,0xD8,0xD8), false); } }
        internal static Bitmap ProgressBackRight { get { return Image("ProgressBackRight", 6, 32, Color.FromArgb(0xD8,0xD8,0xD8), false); } }
        internal static Bitmap ProgressBackRight2 { get { return Image("ProgressBackRight2", 6, 32, Color.FromArgb(0xD8,0xD8,0xD8), false); } }
        internal static Bitmap ProgressBackSpan { get { return Image("ProgressBackSpan", 1, 32, Color.FromArgb(0xD8,0xD8,0xD8), false); } }
        internal static Bitmap ProgressBackSpan2 { get { return Image("ProgressBackSpan2", 1, 32, Color.FromArgb(0xD8,0xD8,0xD8), false); } }
        internal static Bitmap ProgressFill { get { return Image("ProgressFill", 1, 32, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap RadioSelected { get { return Image("RadioSelected", 16, 16, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap RadioSelectedH { get { return Image("RadioSelectedH", 16, 16, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        internal static Bitmap RadioUnselected { get { return Image("RadioUnselected", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap RadioUnselectedH { get { return Image("RadioUnselectedH", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap RedBtnLeft { get { return Image("RedBtnLeft", 8, 36, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedBtnLeftH { get { return Image("RedBtnLeftH", 8, 36, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedBtnRight { get { return Image("RedBtnRight", 8, 36, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedBtnRightH { get { return Image("RedBtnRightH", 8, 36, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedBtnSpan { get { return Image("RedBtnSpan", 1, 36, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedBtnSpanH { get { return Image("RedBtnSpanH", 1, 36, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnLeftD { get { return Image("RedMedBtnLeftD", 8, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap RedMedBtnLeftH { get { return Image("RedMedBtnLeftH", 8, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnLeftN { get { return Image("RedMedBtnLeftN", 8, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnLeftP { get { return Image("RedMedBtnLeftP", 8, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnRightD { get { return Image("RedMedBtnRightD", 8, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap RedMedBtnRightH { get { return Image("RedMedBtnRightH", 8, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnRightN { get { return Image("RedMedBtnRightN", 8, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnRightP { get { return Image("RedMedBtnRightP", 8, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnSpanD { get { return Image("RedMedBtnSpanD", 1, 32, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap RedMedBtnSpanH { get { return Image("RedMedBtnSpanH", 1, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnSpanN { get { return Image("RedMedBtnSpanN", 1, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap RedMedBtnSpanP { get { return Image("RedMedBtnSpanP", 1, 32, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap SaveLogIcon { get { return Image("SaveLogIcon", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap Screen { get { return Image("Screen", 58, 50, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap ShowLogIcon { get { return Image("ShowLogIcon", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        /// <summary>
        /// Height 4 is under 12, so this is a flat fill whatever its width. ThumbSpanTop and
        /// ThumbSpanBottom, at 1 pixel high, take the same path.
        /// </summary>
        internal static Bitmap ThumbBottom { get { return Image("ThumbBottom", 16, 4, Color.FromArgb(0x90,0x90,0x90), false); } }
        internal static Bitmap ThumbMiddle { get { return Image("ThumbMiddle", 16, 8, Color.FromArgb(0x90,0x90,0x90), false); } }
        internal static Bitmap ThumbSpanBottom { get { return Image("ThumbSpanBottom", 16, 1, Color.FromArgb(0x90,0x90,0x90), false); } }
        internal static Bitmap ThumbSpanTop { get { return Image("ThumbSpanTop", 16, 1, Color.FromArgb(0x90,0x90,0x90), false); } }
        internal static Bitmap ThumbTop { get { return Image("ThumbTop", 16, 4, Color.FromArgb(0x90,0x90,0x90), false); } }
        internal static Bitmap allHovered { get { return Image("allHovered", 170, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap allNormal { get { return Image("allNormal", 170, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap allSelected { get { return Image("allSelected", 170, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        /// <summary>
        /// 383 wide is past the 300 limit, so this is a flat fill with its name printed on it.
        /// </summary>
        internal static Bitmap backgorund1 { get { return Image("backgorund1", 383, 357, Color.FromArgb(0xEE,0xEE,0xEE), true); } }
        /// <summary>
        /// Draw matches this exact name string, including its spelling, to paint a 60-row band
        /// across the top. Changing the string passed here would drop the band.
        /// </summary>
        internal static Bitmap backgorund3 { get { return Image("backgorund3", 753, 622, Color.FromArgb(0xEE,0xEE,0xEE), true); } }
        internal static Bitmap connectedBack { get { return Image("connectedBack", 753, 500, Color.FromArgb(0xF7,0xF7,0xF7), true); } }
        internal static Bitmap connglobe { get { return Image("connglobe", 133, 138, Color.FromArgb(0x1E,0x6B,0xC8), true); } }
        internal static Bitmap downarrow { get { return Image("downarrow", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap facebookButton { get { return Image("facebookButton", 80, 24, Color.FromArgb(0x3B,0x59,0x98), true); } }
        internal static Bitmap facebookButtonH { get { return Image("facebookButtonH", 80, 24, Color.FromArgb(0x3B,0x59,0x98), true); } }
        internal static Bitmap facebookButtonP { get { return Image("facebookButtonP", 80, 24, Color.FromArgb(0x3B,0x59,0x98), true); } }
        internal static Bitmap facebookDisabled { get { return Image("facebookDisabled", 80, 24, Color.FromArgb(0xC8,0xC8,0xC8), true); } }
        /// <summary>
        /// 64x64 gets radius min(6, 64/4 = 16), which caps at 6.
        /// </summary>
        internal static Bitmap keyLock { get { return Image("keyLock", 64, 64, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap learnHowButton { get { return Image("learnHowButton", 120, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap learnHowButtonH { get { return Image("learnHowButtonH", 120, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap learnHowButtonP { get { return Image("learnHowButtonP", 120, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap locationsLabel { get { return Image("locationsLabel", 150, 20, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap newVersion { get { return Image("newVersion", 150, 20, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap notConnectedStatus { get { return Image("notConnectedStatus", 220, 40, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap recent2 { get { return Image("recent2", 340, 130, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap recomHovered { get { return Image("recomHovered", 170, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap recomNormal { get { return Image("recomNormal", 170, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap recomSelected { get { return Image("recomSelected", 170, 30, Color.FromArgb(0x80,0x80,0x80), true); } }
        internal static Bitmap referFriends { get { return Image("referFriends", 170, 32, Color.FromArgb(0x80,0x80,0x80), true); } }
        /// <summary>
        /// 32x32 gets radius min(6, 32/4 = 8) = 6, and no label because the flag is false.
        /// </summary>
        internal static Bitmap roller { get { return Image("roller", 32, 32, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap stb_disabled { get { return Image("stb_disabled", 110, 60, Color.FromArgb(0xC8,0xC8,0xC8), true); } }
        internal static Bitmap stb_disabledl2 { get { return Image("stb_disabledl2", 110, 60, Color.FromArgb(0xC8,0xC8,0xC8), true); } }
        internal static Bitmap stb_hovered { get { return Image("stb_hovered", 110, 60, Color.FromArgb(0x1E,0x6B,0xC8), true); } }
        internal static Bitmap stb_normal { get { return Image("stb_normal", 110, 60, Color.FromArgb(0x1E,0x6B,0xC8), true); } }
        internal static Bitmap stb_pressed { get { return Image("stb_pressed", 110, 60, Color.FromArgb(0x1E,0x6B,0xC8), true); } }
        internal static Bitmap uparrow { get { return Image("uparrow", 16, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        internal static Bitmap us { get { return Image("us", 24, 16, Color.FromArgb(0x80,0x80,0x80), false); } }
        /// <summary>
        /// Width 2 is under 12, so this 440-pixel-tall strip is one flat fill.
        /// </summary>
        internal static Bitmap verticalSeparator { get { return Image("verticalSeparator", 2, 440, Color.FromArgb(0x80,0x80,0x80), false); } }
        /// <summary>
        /// Icons skip the cache: each read of any of these six properties builds a new 32x32 Icon
        /// through IconOf, so every caller gets its own object.
        /// </summary>
        internal static Icon brabeza_small { get { return IconOf("brabeza_small", Color.FromArgb(0xC3,0x08,0x1B)); } }
        internal static Icon connected { get { return IconOf("connected", Color.FromArgb(0x2E,0xA0,0x43)); } }
        internal static Icon connected_new { get { return IconOf("connected_new", Color.FromArgb(0x2E,0xA0,0x43)); } }
        internal static Icon disconnected { get { return IconOf("disconnected", Color.FromArgb(0xC3,0x08,0x1B)); } }
        internal static Icon disconnected_new { get { return IconOf("disconnected_new", Color.FromArgb(0xC3,0x08,0x1B)); } }
        internal static Icon smart_dns { get { return IconOf("smart_dns", Color.FromArgb(0x1B,0xA8,0xC0)); } }

        /// <summary>
        /// The zipped regular and bold font files; not shipped with this build.
        /// </summary>
        internal static byte[] mpr { get { return null; } }
        /// <summary>
        /// Like mpr, this returns null on every read, so any code unpacking the font archives has
        /// to check for null first.
        /// </summary>
        internal static byte[] mprb { get { return null; } }

        /// <summary>
        /// Each call returns a new copy, as a ResourceManager does.
        /// </summary>
        internal static Bitmap Image(string name, int width, int height, Color color, bool label)
        {
            // Holds the shared master bitmap; only copies of it ever leave this method.
            Bitmap image;
            // Lookup and insertion sit under one lock. Two first calls for the same name therefore
            // draw it only once: the second waits and then finds the stored entry.
            lock (Cache)
            {
                object cached;
                // Only the first call for a name draws. Any later call with that name gets the
                // stored master, even if it passes a different size, colour or label flag.
                if (!Cache.TryGetValue(name, out cached))
                {
                    // The freshly drawn bitmap is stored and also kept in cached, so the cast
                    // below handles both the new and the found case.
                    Cache[name] = cached = Draw(name, width, height, color, label);
                }
                image = (Bitmap)cached;
            }
            // The copy is taken under a lock on the master itself, because System.Drawing bitmaps
            // do not support use from two threads at once. Two callers copying the same image are
            // therefore serialised.
            lock (image)
            {
                // new Bitmap(Image) draws the master into a separate bitmap, so the caller may
                // dispose or paint on the result without touching the cached master.
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Paints one master image: a rounded or flat colour fill, an optional title band, and an
        /// optional faint label with the name.
        /// </summary>
        private static Bitmap Draw(string name, int width, int height, Color color, bool label)
        {
            // new Bitmap(width, height) starts as 32-bit ARGB with every pixel transparent, so the
            // corners left outside the rounded path stay see-through.
            var image = new Bitmap(width, height);
            using (var g = Graphics.FromImage(image))
            {
                // Anti-aliasing softens both the curved path edges and the label text.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // The rounded shape is used only when both sides are at least 12 and the width is
                // under 300. For example, 70x24 and 120x120 pass; 8x32, 340x60 and 753x500 fall to
                // Clear.
                if (width >= 12 && height >= 12 && width < 300)
                {
                    // The rectangle runs from 0 to width-1 and from 0 to height-1, the last pixel
                    // indices. The radius is a quarter of the shorter side, capped at 6, so 28x28
                    // gets min(6, 7) = 6.
                    using (var brush = new SolidBrush(color))
                    using (var path = AppUtils.RoundedCornerRectangle(0, 0, width - 1, height - 1, Math.Min(6, Math.Min(width, height) / 4f)))
                    {
                        // Only the pixels inside the path are painted; the rest keep the
                        // transparent start value.
                        g.FillPath(brush, path);
                    }
                }
                else
                {
                    // Clear overwrites every pixel, alpha included, so narrow, short or wide
                    // images are fully opaque rectangles.
                    g.Clear(color);
                }
                // An exact, case-sensitive string test, so only this one name gets the band.
                if (name == "backgorund3")
                {
                    // The main window's dark title band, under the per-user message.
                    using (var band = new SolidBrush(Color.FromArgb(0x2B, 0x2B, 0x33)))
                    {
                        // The band covers the full width and the top 60 rows. It is drawn after
                        // the base fill, so it sits on top of it, and before the label, so the
                        // label lands on the band.
                        g.FillRectangle(band, 0, 0, width, 60);
                    }
                }
                // Images built with label false get no text at all, whatever their size.
                if (label)
                {
                    // The label contrasts with the fill colour: brightness over 0.6 gives black
                    // text, otherwise white, both at alpha 90 of 255. For example, grey F7 has
                    // brightness about 0.97 and gets dark text; colour (C3, 08, 1B) has brightness
                    // (195 + 8) / 2 / 255 ≈ 0.40 and gets light text.
                    using (var font = new Font(FontFamily.GenericSansSerif, 7f))
                    using (var brush = new SolidBrush(color.GetBrightness() > 0.6f ? Color.FromArgb(90, 0, 0, 0) : Color.FromArgb(90, 255, 255, 255)))
                    {
                        // The text starts at (2, 2) and is not wrapped, so on small images the
                        // bitmap edge cuts it off.
                        g.DrawString(name, font, brush, 2, 2);
                    }
                }
            }
            // The new bitmap is owned by the cache from here on. Image hands out only copies of
            // it.
            return image;
        }

        /// <summary>
        /// A 32x32 icon of one colour (written as an .ico in memory, which Mono's Icon reads).
        /// </summary>
        internal static Icon IconOf(string name, Color color)
        {
            // Every header field and loop bound below is derived from this size, and the ICO entry
            // stores it in a single byte, so it must stay 255 or less.
            const int size = 32;
            // The stream is not closed here; it is handed to the Icon constructor as the source it
            // reads from.
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // Each AND-mask row is padded to a whole 32-bit word: 4 * ((32 + 31) / 32) = 4 bytes
            // per row.
            int maskStride = 4 * ((size + 31) / 32);
            // The image block is a 40-byte BITMAPINFOHEADER, then 32*32*4 = 4096 colour bytes,
            // then 4*32 = 128 mask bytes, for 4264 bytes in all.
            int imageSize = 40 + size * size * 4 + maskStride * size;
            // ICONDIR header: reserved 0, type 1 meaning an icon, and a count of one image.
            w.Write((short)0); w.Write((short)1); w.Write((short)1);
            // ICONDIRENTRY: width and height as single bytes, then a palette count of 0 (no
            // palette) and a reserved 0.
            w.Write((byte)size); w.Write((byte)size); w.Write((byte)0); w.Write((byte)0);
            // The entry then gives 1 plane, 32 bits per pixel, the 4264-byte block length, and
            // offset 22: the 6-byte ICONDIR plus this 16-byte entry.
            w.Write((short)1); w.Write((short)32); w.Write(imageSize); w.Write(22);
            // BITMAPINFOHEADER: header size 40, then the width. The height is doubled because an
            // ICO bitmap counts the colour rows and the mask rows together: 64 for a 32-pixel
            // icon. After that come 1 plane and 32 bits per pixel.
            w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32);
            // Compression 0 (uncompressed RGB) and an image size of 4096 bytes; the two resolution
            // fields and the two palette counts are all zero.
            w.Write(0); w.Write(size * size * 4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            // Rows are written bottom-up, as in a BMP, so y starts at 31. The circle is symmetric,
            // so the order does not change the picture.
            for (int y = size - 1; y >= 0; y--)
            {
                for (int x = 0; x < size; x++)
                {
                    // Offsets from the centre run from -16 to 15 on each axis.
                    int dx = x - size / 2, dy = y - size / 2;
                    // A pixel is opaque when it lies within radius 15 of the centre. For example,
                    // corner (0,0) gives 256 + 256 = 512 > 225, so it is transparent; (1,16) gives
                    // exactly 225, so it is inside; the centre (16,16) gives 0.
                    bool inside = dx * dx + dy * dy <= (size / 2 - 1) * (size / 2 - 1);
                    // Each pixel is written as B, G, R, A. The colour is the same everywhere, so
                    // only the alpha byte, 255 or 0, shapes the circle.
                    w.Write(color.B); w.Write(color.G); w.Write(color.R); w.Write((byte)(inside ? 255 : 0));
                }
            }
            // The AND mask is written as zero bytes, so no pixel is masked out and the 32-bit
            // alpha alone decides what shows.
            w.Write(new byte[maskStride * size]);
            // The stream is rewound so the Icon constructor reads from the ICONDIR at byte 0.
            ms.Position = 0;
            return new Icon(ms);
        }
    }
}

namespace BrabeZa.Properties
{
    /// <summary>
    /// Goes through the same Resource.Image and the same name-keyed Cache as Resource. A name used
    /// in both classes would return whichever image was drawn first.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 120x120 gets radius min(6, 30) = 6. The label flag is false, so no name is printed.
        /// </summary>
        internal static Bitmap SmartDnsDisabledImage { get { return Resource.Image("SmartDnsDisabledImage", 120, 120, Color.FromArgb(0xC3,0x08,0x1B), false); } }
        internal static Bitmap SmartDnsEnabledImage { get { return Resource.Image("SmartDnsEnabledImage", 120, 120, Color.FromArgb(0x2E,0xA0,0x43), false); } }
        /// <summary>
        /// 700 wide and 2 high fails both the width and the height test, so this is a flat two-row
        /// strip.
        /// </summary>
        internal static Bitmap SmartDnsInfoHrImage { get { return Resource.Image("SmartDnsInfoHrImage", 700, 2, Color.FromArgb(0xB0,0xB0,0xB0), false); } }
        internal static Bitmap VSO_Benefits_Icon_28x28 { get { return Resource.Image("VSO_Benefits_Icon_28x28", 28, 28, Color.FromArgb(0x1B,0xA8,0xC0), false); } }
        /// <summary>
        /// 340x36 fails the under-300 width test, so these s_ images are flat fills with no label.
        /// They differ only in colour: hovered lighter, pressed darker than normal.
        /// </summary>
        internal static Bitmap s_normal { get { return Resource.Image("s_normal", 340, 36, Color.FromArgb(0xE8,0xE8,0xE8), false); } }
        internal static Bitmap s_hovered { get { return Resource.Image("s_hovered", 340, 36, Color.FromArgb(0xF4,0xF4,0xF4), false); } }
        internal static Bitmap s_pressed { get { return Resource.Image("s_pressed", 340, 36, Color.FromArgb(0xD0,0xD0,0xD0), false); } }
        internal static Bitmap s_disabled { get { return Resource.Image("s_disabled", 340, 36, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        internal static Bitmap s_disabledl2 { get { return Resource.Image("s_disabledl2", 340, 36, Color.FromArgb(0xC8,0xC8,0xC8), false); } }
        /// <summary>
        /// 28x28 gets radius min(6, 28/4 = 7) = 6.
        /// </summary>
        internal static Bitmap SmartDnsIcon { get { return Resource.Image("SmartDnsIcon", 28, 28, Color.FromArgb(0x1B, 0xA8, 0xC0), false); } }
    }
}
