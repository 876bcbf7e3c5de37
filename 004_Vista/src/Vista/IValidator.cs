namespace Vista
{
  /// <summary>
  /// Declared in namespace Vista, not FenvoRix, so callers need that using directive.
  /// </summary>
  public interface IValidator
  {
    bool IsValid(object valueToValidate, out string message);
  }
}
