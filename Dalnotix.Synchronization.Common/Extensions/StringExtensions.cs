using System.IO;

namespace Dalnotix.Synchronization.Common.Extensions
{
  /// <summary>
  /// Checks and shortening of names and texts
  /// </summary>
  public static class StringExtensions
  {
    /// <summary>
    /// true if the text holds a character that is not allowed in a path
    /// </summary>
    public static bool HasInvalidPathCharacter(this string text)
    {
      // A null text counts as valid: the result is false and nothing throws.
      return text != null && text.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
    }

    /// <summary>
    /// true if the name holds a character that is not allowed in a file or folder name
    /// </summary>
    public static bool HasInvalidFileNameCharacters(this string name)
    {
      // A null name counts as valid: the result is false and nothing throws.
      return name != null && name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;
    }

    /// <summary>
    /// cuts the text to <paramref name="maxLength"/> characters, ending it with "..." when cut
    /// </summary>
    public static string ShrinkString(this string text, int maxLength)
    {
      // Null and texts that already fit come back unchanged.
      if (text == null || text.Length <= maxLength)
        return text;
      // Example: "abcdefgh" with 6 gives "abc..."; at 3 or less no dots fit, so the text is only
      // cut.
      return maxLength <= 3 ? text.Substring(0, maxLength) : text.Substring(0, maxLength - 3) + "...";
    }
  }
}
