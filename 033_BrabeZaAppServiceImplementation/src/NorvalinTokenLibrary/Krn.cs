/*
 * Wraps one string so it travels as a distinct Krn type.
 */
namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary;

internal record Krn
{
  private readonly string _value;

  public Krn(string value)
  {
    _value = value;
  }

  /// <summary>
  /// Lets a Krn be used anywhere a string is expected.
  /// </summary>
  public static implicit operator string(Krn krn)
  {
    return krn._value;
  }
}
