// Stand-in for UnityEngine.PlayerIdentity.UI's form checks (Unity's sign-in UI): filled-in fields, phone numbers
// in +86 form (11 digits) and 6-digit SMS codes.
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine.PlayerIdentity.UI
{
    public static class FormUtils
    {
        public static bool AreInputFieldsNotEmpty(params string[] texts) => texts.All(t => !string.IsNullOrEmpty(t));
    }

    public static class FormValidator
    {
        public static bool IsValidPhoneNumber(string phoneNumber) => phoneNumber != null && Regex.IsMatch(phoneNumber, @"^\+86[0-9]{11}\z");
        public static bool IsValidSmsCode(string code) => code != null && Regex.IsMatch(code, @"^[0-9]{6}\z");
    }
}
