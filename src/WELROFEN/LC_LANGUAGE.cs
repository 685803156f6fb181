/*
 * Names ten languages; KOREAN is 0 and each next one adds one.
 */
namespace WELROFEN
{
  public enum LC_LANGUAGE
  {
    KOREAN,
    ENGLISH,
    FRENCH,
    GERMAN,
    ITALIAN,
    PORTUGUESE,
    RUSSIAN,
    SPANISH,
    JAPANESE,
    CHINESE
  }
}
