/*
 * Builds and caches one gRPC client of type T over a TLS channel that presents a client
 * certificate. The first GetClient call reads the service's access token from private data and
 * builds SslCredentials from the CA certificate, service certificate and key. It then opens a
 * channel to the configured URL. An interceptor adds the token as access_token metadata to every
 * call, and later calls return the cached client.
 */
using System;
using BrabeZa.Common.Configuration;
using BrabeZa.Common.IO;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.Common.Tls {
  public class ServiceClientFactory<T> {
    /// <summary>
    /// Static, so every factory built for the same T shares it. Each GetClient that builds a client
    /// overwrites it, and the interceptor reads it at call time.
    /// </summary>
    private static String _accessToken;

    private readonly SystemConfiguration _serviceConfiguration;
    private readonly IDiskIOService _diskIoService;
    private readonly ILogger<T> _logger;

    private T _client;
    private readonly Object _syncLock = new Object();

    public ServiceClientFactory(IOptions<SystemConfiguration> serviceConfiguration,
                                IDiskIOService diskIoService,
                                ILogger<T> logger) {
      _serviceConfiguration = serviceConfiguration.Value;
      _diskIoService = diskIoService;
      _logger = logger;
    }

    public T GetClient(ServiceType serviceType) {
      // The lock makes concurrent first calls build only one client. Once a client exists,
      // serviceType is ignored and the cached client is returned.
      lock (_syncLock) {
        if (_client == null) {
          var accessTokenFile = GetAccessTokenFile(serviceType);
          if (!_diskIoService.IsFileExists(accessTokenFile)) {
            throw new InvalidOperationException("Cannot find access token.");
          }

          _accessToken = _diskIoService.ReadAllText(accessTokenFile);
          // The token is stored before the channel is built, and AccessToken reads that field on
          // each call. T needs a constructor that takes the intercepted CallInvoker.
          var channel = new Channel(GetUrl(serviceType), GetCredentials(serviceType)).Intercept(AccessToken);
          _client = (T) Activator.CreateInstance(typeof(T), channel);
        }

        return _client;
      }
    }

    private static Metadata AccessToken(Metadata metaData) {
      metaData.Add("access_token", _accessToken);
      return metaData;
    }

    private String GetUrl(ServiceType serviceType) {
      switch (serviceType) {
        case ServiceType.App:
          return _serviceConfiguration.AppService.GetFullUrl();
        case ServiceType.System:
          return _serviceConfiguration.SystemService.GetFullUrl();
        case ServiceType.Vpn:
          return _serviceConfiguration.VpnService.GetFullUrl();
        default:
          return "";
      }
    }

    private DiskFile GetAccessTokenFile(ServiceType serviceType) {
      var fileName = "";
      switch (serviceType) {
        case ServiceType.App:
          fileName = "AppService_AccessToken";
          break;
        case ServiceType.System:
          fileName = "SysService_AccessToken";
          break;
        case ServiceType.Vpn:
          fileName = "VpnService_AccessToken";
          break;
      }

      return new DiskFile(DiskArea.PrivateData, "AccessTokens", fileName);
    }

    private SslCredentials GetCredentials(ServiceType serviceType) {
      try {
        var certPathProvider = new ServiceCertPathProvider(serviceType);
        var caCert = _diskIoService.ReadAllText(certPathProvider.CACert);
        var serviceCert = _diskIoService.ReadAllText(certPathProvider.ServiceCert);
        var serviceKey = _diskIoService.ReadAllText(certPathProvider.ServiceKey);

        return new SslCredentials(caCert, new KeyCertificatePair(serviceCert, serviceKey));
      }
      catch (Exception ex) {
        var errorMsg = "Failed to read cert files";
        _logger.LogError(ex, errorMsg);
        throw new InvalidOperationException(errorMsg);
      }
    }
  }
}
