/*
 * Lets every test class in this collection share one running fixture.
 */
using Xunit;

namespace BrabeZa.AppService.Tests;

[CollectionDefinition(Name)]
public class AppServiceCollection : ICollectionFixture<AppServiceFixture>
{
    public const string Name = "App Service";
}
