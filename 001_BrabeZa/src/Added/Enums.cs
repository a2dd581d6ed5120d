// Added for the build: the enums, small structs and interfaces the first commit's files use but
// do not hold, written from their callers.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Clasterization;

namespace BrabeZa
{
    /// <summary>
    /// Server protocols as the config server names them. l2tp_ipsec and pptp_ipsec are the names
    /// the options use for the two ways to dial a pptp_l2tp_ipsec server; auto is the options'
    /// automatic mode.
    /// </summary>
    public enum ServerProtocol
    {
        udp,
        tcp,
        pptp_l2tp_ipsec,
        sstp,
        l2tp_ipsec,
        pptp_ipsec,
        auto
    }

    public enum EUnitsTestMode
    {
        None,
        AutoReconnect,
        AutomaticProtocolUdp,
        AutomaticProtocolTcp,
        AutomaticProtocolL2tpIpsec,
        AutomaticProtocolSstp,
        EmptyClusterList,
        FraudsterTest,
        GenericTest,
        InvalidTapDriver,
        NoTapDriver,
        RelibleConnect,
        TapDriverInUse,
        TestRoutesFails,
        UseRemoteActivationUrl
    }

    public enum EOvpnEventType
    {
        Connected,
        Disconnected,
        AddressAssigned,
        GetUsername,
        GetPassword,
        AuthFailed,
        NoTapDriver,
        ConnectFailed,
        ConnectionReset,
        InvalidTapDriverVersion,
        TapDeviceInUse,
        EstablishingTcpConnection,
        TcpConnectionEstablished,
        TestRoutesFails,
        DnsListObtained,
        ProcessExited,
        DisconnectedByUnitsTest
    }

    public enum EConnectStage
    {
        None,
        AttemptPrimaryConnect,
        PrimaryConnectSuccess,
        PrimaryConnectFail,
        DisconnectBeforeReconnect,
        ReconnectAttemptFail,
        DisconnectFromAppExit,
        DisconnectFromConnectedCancel,
        DisconnectFromConnectingCancel,
        DisconnectFromError,
        DisconnectFromFraudsterDetected,
        DisconnectFromSubscriptionExpired,
        DisconnectFromTapDriverProblem,
        DisconnectFromTestRoutesFails,
        InvalidTapDriverVersionSolving,
        InvalidTapDriverVersionSolved,
        NoTapDriverSolving,
        NoTapDriverSolved,
        TapDriverInUseSolving,
        TapDriverInUseSolved
    }

    public enum EActivationStage
    {
        EnterCode,
        ConfigProgress,
        Success,
        Error,
        Failed
    }

    /// <summary>
    /// AfterAppStart must stay 0: VerificationForm compares the source with default(EActivationSource).
    /// </summary>
    public enum EActivationSource
    {
        AfterAppStart = 0,
        FromOptions,
        FromSubscriptionExpired
    }

    public enum EActivationStatus
    {
        None,
        InProgress,
        Activated,
        NotFound,
        Revoked,
        NotAuthorized,
        UnknownError
    }

    public enum EAppQuitOption
    {
        Cancel,
        Close,
        Minimize
    }

    public enum EUsageManagerResult
    {
        OK = 0,
        Forbidden
    }

    /// <summary>
    /// MIB_IPFORWARD_TYPE.
    /// </summary>
    public enum RouteTableRowType
    {
        Other = 1,
        Invalid = 2,
        Direct = 3,
        Indirect = 4
    }

    /// <summary>
    /// MIB_IPFORWARD_PROTO (the first values).
    /// </summary>
    public enum RouteTableRowProtocol
    {
        Other = 1,
        Local = 2,
        NetMgmt = 3,
        Icmp = 4,
        Egp = 5,
        Ggp = 6,
        Hello = 7,
        Rip = 8
    }

    /// <summary>
    /// MIB_IPFORWARDROW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Ipforwardrow
    {
        public uint dwForwardDest;
        public uint dwForwardMask;
        public uint dwForwardPolicy;
        public uint dwForwardNextHop;
        public uint dwForwardIfIndex;
        public uint dwForwardType;
        public uint dwForwardProto;
        public uint dwForwardAge;
        public uint dwForwardNextHopAS;
        public uint dwForwardMetric1;
        public uint dwForwardMetric2;
        public uint dwForwardMetric3;
        public uint dwForwardMetric4;
        public uint dwForwardMetric5;
    }

    /// <summary>
    /// A fix for one OpenVPN/TAP problem, tried before the same server is dialled again.
    /// </summary>
    public interface IProblemSolver
    {
        bool SolveProblem();
        string ProblemName();
    }

    /// <summary>
    /// Win32 constants and structures for the list view header messages.
    /// </summary>
    internal static class NativeMethods
    {
        public enum Wm
        {
            WM_NOTIFY = 0x004E
        }

        public enum Hdn
        {
            HDN_FIRST = -300,
            HDN_BEGINTRACKA = HDN_FIRST - 6,
            HDN_BEGINTRACKW = HDN_FIRST - 26
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct Nmhdr
    {
        public System.IntPtr hwndFrom;
        public System.IntPtr idFrom;
        public int code;
    }
}

namespace Clasterization
{
    public interface IMetrics<T>
    {
        double Calculate(T[] v1, T[] v2);
        T[] GetCentroid(IList<T[]> data);
    }

    public interface IClusterization<T>
    {
        int ClusterCount { get; set; }
        ClusterizationResult<T> MakeClusterization(IList<DataItem<T>> data);
        ClusterizationResult<T> MakeClusterization(int clustersCount, IList<DataItem<T>> data);
    }
}
