using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Linq;

namespace BrabeZa
{
  //bug 4598 
  //to prevent any non-VPN connections
  public class RouteTableManager
  {
    /// <summary>
    /// These are a snapshot from construction time: the defaults restored on disconnect are these,
    /// not whatever the table holds then, so the manager has to be created while the original
    /// default routes are present.
    /// </summary>
    readonly Route[] _existingRoutes;//existing routes
    readonly Route[] _defaultRoutes;//default (0.0.0.0) routes
    readonly Route[] _localRouteTemplates;//templates for creating local routes
    readonly Route[] _localRoutes;//local (standard ranges) route list

    public event EventHandler<RouteTableErrorEventArgs> RouteTableFailed;

    #region public functions
    /// <summary>
    /// Default constructor
    /// </summary>
    public RouteTableManager()
    {
      //standard private ranges list
      string[] ranges = { "172.16.0.0", "192.168.0.0" };
      string[] masks = { "255.240.0.0", "255.255.0.0" };

      List<Route> localList = new List<Route>();
      _existingRoutes = RouteTable.Routes;//getting existing routes
      _defaultRoutes = _existingRoutes.Where(r => r.DestIp.ToString() == "0.0.0.0").ToArray(); //getting default routes
      // Each template copies a default route's gateway, interface, type, protocol, age and metric;
      // its Loopback destination and mask are replaced by the Route(destIp, mask, template)
      // constructor below.
      _localRouteTemplates = _existingRoutes.Where(r => r.DestIp.ToString() == "0.0.0.0")
        .Select(r => new Route(r.Gateway, r.NicIndex, r.Type, r.Protocol, r.Age, r.Metric)).ToArray(); ;//getting templares for creating new routes

      //preparing list of routes for setting default routes to local
      for (int indx = 0; indx < ranges.GetLength(0); indx++)
      {
        // Produces ranges × default routes entries: with two default routes there are 2 × 2 = 4
        // local routes, one per range per gateway.
        for (int tIndx = 0; tIndx < _localRouteTemplates.GetLength(0); tIndx++)
        {
          IPAddress range, mask;
          IPAddress.TryParse(ranges[indx], out range);
          IPAddress.TryParse(masks[indx], out mask);
          ((List<Route>)localList).Add(new Route(range, mask, _localRouteTemplates[tIndx]));
        }
      }
      _localRoutes = localList.ToArray();
    }



    /// <summary>
    /// Init default routes on VPN connect
    /// </summary>
    public void InitSpecialRoutesOnVpnConnect(bool addLocalRoutes)
    {
      // b1 and b2 are true when errors occurred, not on success; b2 stays false when local routes
      // are not requested.
      bool b2 = false;//b2 - if errors has happened while trying to add local routes

      // Default routes are removed before the range routes are added, so the range routes end up
      // as the only non-VPN paths through the original gateways.
      bool b1 = RemoveDefaultRoutes();//b1 - if errors has happened while removing default (0.0.0.0) routes

      if (addLocalRoutes)//if "use local networks" is set
        b2 = AddLocalRoutes();

      if (b1 && b2) AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is not turned on because " +
        "errors occured while default routes are removed and special local routes are added");
      else if (b2) AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is not turned on because " +
        "errors occured while special local routes are added");
      else if (b1) AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is not turned on because " +
        "errors occured while default routes are removed");
      else AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is turned on");
    }

    /// <summary>
    /// Restore default routes
    /// </summary>
    public void InitSpecialRoutesOnVpnDisconnect()
    {
      // Range routes are removed before the defaults are restored. Removal is attempted even if
      // they were never added; RouteTable.DeleteRoute returns early for rows not in the table, so
      // that only costs a lookup.
      bool b2 = RemoveLocalRoutes();
      bool b1 = RestoreDefaultRoutes();

      if (b1 && b2) AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is not turned off because " +
        "errors occured while special local routes are removed and default routes are restored");
      else if (b2) AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is not turned off because " +
        "errors occured while special local routes are removed");
      else if (b1) AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is not turned off because " +
        "errors occured while default routes are restored");
      else AppUtils.LogManager.LogCommonAndTraceMessage("\"Prevent Non-VPN connections\" feature is turned off");
    }
    #endregion

    #region private functions
    /// <summary>
    /// Remove default route table records
    /// </summary>
    bool RemoveDefaultRoutes()
    {
      // Returns true when at least one deletion threw. It keeps going past failures so every
      // remaining route is still attempted, and each failure is reported with that route's
      // ToString text.
      int errorCount = 0;//how many errors occured

      //clearing default routes
      if (_defaultRoutes != null)
      {
        for (int indx = 0; indx < _defaultRoutes.GetLength(0); indx++)
        {
          try
          {
            RouteTable.DeleteRoute(_defaultRoutes[indx]);
          }
          catch (Exception e)
          {
            errorCount++;
            if (RouteTableFailed != null) RouteTableFailed(this, new RouteTableErrorEventArgs(
              string.Format("{0} ({1})", e.Message, _defaultRoutes[indx])));
          }
        }
      }

      return errorCount > 0;
    }

    /// <summary>
    /// Restore default route table records
    /// </summary>
    bool RestoreDefaultRoutes()
    {
      // Same error-counting pattern as RemoveDefaultRoutes, re-adding the snapshot; AddRoute skips
      // rows that are already present, so a default that was never removed is not duplicated.
      int errorCount = 0;//how many errors occured

      //restoring default routes
      if (_defaultRoutes != null)
      {
        for (int indx = 0; indx < _defaultRoutes.GetLength(0); indx++)
        {
          try
          {
            RouteTable.AddRoute(_defaultRoutes[indx]);
          }
          catch (Exception e)
          {
            errorCount++;
            if (RouteTableFailed != null) RouteTableFailed(this, new RouteTableErrorEventArgs(
              string.Format("{0} ({1})", e.Message, _defaultRoutes[indx])));
          }
        }
      }

      return errorCount > 0;
    }

    /// <summary>
    /// Adds routes to standard ("local") network ranges
    /// </summary>
    bool AddLocalRoutes()
    {
      // Same error-counting pattern; true means at least one range route failed to be added.
      int errorCount = 0;//how many errors occured

      //adding routes to "local" ranges
      if (_localRoutes != null)
      {
        for (int indx = 0; indx < _localRoutes.GetLength(0); indx++)
        {
          try
          {
            RouteTable.AddRoute(_localRoutes[indx]);
          }
          catch (Exception e)
          {
            errorCount++;
            if (RouteTableFailed != null) RouteTableFailed(this, new RouteTableErrorEventArgs(
              string.Format("{0} ({1})", e.Message, _localRoutes[indx])));
          }
        }
      }

      return errorCount > 0;
    }
    /// <summary>
    /// Remove routes to standard ("local") network ranges
    /// </summary>

    bool RemoveLocalRoutes()
    {
      // Same error-counting pattern; true means at least one range route failed to be deleted.
      int errorCount = 0;//how many errors occured
      //removing routes to "local" ranges
      if (_localRoutes != null)
      {
        for (int indx = 0; indx < _localRoutes.GetLength(0); indx++)
        {
          try
          {
            RouteTable.DeleteRoute(_localRoutes[indx]);
          }
          catch (Exception e)
          {
            errorCount++;
            if (RouteTableFailed != null) RouteTableFailed(this, new RouteTableErrorEventArgs(
              string.Format("{0} ({1})", e.Message, _localRoutes[indx])));
          }
        }
      }
      return errorCount > 0;
    }
    #endregion
  }

  //bug 4598 
  //to prevent any non-VPN connections
  public class RouteTable
  {
    /// <summary>
    /// Win32 IP Helper calls; CreateIpForwardEntry and DeleteIpForwardEntry return 0 (NO_ERROR) on
    /// success, which AddRoute and DeleteRoute test.
    /// </summary>
    [DllImport("iphlpapi", CharSet = CharSet.Auto)]
    public static extern int GetIpForwardTable(IntPtr pIpForwardTable, ref int pdwSize, bool bOrder);

    [DllImport("iphlpapi", CharSet = CharSet.Auto)]
    public static extern int CreateIpForwardEntry(ref Ipforwardrow pRoute);

    [DllImport("iphlpapi", CharSet = CharSet.Auto)]
    public static extern int DeleteIpForwardEntry(ref Ipforwardrow pRoute);

    /// <summary>
    /// Mirrors the native table header: an entry count followed by rows. SizeConst = 1 only fixes
    /// the marshaled array size; ReadRouteTable replaces Table with every row read by hand.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), ComVisible(false)]
    internal struct IpForwardTable
    {
      public uint Size;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
      public Ipforwardrow[] Table;
    }

    /// <summary>
    /// Gets all existing routes
    /// </summary>
    public static Route[] Routes
    {
      get
      {
        List<Route> rows = new List<Route>();

        IntPtr ptrTable = IntPtr.Zero;
        int routesDeclaration = 0;
        // The first call, with a null buffer and size 0, only reports the required byte count in
        // routesDeclaration; the second call fills a buffer allocated to that size. true asks for
        // a sorted table.
        GetIpForwardTable(ptrTable, ref routesDeclaration, true);

        ptrTable = Marshal.AllocHGlobal(routesDeclaration);
        GetIpForwardTable(ptrTable, ref routesDeclaration, true);

        IpForwardTable routes = ReadRouteTable(ptrTable);
        // Freed right after ReadRouteTable copies every row into managed structs, so the returned
        // routes hold no reference to the buffer.
        Marshal.FreeHGlobal(ptrTable);

        Array.ForEach(routes.Table, r => rows.Add(new Route(r)));

        return rows.ToArray();
      }
    }

    /// <summary>
    /// Rereads the whole table through Routes for the duplicate check. Route.IsEquals compares only
    /// destination, mask, gateway and interface, so a row matching those four counts as present
    /// even if its metric differs.
    /// </summary>
    public static void AddRoute(Route row) //add new route to route table
    {
      // abort in case the route table row is already there
      Route existingRow = Routes.FirstOrDefault(r => r.IsEquals(row));
      if (existingRow != null) return;

      Ipforwardrow structRow = row.GetRowStruct();
      int result = CreateIpForwardEntry(ref structRow);

      // error occured
      if (result != 0) throw new ApplicationException("Error occured while creating new route table entry");
    }

    /// <summary>
    /// Uses the same four-field lookup as AddRoute; a route not found in the current table is
    /// silently skipped rather than reported.
    /// </summary>
    public static void DeleteRoute(Route row) //delete route from route table
    {
      // abort in case the route table row is not listed
      Route existingRow = Routes.FirstOrDefault(r => r.IsEquals(row));
      if (existingRow == null) return;

      Ipforwardrow structRow = row.GetRowStruct();
      int result = DeleteIpForwardEntry(ref structRow);

      // error occured
      if (result != 0) throw new ApplicationException("Error occured while deleting route table entry");
    }

    static IpForwardTable ReadRouteTable(IntPtr tablePtr)
    {
      IpForwardTable table = (IpForwardTable)Marshal.PtrToStructure(tablePtr, typeof(IpForwardTable));
      Ipforwardrow[] rows = new Ipforwardrow[table.Size];

      // Rows start right after the 4-byte entry count, found with Marshal.SizeOf(table.Size), and
      // are read one Ipforwardrow size apart; e.g. with 3 entries and row size s they sit at
      // offsets 4, 4 + s and 4 + 2s.
      IntPtr currentPtr = new IntPtr(tablePtr.ToInt64() + Marshal.SizeOf(table.Size));

      for (int i = 0; i < table.Size; ++i)
      {
        rows[i] = (Ipforwardrow)Marshal.PtrToStructure(currentPtr, typeof(Ipforwardrow));
        currentPtr = new IntPtr(currentPtr.ToInt64() + Marshal.SizeOf(typeof(Ipforwardrow)));
      }

      table.Table = rows;
      return table;
    }
  }

  //bug 4598 
  //to prevent any non-VPN connections
  /// <summary>
  /// Wraps IPROUTE_ row
  /// </summary>
  public class Route
  {
    public IPAddress DestIp { get; private set; }
    public IPAddress SubnetMask { get; private set; }
    public IPAddress Gateway { get; private set; }
    public int NicIndex { get; private set; }
    public RouteTableRowType Type { get; private set; }
    public RouteTableRowProtocol Protocol { get; private set; }
    public int Age { get; private set; }
    public int Metric { get; private set; }

    public Route(Ipforwardrow rtRow)
    {
      // Addresses come from the row's uint fields through the long constructor; GetRowStruct casts
      // IPAddress.Address back to uint, so a row read and written again keeps the same field
      // values.
      DestIp = new IPAddress(rtRow.dwForwardDest);
      SubnetMask = new IPAddress(rtRow.dwForwardMask);
      Gateway = new IPAddress(rtRow.dwForwardNextHop);
      NicIndex = (int)rtRow.dwForwardIfIndex;
      Type = (RouteTableRowType)rtRow.dwForwardType;
      Protocol = (RouteTableRowProtocol)rtRow.dwForwardProto;
      Age = (int)rtRow.dwForwardAge;
      Metric = (int)rtRow.dwForwardMetric1;
    }

    /// <summary>
    /// Destination and mask default to Loopback; the three-argument constructor chains here and
    /// then overwrites both.
    /// </summary>
    public Route(IPAddress gateway, int nicIndex, RouteTableRowType type, RouteTableRowProtocol protocol, int age, int metric)
    {
      DestIp = IPAddress.Loopback;
      SubnetMask = IPAddress.Loopback;
      Gateway = gateway;
      NicIndex = nicIndex;
      Type = type;
      Protocol = protocol;
      Age = age;
      Metric = metric;
    }
    public Route(IPAddress destIp, IPAddress subnetMask, Route template)
      : this(template.Gateway, template.NicIndex, template.Type, template.Protocol, template.Age, template.Metric)
    {
      DestIp = destIp;
      SubnetMask = subnetMask;
    }

    public Ipforwardrow GetRowStruct()
    {
      Ipforwardrow row = new Ipforwardrow()
      {
        dwForwardDest = (uint)DestIp.Address,
        dwForwardMask = (uint)SubnetMask.Address,
        dwForwardNextHop = (uint)Gateway.Address,
        dwForwardIfIndex = (uint)NicIndex,
        dwForwardType = (uint)Type,
        dwForwardProto = (uint)Protocol,
        dwForwardAge = (uint)Age,
        dwForwardMetric1 = (uint)Metric
      };

      return row;
    }

    public override string ToString()
    {
      return string.Format("Address: {0}, mask: {1}, gateway: {2}, NIC: {3}, Metric: {4}",
        DestIp, SubnetMask, Gateway, NicIndex, Metric);
    }

    /// <summary>
    /// Compares four fields as strings, ignoring type, protocol, age and metric; RouteTable uses
    /// this looser test for its presence checks.
    /// </summary>
    public bool IsEquals(Route anotherRoute)
    {
      return DestIp.ToString() == anotherRoute.DestIp.ToString() &&
        SubnetMask.ToString() == anotherRoute.SubnetMask.ToString() &&
        Gateway.ToString() == anotherRoute.Gateway.ToString() &&
        NicIndex == anotherRoute.NicIndex;
    }
  }

  //bug 4598 
  //to prevent any non-VPN connections
  public class RouteTableRowComparer : IEqualityComparer<Route>
  {
    /// <summary>
    /// Stricter than Route.IsEquals: it also requires equal type, protocol and metric, and still
    /// ignores Age.
    /// </summary>
    public bool Equals(Route r1, Route r2)
    {
      if (Object.ReferenceEquals(r1, r2)) return true;
      if (Object.ReferenceEquals(r1, null) || Object.ReferenceEquals(r2, null)) return false;

      return r1.DestIp.Equals(r2.DestIp) && r1.SubnetMask.Equals(r2.SubnetMask) &&
          r1.Gateway.Equals(r2.Gateway) && r1.NicIndex == r2.NicIndex &&
          r1.Type == r2.Type && r1.Protocol == r2.Protocol && r1.Metric == r2.Metric;
    }

    public int GetHashCode(Route r)
    {
      // Built from the same seven fields Equals compares, so routes this comparer treats as equal
      // produce the same hash.
      string tmp = string.Format("{0}{1}{2}{3}{4}{5}{6}", r.DestIp, r.SubnetMask, r.Gateway, r.NicIndex, r.Type, r.Protocol, r.Metric);

      return tmp.GetHashCode();
    }
  }

  //bug 4598 
  //to prevent any non-VPN connections
  /// <summary>
  /// Event arg class with a list of routes
  /// </summary>
  public class RoutesEventArgs : EventArgs
  {
    /// <summary>
    /// List of routes
    /// </summary>
    public Route[] Routes { get; private set; }

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="routes">List with requested routes</param>
    public RoutesEventArgs(Route[] routes)
    {
      Routes = routes;
    }
  }
}
