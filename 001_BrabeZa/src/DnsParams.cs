/*
 * Holds one network interface's name, its automatic-DNS flag, and its IP and DNS address lists,
 * and round-trips them through a binary stream. The BinaryReader constructor reads fields in
 * exactly the order Serialize writes them: the name, the flag, then each array as an Int32 count
 * followed by that many strings. The two methods must therefore change together. A null array is
 * written as count 0 and read back as an empty array, not null. ToString renders all four values
 * on one line for display.
 */
using System.IO;
using System.Text;

namespace BrabeZa
{
    /// <summary>
    /// DNS-Параметры интерфейса
    /// </summary>
    public class DnsParams
    {
        /// <summary>
        /// Конструктор данных
        /// </summary>
        public DnsParams(string nicName, bool autoDnsEnabled,
            string[] ipAdresses, string[] dnsAddresses)
        {
            NicName = nicName;
            AutoDnsEnabled = autoDnsEnabled;
            IpAdresses = ipAdresses;
            DnsAddresses = dnsAddresses;
        }

        /// <summary>
        /// Конструктор из файла
        /// </summary>
        public DnsParams(BinaryReader reader)
        {
            // ReadString expects the length-prefixed string format produced by
            // BinaryWriter.Write(string) in Serialize.
            NicName = reader.ReadString();
            AutoDnsEnabled = reader.ReadBoolean();

            // This is the count prefix written by Serialize; a count of 0 yields an empty array.
            var ipAdressesLength = reader.ReadInt32();
            IpAdresses = new string[ipAdressesLength];
            for (int i = 0; i < ipAdressesLength; i++)
            {
                IpAdresses[i] = reader.ReadString();
            }

            // Reading Length of the arr from file
            var dnsAddressesLength = reader.ReadInt32();
            DnsAddresses = new string[dnsAddressesLength];
            for (int i = 0; i < dnsAddressesLength; i++)
            {
                DnsAddresses[i] = reader.ReadString();
            }
        }
        /// <summary>
        /// Название интерфейса
        /// </summary>
        public string NicName { get; private set; }

        /// <summary>
        /// Автоматическое назначение DNS-сервера
        /// </summary>
        public bool AutoDnsEnabled { get; private set; }

        /// <summary>
        /// IP-Адреса интерфейса
        /// </summary>
        public string[] IpAdresses { get; private set; }

        /// <summary>
        /// DNS-Адреса интерфейса
        /// </summary>
        public string[] DnsAddresses { get; private set; }

        /// <summary>
        /// Запись в файл
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            // Field order here must match the reading constructor exactly, or later fields are
            // misread.
            writer.Write(NicName);
            writer.Write(AutoDnsEnabled);

            if (IpAdresses != null)
            {
                // For this one-dimensional array, GetLength(0) equals Length.
                int ipAdressLength = IpAdresses.GetLength(0);
                writer.Write(ipAdressLength);// Saving Length of the Array 

                for (int i = 0; i < ipAdressLength; i++)
                {
                    writer.Write(IpAdresses[i]);
                }
            }
            else
            {
                // A null array is stored as a zero count, so after reading it comes back as an
                // empty array.
                writer.Write(0);
            }
            if (DnsAddresses != null)
            {
                int dnsAddressesLength = DnsAddresses.GetLength(0);
                writer.Write(dnsAddressesLength);// Saving Length of the Array 

                for (int i = 0; i < dnsAddressesLength; i++)
                {
                    writer.Write(DnsAddresses[i]);// Saving each cell 
                }
            }
            else
            {
                writer.Write(0);
            }
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(string.Format("NIC name: {0}, Auto DNS enabled: {1}, ",
                NicName ?? "null", AutoDnsEnabled));
            result.Append("IP addresses: {");
            if (IpAdresses != null)
            {
                int count = IpAdresses.GetLength(0);
                for (int i = 0; i < count; i++)
                {
                    // A separator is placed before every element except the first, so two
                    // addresses print as "a, b".
                    if (i > 0)
                    {
                        result.Append(", ");
                    }
                    result.Append(IpAdresses[i]);
                }
                result.Append(" }, ");
            }
            if (DnsAddresses != null)
            {
                result.Append("DNS addresses: { ");
                var count = DnsAddresses.GetLength(0);
                for (int i = 0; i < count; i++)
                {
                    if (i > 0)
                    {
                        result.Append(", ");
                    }
                    result.Append(DnsAddresses[i]);
                }
            }
            result.Append(" }");
            return result.ToString();
        }
    }
}
