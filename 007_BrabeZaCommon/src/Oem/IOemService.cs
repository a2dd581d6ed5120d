namespace BrabeZa.Common.Oem
{
    public interface IOemService
    {
        OemSettings GetOemSettings();
    }

    /// <summary>
    /// Parsed by name (ignoring case) from the XOem.Manufacturer registry value; None when absent.
    /// </summary>
    public enum OemManufacturer
    {
        None,
        Hp,
        Acer,
        Dell,
        Samsung,
        Dynabook,
    }
}
