// Stand-in for UnityEngine.PlayerIdentity (Unity's sign-in service): accounts and the current session kept as
// JSON under Application.persistentDataPath/PlayerIdentity (accounts.json, session.json), anonymous users, and
// SMS codes whose "sent" text is written to the log. Every call answers on the next frame, as a server would:
// first the PlayerIdentityCore components' events, then the caller's callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.PlayerIdentity.UI;

namespace UnityEngine.PlayerIdentity
{
    public enum LoginStatus { LoggedOut, LoggedIn }

    public class IdentityError
    {
        public readonly string errorCodeType, message;
        internal IdentityError(string code, string message) { errorCodeType = code; this.message = message; }
    }

    public interface IPlayerIdentityCore
    {
        IdentityError error { get; }
        LoginStatus loginStatus { get; }
        void Register(string email, string password, Action<IPlayerIdentityCore> callback);
        void Login(string email, string password, Action<IPlayerIdentityCore> callback);
        void Logout(Action<IPlayerIdentityCore> callback);
        void RestoreLogin();
    }

    /// <summary>The stand-in server: accounts by email or phone number, and the SMS codes it has sent.</summary>
    public static class PlayerIdentityBackendSubsystem
    {
        public class CreateSmsCodeCallbackArgs { public IdentityError error; public string verificationId; }

        internal class Account { public string userId { get; set; } public string password { get; set; } }
        internal static readonly Dictionary<string, (string phone, string code)> SmsCodes = new Dictionary<string, (string, string)>();
        static readonly System.Random random = new System.Random();

        static string Folder => Path.Combine(Application.persistentDataPath, "PlayerIdentity");
        internal static string File(string name) => Path.Combine(Folder, name + ".json");
        internal static T Read<T>(string file) where T : new() =>
            System.IO.File.Exists(file) ? JsonSerializer.Deserialize<T>(System.IO.File.ReadAllText(file)) : new T();
        internal static void Write(string file, object value)
        {
            Directory.CreateDirectory(Folder);
            System.IO.File.WriteAllText(file, JsonSerializer.Serialize(value));
        }
        internal static Dictionary<string, Account> Accounts() => Read<Dictionary<string, Account>>(File("accounts"));
        internal static Account AddAccount(string name, string password)
        {
            var accounts = Accounts();
            var a = accounts[name] = new Account { userId = NewId(), password = password };
            Write(File("accounts"), accounts);
            return a;
        }
        internal static string NewId() => Guid.NewGuid().ToString("N");
        internal static string NewSmsCode() { lock (random) return random.Next(1000000).ToString("D6"); }
    }

    /// <summary>The sign-in session of this device. Current is the one service.</summary>
    public class PlayerIdentityManager : IPlayerIdentityCore
    {
        class Session { public string userId { get; set; } public string account { get; set; } }

        static PlayerIdentityManager current;
        public static IPlayerIdentityCore Current => Service;
        internal static PlayerIdentityManager Service => current ??= new PlayerIdentityManager();
        internal static void Forget() => current = null;

        internal event Action LoggedIn, AnonymousLoggedIn, LoggedOut, Failed;
        /// <summary>The signed-in user, null while signed out.</summary>
        internal string userId;

        public IdentityError error { get; private set; }
        public LoginStatus loginStatus => userId == null ? LoginStatus.LoggedOut : LoginStatus.LoggedIn;

        static string SessionFile => PlayerIdentityBackendSubsystem.File("session");

        public void Register(string email, string password, Action<IPlayerIdentityCore> callback) => Answer(callback, () =>
            PlayerIdentityBackendSubsystem.Accounts().ContainsKey(email)
                ? Fail("ACCOUNT_EXISTS", "An account already exists for " + email)
                : SignIn(PlayerIdentityBackendSubsystem.AddAccount(email, password).userId, email));

        public void Login(string email, string password, Action<IPlayerIdentityCore> callback) => Answer(callback, () =>
        {
            if (!PlayerIdentityBackendSubsystem.Accounts().TryGetValue(email, out var a)) return Fail("USER_NOT_FOUND", "No account for " + email);
            return a.password != password ? Fail("INVALID_PASSWORD", "Wrong password for " + email) : SignIn(a.userId, email);
        });

        public void Logout(Action<IPlayerIdentityCore> callback) => Answer(callback, () =>
        {
            userId = null;
            error = null;
            File.Delete(SessionFile);
            return LoggedOut;
        });

        /// <summary>Signs in again as the session kept from an earlier launch; with none kept, nothing happens.</summary>
        public void RestoreLogin() => Answer(null, () =>
        {
            var s = PlayerIdentityBackendSubsystem.Read<Session>(SessionFile);
            return s.userId == null ? null : SignIn(s.userId, s.account);
        });

        internal void LoginAnonymous() => Answer(null, () => SignIn(PlayerIdentityBackendSubsystem.NewId(), null));

        internal void RequestSmsCode(string phoneNumber, Action<PlayerIdentityBackendSubsystem.CreateSmsCodeCallbackArgs> callback) => Answer(null, () =>
        {
            var args = new PlayerIdentityBackendSubsystem.CreateSmsCodeCallbackArgs();
            if (!FormValidator.IsValidPhoneNumber(phoneNumber))
                args.error = new IdentityError("INVALID_PHONE_NUMBER", "Not a phone number: " + phoneNumber);
            else
            {
                var code = PlayerIdentityBackendSubsystem.NewSmsCode();
                args.verificationId = PlayerIdentityBackendSubsystem.NewId();
                PlayerIdentityBackendSubsystem.SmsCodes[args.verificationId] = (phoneNumber, code);
                Debug.Log($"SMS to {phoneNumber}: your code is {code}");
            }
            return () => callback?.Invoke(args);
        });

        /// <summary>Checks the code sent under verificationId and signs in as that phone number's account (made on first use).</summary>
        internal void PhoneLogin(string smsCode, string verificationId) => Answer(null, () =>
        {
            var codes = PlayerIdentityBackendSubsystem.SmsCodes;
            if (verificationId == null || !codes.TryGetValue(verificationId, out var sent) || sent.code != smsCode)
                return Fail("INVALID_SMS_CODE", "Wrong or unknown SMS code");
            codes.Remove(verificationId);
            if (!PlayerIdentityBackendSubsystem.Accounts().TryGetValue(sent.phone, out var a)) a = PlayerIdentityBackendSubsystem.AddAccount(sent.phone, null);
            return SignIn(a.userId, sent.phone);
        });

        // Runs the call on the next frame, as a server's answer: what it returns (an event) runs before the callback.
        void Answer(Action<IPlayerIdentityCore> callback, Func<Action> call) =>
            PlayerLoop.Schedule(Time.time, () =>
            {
                call()?.Invoke();
                callback?.Invoke(this);
            });

        Action SignIn(string id, string account)
        {
            userId = id;
            error = null;
            PlayerIdentityBackendSubsystem.Write(SessionFile, new Session { userId = id, account = account });
            return account == null ? AnonymousLoggedIn : LoggedIn;
        }

        Action Fail(string code, string message)
        {
            error = new IdentityError(code, message);
            Debug.Log("PlayerIdentity: " + code + ": " + message);
            return Failed;
        }
    }

    /// <summary>The sign-in component of a view: its calls go to PlayerIdentityManager, whose results come back as events.</summary>
    public class PlayerIdentityCore : MonoBehaviour
    {
        public UnityEvent onLogin = new UnityEvent(), onAnonymousLogin = new UnityEvent(), onLogout = new UnityEvent(), onError = new UnityEvent();

        static PlayerIdentityManager Service => PlayerIdentityManager.Service;

        void Awake()
        {
            Service.LoggedIn += onLogin.Invoke;
            Service.AnonymousLoggedIn += onAnonymousLogin.Invoke;
            Service.LoggedOut += onLogout.Invoke;
            Service.Failed += onError.Invoke;
        }

        void OnDestroy()
        {
            Service.LoggedIn -= onLogin.Invoke;
            Service.AnonymousLoggedIn -= onAnonymousLogin.Invoke;
            Service.LoggedOut -= onLogout.Invoke;
            Service.Failed -= onError.Invoke;
        }

        public void Login(string email, string password) => Service.Login(email, password, null);
        public void LoginAnonymous() => Service.LoginAnonymous();
        public void Logout() => Service.Logout(null);
        public void PhoneLogin(string smsCode, string verificationId) => Service.PhoneLogin(smsCode, verificationId);
        public void RequestSmsCode(string phoneNumber, Action<PlayerIdentityBackendSubsystem.CreateSmsCodeCallbackArgs> callback) =>
            Service.RequestSmsCode(phoneNumber, callback);
    }
}
