namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// The app's dedicated IP API: the SDK's DIP calls, behind the app's own implementations (live or mocked).
    /// </summary>
    public interface IDipApi : uniffi.dalnelor_dip.IDipApi
    {
    }
}
