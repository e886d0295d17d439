using System.Collections.Specialized;
using System.Text;

namespace Elrevia.Eco.Support
{
  /// <summary>
  /// General ECO support routines.
  /// </summary>
  public class EcoSupport
  {
    /// <summary>
    /// Separates a string collection, optionally using the specified prestring, separator and poststring.
    /// </summary>
    /// <param name="strings">string collection</param>
    /// <param name="separator">separator</param>
    /// <param name="preString">prestring</param>
    /// <param name="postString">poststring</param>
    /// <returns>separated string</returns>
    public static string SeparateStringCollection(StringCollection strings, string separator, string preString, string postString)
    {
      StringBuilder sb = new StringBuilder();

      // An empty collection yields an empty string, without the prefix or suffix.
      if (strings.Count > 0)
      {
        sb.Append(preString);

        // Appends a separator after every item but the last. For example, "a","b" with "," and "("
        // ")" gives "(a,b)".
        for (int i=0; i<strings.Count -1; i++)
        {
          sb.Append(strings[i]);
          sb.Append(separator);
        }

        sb.Append(strings[strings.Count -1]);
        sb.Append(postString);
      }

      return sb.ToString();
    }
  }
}
