// Stand-in for the HtmlRenderer 1.x library: HtmlPanel shows its HTML Text as plain wrapped text
// (tags stripped, <br>/<p>/<li> as line breaks, entities decoded); HtmlRender.AddFontFamily keeps
// the families, which the panel does not use. Only the members BrabeZa calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace HtmlRenderer
{
    public static class HtmlRender
    {
        private static readonly List<FontFamily> Families = new List<FontFamily>();

        public static void AddFontFamily(FontFamily fontFamily)
        {
            if (fontFamily == null) throw new ArgumentNullException("fontFamily");
            Families.Add(fontFamily);
        }
    }

    public class HtmlPanel : Panel
    {
        private string _baseStylesheet;

        public HtmlPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public string BaseStylesheet
        {
            get { return _baseStylesheet; }
            set { _baseStylesheet = value; Invalidate(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        /// <summary>
        /// The text the panel draws for its HTML.
        /// </summary>
        public string PlainText
        {
            get
            {
                var html = Text ?? string.Empty;
                html = Regex.Replace(html, @"\s+", " ");
                html = Regex.Replace(html, @"<\s*(br|/p|/div|/li|/h\d)\s*/?>", "\n", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"<\s*li[^>]*>", "\u2022 ", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"<[^>]*>", string.Empty);
                return WebUtility.HtmlDecode(html).Trim();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // HTML's default text colour; the styles are not applied.
            TextRenderer.DrawText(e.Graphics, PlainText, Font, ClientRectangle, Color.Black,
                TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);
        }
    }
}
