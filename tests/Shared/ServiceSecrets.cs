using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace BrabeZa.Tests.Shared
{
    /// <summary>
    /// What the installer leaves in the services' AccessTokens folder, for the test projects that start a service
    /// (linked into each): a random access token under each token name and, for each TLS pair, a loopback
    /// certificate with its key ("&lt;pair&gt;.cert", "&lt;pair&gt;.key") issued by one test CA, written as "&lt;pair&gt;-ca.cert".
    /// </summary>
    public static class ServiceSecrets
    {
        public static void Write(string folder, string[] tokens, string[] pairs)
        {
            Directory.CreateDirectory(folder);
            foreach (var token in tokens)
            {
                File.WriteAllText(Path.Combine(folder, token), Guid.NewGuid().ToString("N"));
            }

            var now = DateTimeOffset.UtcNow;
            using var caKey = RSA.Create(2048);
            var caRequest = new CertificateRequest("CN=BrabeZa Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            using var ca = caRequest.CreateSelfSigned(now.AddDays(-1), now.AddDays(30));

            foreach (var pair in pairs)
            {
                File.WriteAllText(Path.Combine(folder, pair + "-ca.cert"), ca.ExportCertificatePem());
                using var key = RSA.Create(2048);
                var request = new CertificateRequest("CN=" + pair, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                using var cert = request.Create(ca, now.AddDays(-1), now.AddDays(30), RandomNumberGenerator.GetBytes(8));
                File.WriteAllText(Path.Combine(folder, pair + ".cert"), cert.ExportCertificatePem());
                File.WriteAllText(Path.Combine(folder, pair + ".key"), key.ExportPkcs8PrivateKeyPem());
            }
        }
    }
}
