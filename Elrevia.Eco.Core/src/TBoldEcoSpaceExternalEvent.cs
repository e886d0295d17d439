/*
 * Encodes and decodes the short strings that describe ecospace change events. Most have a type
 * letter and colon followed by a class, member, lock or object key, a trailing |D marks a
 * deletion, and GotLocks stands as a bare word. GetSubscriptionType picks the event kind from the
 * first character, and DecodeExternalEvent uses it to fill the matching out values through
 * CopyFrom and ParseObjectId, reversing EncodeExternalEvent. An unknown prefix or an unparsable
 * key raises an EcoException.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Elrevia.Delphi;
  using Elrevia.Delphi.Units;
  using Elrevia.Eco;
  using Elrevia.Eco.Collections;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Internal.DefaultImpl;

  public class TBoldEcoSpaceExternalEvent
  {
    public TBoldEcoSpaceExternalEvent()
    {
    }

    /// <summary>
    /// Returns the text from index on, or an empty string when the value is null or too short; for
    /// example CopyFrom("C:Person", 2) gives "Person".
    /// </summary>
    private static string CopyFrom(string value, int index)
    {
      if (value == null || value.Length <= index)
        return string.Empty;
      return value.Substring(index);
    }

    internal static void ParseObjectId(string eventString, out DefaultId objectId)
    {
      string idText = string.Empty;
      TBoldEcoSpaceSubscriptionType subscriptionType = GetSubscriptionType(eventString);
      switch (subscriptionType)
      {
        case TBoldEcoSpaceSubscriptionType.bsEmbeddedStateOfObjectChanged:
        case TBoldEcoSpaceSubscriptionType.bsObjectDeleted:
          // The deletion suffix is cut off first, so "E:42|D" becomes "E:42", and skipping the
          // two-character prefix leaves "42".
          int separator = eventString.IndexOf('|');
          if (separator >= 0)
            eventString = eventString.Substring(0, separator);
          idText = CopyFrom(eventString, 2);
          break;
        case TBoldEcoSpaceSubscriptionType.bsNonEmbeddedStateOfObjectChanged:
          // Two colons are skipped: "I:Items:42" becomes "Items:42" and then "42".
          eventString = eventString.Substring(eventString.IndexOf(':') + 1);
          eventString = eventString.Substring(eventString.IndexOf(':') + 1);
          idText = eventString;
          break;
      }
      // Any other kind leaves idText empty, so the parse fails and the invalid-id exception is
      // raised with that text.
      try
      {
        int id = int.Parse(idText);
        objectId = new DefaultId(id, 0);
      }
      catch (Exception)
      {
        throw new EcoException(Units.BoldCommonConst.sInvalidID, new object[] { idText }, default(ExceptionOptions));
      }
    }

    internal static string GetSuffix(string eventString)
    {
      // Returns everything after the first |, for example "D" for "E:42|D".
      int separator = eventString.IndexOf('|');
      if (separator >= 0)
        return eventString.Substring(separator + 1);
      return string.Empty;
    }

    internal static TBoldEcoSpaceSubscriptionType GetSubscriptionType(string eventString)
    {
      // A null or empty string reaches the default branch with a blank first character and ends in
      // the invalid-event exception.
      char first = ' ';
      if (eventString != null && eventString.Length > 0)
        first = eventString[0];
      switch (first)
      {
        case 'C':
          return TBoldEcoSpaceSubscriptionType.bsClassChanged;
        case 'E':
          if (string.Equals(GetSuffix(eventString), "D", StringComparison.OrdinalIgnoreCase))
            return TBoldEcoSpaceSubscriptionType.bsObjectDeleted;
          return TBoldEcoSpaceSubscriptionType.bsEmbeddedStateOfObjectChanged;
        case 'I':
          return TBoldEcoSpaceSubscriptionType.bsNonEmbeddedStateOfObjectChanged;
        case 'L':
          return TBoldEcoSpaceSubscriptionType.bsLockLost;
        default:
          // GotLocks has no letter-and-colon prefix, so it is matched here by its full leading
          // word.
          if (eventString != null && eventString.StartsWith("GotLocks", StringComparison.Ordinal))
            return TBoldEcoSpaceSubscriptionType.bsGotLocks;
          throw new EcoException(Units.BoldCommonConst.sInvalidEvent, new object[] { eventString }, default(ExceptionOptions));
      }
    }

    public static string EncodeExternalEvent(TBoldEcoSpaceSubscriptionType SubscriptionType, string ClassName, string MemberName, string LockName, ObjectId ObjectID)
    {
      switch (SubscriptionType)
      {
        case TBoldEcoSpaceSubscriptionType.bsClassChanged:
          return "C:" + ClassName;
        case TBoldEcoSpaceSubscriptionType.bsEmbeddedStateOfObjectChanged:
          return "E:" + ObjectID.Key.ToString();
        case TBoldEcoSpaceSubscriptionType.bsNonEmbeddedStateOfObjectChanged:
          return "I:" + MemberName + ":" + ObjectID.Key.ToString();
        case TBoldEcoSpaceSubscriptionType.bsLockLost:
          return "L:" + LockName;
        case TBoldEcoSpaceSubscriptionType.bsGotLocks:
          return "GotLocks";
        case TBoldEcoSpaceSubscriptionType.bsObjectDeleted:
          // Same as the embedded-state form plus |D, which GetSubscriptionType uses to tell a
          // deletion apart.
          return "E:" + ObjectID.Key.ToString() + "|" + "D";
        // Unlisted kinds encode to an empty string, which GetSubscriptionType would reject.
        default:
          return string.Empty;
      }
    }

    public static TBoldEcoSpaceSubscriptionType DecodeExternalEvent(string Event, ref string Classname, ref string MemberName, ref string LockName, out DefaultId ObjectID)
    {
      // ObjectID stays null, and the ref arguments keep their incoming values, for kinds that do
      // not carry them.
      ObjectID = null;
      TBoldEcoSpaceSubscriptionType subscriptionType = GetSubscriptionType(Event);
      switch (subscriptionType)
      {
        case TBoldEcoSpaceSubscriptionType.bsClassChanged:
          Classname = CopyFrom(Event, 2);
          break;
        case TBoldEcoSpaceSubscriptionType.bsEmbeddedStateOfObjectChanged:
        case TBoldEcoSpaceSubscriptionType.bsObjectDeleted:
          ParseObjectId(Event, out ObjectID);
          break;
        case TBoldEcoSpaceSubscriptionType.bsNonEmbeddedStateOfObjectChanged:
          string rest = Event.Substring(Event.IndexOf(':') + 1);
          int end = rest.IndexOf(':');
          // For "I:Items:42" the rest is "Items:42" and the member name is "Items"; without a
          // second colon the member name is empty.
          MemberName = end >= 0 ? rest.Substring(0, end) : string.Empty;
          ParseObjectId(Event, out ObjectID);
          break;
        case TBoldEcoSpaceSubscriptionType.bsLockLost:
          LockName = CopyFrom(Event, 2);
          break;
      }
      return subscriptionType;
    }
  }
}
