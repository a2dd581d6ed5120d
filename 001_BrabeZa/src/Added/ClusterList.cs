// Added for the build: the config server's cluster list model (XmlSerializer classes in the
// style xsd.exe writes), from the fields ConfigManager, MainForm and the panels read. The XML
// names are the field names; the config-server stand-in answers in this shape.
using System;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

namespace BrabeZa.API.Model.ClusterList
{
    [Serializable]
    [XmlRoot("cluster_list", Namespace = "", IsNullable = false)]
    public class ClusterList
    {
        public Subscription subscription;
        public string file_id;
        [XmlElement("cluster")]
        public ServerCluster[] cluster;
        [XmlArrayItem("cluster", IsNullable = false)]
        public RecommendedCluster[] recommended_clusters;
        public string best_location;
        [XmlArrayItem("message", IsNullable = false)]
        public UserMessage[] messages;
        public ConnRequests conn_requests;
        [XmlElement("latest_app")]
        public LatestApp[] latest_app;
        public string website_url;
        public string error;
        public int error_code;
        [XmlElement("smartdns")]
        public SmartDnsAddress[] smartdns;
        [XmlArrayItem("icon", IsNullable = false)]
        public CountryIcon[] icons;
    }

    [Serializable]
    public class Subscription
    {
        public string username;
        public string password;
        public string status;
        public string buy_new_subscription_url;
        public string referral_dashboard_url;
    }

    [Serializable]
    public class RecommendedCluster
    {
        [XmlAttribute]
        public int sort_order;
        [XmlIgnore]
        public bool sort_orderSpecified;
        [XmlText]
        public string Value;
    }

    [Serializable]
    public class ConnRequests
    {
        public string connection_request_server_url;
        public int heart_beat_period_seconds;
        [XmlIgnore]
        public bool heart_beat_period_secondsSpecified;
    }

    [Serializable]
    public class LatestApp
    {
        [XmlAttribute]
        public string os;
        [XmlAttribute]
        public float version;
        [XmlText]
        public string Value;
    }

    [Serializable]
    public class SmartDnsAddress
    {
        [XmlText]
        public string Value;
    }

    [Serializable]
    public class CountryIcon
    {
        [XmlAttribute]
        public string id;
        [XmlText]
        public string Value;
    }
}

namespace BrabeZa
{
    [Serializable]
    public class ServerCluster
    {
        [XmlElement("server")]
        public Server[] server;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string icon_id;
        [XmlAttribute]
        public int sort_order;

        /// <summary>
        /// The flag made from the config's base64 icon with the same icon_id.
        /// </summary>
        [XmlIgnore]
        public Image Icon;

        public bool IsProtocolSupports(ServerProtocol protocol)
        {
            return server != null && server.Any(s => s.protocol == protocol);
        }
    }

    [Serializable]
    public class Server
    {
        [XmlAttribute]
        public ServerProtocol protocol;
        [XmlAttribute]
        public string ip;
        [XmlAttribute]
        public string port;
        [XmlAttribute]
        public string dns_name;
        [XmlAttribute]
        public string ipsec_preshared_secret;
        /// <summary>
        /// The OpenVPN config text of the server.
        /// </summary>
        [XmlText]
        public string Value;
    }

    [Serializable]
    public class UserMessage
    {
        public string message_string;
        public string button_string;
        public string button_url;
    }
}
