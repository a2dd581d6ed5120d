[assembly: Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication(typeof(BrabeZa.Client.Setup.Bootstrapper.WixBootstrapper))]
