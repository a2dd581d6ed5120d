/*
 * A list-view row for one server cluster. The constructor fills in the cluster name and four
 * subitems, and each Set...Column method rewrites one subitem's text from an EMode and a value.
 * Each of those methods also stores a numeric order key (LatencyOrderNo, DownloadOrderNo,
 * SpeedIndexOrderNo) built by GetIntOrderNo or GetDoubleOrderNo. In those keys, measured values
 * stay as they are and negative result codes move to a band at 500000 or 1000000. Measuring rows
 * get 1000000 plus the original index, and waiting rows get 2000000 plus it. Negative values are
 * result codes, not measurements, and GetValueAsString renders them as letters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace BrabeZa
{
  public class ClusterListViewItem : ListViewItem
  {
    #region names, enums & constants
    public const int LatencyColumnIndex = 1;
    public const int DownloadColumnIndex = 2;
    public const int SpeedColumnIndex = 3;
    public const int ConnectColumnIndex = 4;

    /// <summary>
    /// The numeric values of Measuring (1) and Wait (2) are multiplied by 1000000 in the
    /// order-number formulas, so reordering these members changes every sort key.
    /// </summary>
    public enum EMode { Measured, Measuring, Wait, Loaded }
    #endregion

    #region private vars
    readonly System.Drawing.Font _font9 = new Font(new FontFamily("Arial"), 9);
    readonly System.Drawing.Font _font11 = new Font(new FontFamily("Arial"), 11);

    readonly int _originalIndex;//server original index, bug 5517
    #endregion

    #region constructors
    public ClusterListViewItem(ServerCluster cluster, int originalIndex)
    {
      Cluster = cluster;
      _originalIndex = originalIndex;

      // 2000000 + index is the same key GetIntOrderNo gives for EMode.Wait (2 * 1000000 + index),
      // so a new row starts among waiting rows in original order; e.g. index 7 gives 2000007 for
      // all three keys.
      LatencyOrderNo = 2000000 + _originalIndex;
      DownloadOrderNo = LatencyOrderNo;
      SpeedIndexOrderNo = LatencyOrderNo;

      ConnectEnabled = true;

      Text = String.Format("  {0}", cluster.name);
      Font = _font11;

      // Index 0 of SubItems is the item's own Text, so these four land at indices 1 to 4: the
      // first is what SetLatencyColumn overwrites, and the last, in the 9-point font, sits at
      // ConnectColumnIndex.
      ListViewSubItem connectColumn = new ListViewSubItem(this, "v") { Font = _font11 };
      ListViewSubItem loadColumn = new ListViewSubItem(this, "v") { Font = _font11 };
      ListViewSubItem rankColumn = new ListViewSubItem(this, string.Empty) { Font = _font11 };
      ListViewSubItem speedColumn = new ListViewSubItem(this, "connect") { Font = _font9 };

      SubItems.Add(connectColumn);
      SubItems.Add(loadColumn);
      SubItems.Add(rankColumn);
      SubItems.Add(speedColumn);
    }
    #endregion

    #region public properties

    public int OriginalIndex
    {
      get { return _originalIndex; }
    }

    public int LatencyOrderNo { get; private set; }
    /// <summary>
    /// Non-negative value - download speed
    /// Negative value - (1000000 + result!!!)
    /// </summary>
    public double DownloadOrderNo { get; private set; }

    /// <summary>
    /// Non-negative value - speed index name
    /// Negative value -  (1000000 + result!!!)
    /// </summary>
    public double SpeedIndexOrderNo { get; private set; }

    /// <summary>
    /// Get the statu of connect menu item.
    /// true when button should be abled.
    /// false when button should be disabled 
    /// </summary>
    public bool ConnectEnabled { get; set; }

    public ServerCluster Cluster { get; private set; }

    #endregion

    #region public functions
    /// <summary>
    /// Updates latency column
    /// </summary>
    public void SetLatencyColumn(EMode mode, int value = 0)
    {
      // The key is stored before the text switch, so sort order and displayed text change together
      // on every call.
      LatencyOrderNo = GetIntOrderNo(mode, value);

      switch (mode)
      {
        case EMode.Loaded:
          SubItems[LatencyColumnIndex].Text = GetValueAsString(value, false);
          break;

        case EMode.Measured:
          SubItems[LatencyColumnIndex].Text = GetValueAsString(value, true);
          break;

        case EMode.Measuring:
          // Measuring shows the prefix "p" followed by the value passed in, formatted with
          // AppUtils.NumberFormat.
          SubItems[LatencyColumnIndex].Text = string.Format(AppUtils.NumberFormat, "{0}{1}", "p", value);
          break;

        case EMode.Wait:
          SubItems[LatencyColumnIndex].Text = "w";
          break;
      }
    }

    /// <summary>
    /// Updates download
    /// </summary>
    public void SetDownloadColumn(EMode mode, double value = 0)
    {
      DownloadOrderNo = GetDoubleOrderNo(mode, value);

      switch (mode)
      {
        case EMode.Loaded:
          SubItems[DownloadColumnIndex].Text = GetValueAsString(value, false);
          break;

        case EMode.Measured:
          SubItems[DownloadColumnIndex].Text = GetValueAsString(value, true);
          break;

        case EMode.Measuring:
          SubItems[DownloadColumnIndex].Text = string.Format(AppUtils.NumberFormat, "{0}{1}", "p", value);
          break;

        case EMode.Wait:
          SubItems[DownloadColumnIndex].Text = "w";
          break;
      }
    }

    /// <summary>
    /// Updates speed index
    /// </summary>
    public void SetSpeedIndexColumn(EMode mode, double value = 0)
    {
      SpeedIndexOrderNo = GetDoubleOrderNo(mode, value);

      switch (mode)
      {
        case EMode.Loaded:
          SubItems[SpeedColumnIndex].Text = GetValueAsString(value, false);
          break;

        case EMode.Measured:
          SubItems[SpeedColumnIndex].Text = GetValueAsString(value, true);
          break;

        // Both modes show "w" here, but they still get different order keys from GetDoubleOrderNo
        // (1000000 versus 2000000 plus the index).
        case EMode.Measuring:
        case EMode.Wait:
          SubItems[SpeedColumnIndex].Text = "w";
          break;
      }
    }
    #endregion

    #region private functions
    /// <summary>
    /// Measured or Loaded keep a non-negative value as is and map a negative code c to 500000 - c,
    /// e.g. -2 becomes 500002. Measuring and Wait become (int)mode * 1000000 + original index, e.g.
    /// Measuring for index 3 gives 1000003.
    /// </summary>
    int GetIntOrderNo(EMode mode, int value)
    {
      return mode == EMode.Measured || mode == EMode.Loaded
        ? value < 0 ? 500000 - value : value
        : (mode == EMode.Measuring || mode == EMode.Wait) ? (int)mode * 1000000 + _originalIndex : _originalIndex;
    }

    /// <summary>
    /// Same scheme as GetIntOrderNo, but negative codes are offset from 1000000, so -3 becomes
    /// 1000003.
    /// </summary>
    double GetDoubleOrderNo(EMode mode, double value)
    {
      return mode == EMode.Measured || mode == EMode.Loaded
        ? value < 0 ? 1000000 - value : value
        : (mode == EMode.Measuring || mode == EMode.Wait) ? (int)mode * 1000000 + _originalIndex : _originalIndex;
    }

    /// <summary>
    /// Non-negative values print as "v" plus the number; -2 prints "f"; -3 prints "c" only when
    /// showCanceled is true (Measured mode) and "v" for Loaded; any other negative prints "v".
    /// </summary>
    static string GetValueAsString(int value, bool showCanceled)
    {
      return value >= 0
        ? string.Format(AppUtils.NumberFormat, "{0}{1}", "v", value)
        : value == -2
          ? "f"
          : value == -3
            ? showCanceled ? "c" : "v"
            : "v";
    }

    /// <summary>
    /// Rounds to one decimal first, e.g. 12.36 shows as v12.4, and tests for the -2 and -3 codes
    /// through Common.IsEquals rather than ==.
    /// </summary>
    static string GetValueAsString(double value, bool showCanceled)
    {
      return value >= 0
        ? string.Format(AppUtils.NumberFormat, "{0}{1}", "v", Math.Round(value, 1))
        : Common.IsEquals(value, -2)
          ? "f"
          : Common.IsEquals(value, -3)
            ? showCanceled ? "c" : "v"
            : "v";
    }
    #endregion
  }
}
