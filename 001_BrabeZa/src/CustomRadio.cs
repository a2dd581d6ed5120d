using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace BrabeZa
{
  /// <summary>
  /// Owner-drawn radio button: picks one of four images from checked and hover state, draws the
  /// text 8 pixels to the right and a rounded focus frame around the text.
  /// </summary>
  public class CustomRadio : RadioButton
  {
    protected bool _hovered;//if mouse is hovered above control
    readonly Image _imageUnselected;//unselected radio
    readonly Image _imageUnselectedH;//hovered unselected radio
    readonly Image _imageSelected;//selected radio
    readonly Image _imageSelectedH;//hovered selected radio
    private IContainer components;

    #region constructors
    public CustomRadio()
      : base()
    {
      InitializeComponent();

      _hovered = false;

      //initializing images
      _imageUnselected = Resource.RadioUnselected;
      _imageUnselectedH = Resource.RadioUnselectedH;

      _imageSelected = Resource.RadioSelected;
      _imageSelectedH = Resource.RadioSelectedH;
    }
    #endregion

    #region public functions
    /// <summary>
    /// The extra 8 pixels match the gap DrawText leaves between image and text.
    /// </summary>
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      // adjust the width to fit with 8 pixel space between image and text
      base.SetBoundsCore(x, y, width != this.Width ? width + 8 : width, height, specified);
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      // The base RadioButton painting is never called; the background is painted here and
      // everything else is drawn by hand.
      Graphics g = GetGraphics(pe);

      // draw image and get width
      int imageWidth = this.DrawImage(g);

      // draw text and get anchor
      Point textAnchor = this.DrawText(g, imageWidth);

      // draw focus border
      this.DrawFocusBorder(g, textAnchor);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      _hovered = true;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      _hovered = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();

        _imageUnselected.Dispose();
        _imageUnselectedH.Dispose();
        _imageSelected.Dispose();
        _imageSelectedH.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region private functions
    private Graphics GetGraphics(PaintEventArgs pe)
    {
      // get graphics from paint event and draw background
      Graphics g = pe.Graphics;
      this.InvokePaintBackground(this, new PaintEventArgs(g, ClientRectangle));

      g.InterpolationMode = InterpolationMode.NearestNeighbor;

      return g;
    }

    private int DrawImage(Graphics g)
    {
      // determine image to show
      Image imageResource = this.Checked
        ? this._hovered ? this._imageSelectedH : this._imageSelected
        : this._hovered ? this._imageUnselectedH : this._imageUnselected;

      // draw the resource image in the center of the control
      if(imageResource != null )
      {
        // Centres vertically; a 30-pixel control with a 16-pixel image gives an offset of 7.
        int yOffsetImage = ( this.Height - imageResource.Height ) / 2;
        g.DrawImage( imageResource, new Rectangle( new Point( 0, yOffsetImage ), imageResource.Size ) );
      }

      // return width of image
      return imageResource.Width;
    }

    private Point DrawText(Graphics g, int imageWidth)
    {
      // get x anchor for drawing text
      int xTextAnchor = imageWidth + 8;

      // get y anchor for drawing text
      int yTextAnchor = (int)Math.Round((double)( this.Height - this.Font.Height ) / 2);

      // render text
      Brush textBrush = new SolidBrush( this.ForeColor );
      g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
      // GenericTypographic drops the default padding, so the text starts exactly at the anchor.
      g.DrawString( this.Text, this.Font, textBrush, xTextAnchor, yTextAnchor, StringFormat.GenericTypographic );

      return new Point( xTextAnchor, yTextAnchor );
    }

    private void DrawFocusBorder(Graphics g, Point textAnchor)
    {
      if ( this.Focused && this.Text.Length > 0 )
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // The frame starts 5 pixels left of the text, runs to the right edge of the control and is
        // one font line high.
        System.Drawing.Drawing2D.GraphicsPath path = AppUtils.RoundedCornerRectangle( textAnchor.X - 5,
          textAnchor.Y,
          this.Width - textAnchor.X,
          this.Font.Height,
          5f );
        g.DrawPath( AppUtils.FocusPen, path );
      }
    }

    private void InitializeComponent()
    {
      components = new Container();
    }
    #endregion
  }
}
