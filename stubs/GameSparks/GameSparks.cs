// Stand-in for the GameSparks game backend and its sign-in: an in-process server that keeps its
// players in memory while the program runs and answers each request through its callback, on a
// frame after the request is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameSparks.Api.Responses;

namespace GameSparks.Core
{
    /// <summary>
    /// A bag of named values, as the backend sends them.
    /// </summary>
    public class GSData
    {
        internal readonly Dictionary<string, object> data;

        public GSData(Dictionary<string, object> data)
        {
            this.data = data;
        }

        public string GetString(string name)
        {
            object value;
            return data.TryGetValue(name, out value) && value != null ? value.ToString() : null;
        }

        public string JSON
        {
            get { return JsonSerializer.Serialize(data); }
        }

        public override string ToString()
        {
            return JSON;
        }
    }

    public class GSPlatformBase
    {
        /// <summary>
        /// The backend answers on the calling thread, so the action runs at once.
        /// </summary>
        public void ExecuteOnMainThread(Action action)
        {
            // Unlike GameSparks, which queues the action for the Unity main thread, this stub runs
            // it before returning.
            action();
        }
    }

    public static class GS
    {
        private static readonly GSPlatformBase platform = new GSPlatformBase();

        /// <summary>
        /// The backend runs in this process, so it is always reachable.
        /// </summary>
        public static bool Available
        {
            // In GameSparks this is false until the connection is up; this stub never reports it
            // down.
            get { return true; }
        }

        public static bool Authenticated
        {
            get { return Backend.current != null; }
        }

        /// <summary>
        /// Never invoked by this stub; GameSparks calls it whenever availability changes.
        /// </summary>
        public static Action<bool> GameSparksAvailable { get; set; }

        /// <summary>
        /// Called with the user id each time a player signs in.
        /// </summary>
        public static Action<string> GameSparksAuthenticated { get; set; }

        public static GSPlatformBase GSPlatform
        {
            get { return platform; }
        }
    }

    internal class Player
    {
        public string UserId;
        public string UserName;
        public string Password;
        public string DisplayName;
        public int WrongPasswords;
        public long? Xu;
        public string Name;
        public int AvatarId;
    }

    /// <summary>
    /// The server's state and rules.
    /// </summary>
    internal static class Backend
    {
        public const int MaxWrongPasswords = 3;
        private static readonly List<Player> players = new List<Player>();
        internal static Player current;

        internal static GSData Error(string field, string value)
        {
            return new GSData(new Dictionary<string, object> { { field, value } });
        }

        private static T Answer<T>(T response, GSData errors, GSData scriptData = null) where T : GSResponse
        {
            response.Errors = errors;
            response.ScriptData = scriptData;
            // Only the class, errors, script data and user id are written here; a GameSparks reply
            // carries more fields.
            var json = new Dictionary<string, object> { { "@class", "." + typeof(T).Name } };
            if (errors != null) json["error"] = errors.data;
            if (scriptData != null) json["scriptData"] = scriptData.data;
            if (response is AuthenticationResponse a && a.UserId != null) json["userId"] = a.UserId;
            if (response is RegistrationResponse r && r.UserId != null) json["userId"] = r.UserId;
            response.JSONString = JsonSerializer.Serialize(json);
            return response;
        }

        private static void SignIn(Player p)
        {
            current = p;
            GS.GameSparksAuthenticated?.Invoke(p.UserId);
        }

        private static Player Add(string userName, string password, string displayName)
        {
            var p = new Player { UserId = Guid.NewGuid().ToString("N").Substring(0, 24), UserName = userName, Password = password, DisplayName = displayName };
            players.Add(p);
            return p;
        }

        /// <summary>
        /// An unknown user is UNRECOGNISED; after MaxWrongPasswords wrong passwords the user is
        /// LOCKED.
        /// </summary>
        public static AuthenticationResponse Authenticate(string userName, string password)
        {
            Player p = players.Find(x => x.UserName == userName);
            if (p == null)
            {
                return Answer(new AuthenticationResponse(), Error("DETAILS", "UNRECOGNISED"));
            }
            if (p.WrongPasswords >= MaxWrongPasswords)
            {
                return Answer(new AuthenticationResponse(), Error("DETAILS", "LOCKED"));
            }
            if (p.Password != password)
            {
                p.WrongPasswords++;
                return Answer(new AuthenticationResponse(), Error("DETAILS", p.WrongPasswords >= MaxWrongPasswords ? "LOCKED" : "UNRECOGNISED"));
            }
            p.WrongPasswords = 0;
            SignIn(p);
            return Answer(new AuthenticationResponse { UserId = p.UserId }, null);
        }

        /// <summary>
        /// A new user is signed in at once; a user name already kept is TAKEN.
        /// </summary>
        public static RegistrationResponse Register(string userName, string password, string displayName)
        {
            if (string.IsNullOrEmpty(userName) || players.Exists(x => x.UserName == userName))
            {
                return Answer(new RegistrationResponse(), Error("USERNAME", "TAKEN"));
            }
            Player p = Add(userName, password, displayName);
            SignIn(p);
            return Answer(new RegistrationResponse { UserId = p.UserId }, null);
        }

        /// <summary>
        /// Signs this device in, making its user on the first call.
        /// </summary>
        public static AuthenticationResponse AuthenticateDevice(string deviceId)
        {
            Player p = players.Find(x => x.UserName == "device:" + deviceId) ?? Add("device:" + deviceId, null, "-");
            SignIn(p);
            return Answer(new AuthenticationResponse { UserId = p.UserId }, null);
        }

        public static LogEventResponse LogEvent(string eventKey, Dictionary<string, string> attributes)
        {
            if (current == null)
            {
                return Answer(new LogEventResponse(), Error("authentication", "NOTAUTHORIZED"));
            }
            // Only these two events are known here; in GameSparks an event is handled by whatever
            // script the game sets up for it.
            switch (eventKey)
            {
                case "SAVE_PLAYER":
                    long xu;
                    int avatarId;
                    string name;
                    if (!attributes.TryGetValue("XU", out string xuText) || !long.TryParse(xuText, out xu)
                        || !attributes.TryGetValue("AVATAR_ID", out string avatarText) || !int.TryParse(avatarText, out avatarId)
                        || !attributes.TryGetValue("NAME", out name))
                    {
                        return Answer(new LogEventResponse(), Error("SAVE_PLAYER", "INVALID_ATTRIBUTES"));
                    }
                    current.Xu = xu;
                    current.Name = name;
                    current.AvatarId = avatarId;
                    return Answer(new LogEventResponse(), null);
                case "UPDATE_VERSION":
                    string android = Environment.GetEnvironmentVariable("GAMESPARKS_NOW_VERSION_ANDROID");
                    string ios = Environment.GetEnvironmentVariable("GAMESPARKS_NOW_VERSION_IOS");
                    string features = Environment.GetEnvironmentVariable("GAMESPARKS_NEW_FEATURES");
                    if (android == null || ios == null || features == null)
                    {
                        return Answer(new LogEventResponse(), Error("UPDATE_VERSION", "NOT_CONFIGURED"));
                    }
                    var script = new Dictionary<string, object> { { "nowVersionAndroid", android }, { "nowVersionIOS", ios }, { "newFeatures", features } };
                    return Answer(new LogEventResponse(), null, new GSData(script));
                default:
                    return Answer(new LogEventResponse(), Error("eventKey", "INVALID"));
            }
        }

        /// <summary>
        /// The saved players ranked by XU, highest first, rank 1 up.
        /// </summary>
        private static List<LeaderboardData> Ranking()
        {
            var ranked = players.Where(p => p.Xu.HasValue).OrderByDescending(p => p.Xu.Value).ToList();
            var rows = new List<LeaderboardData>();
            for (int i = 0; i < ranked.Count; i++)
            {
                Player p = ranked[i];
                var json = new Dictionary<string, object> { { "XU", p.Xu.Value }, { "NAME", p.Name }, { "AVATAR_ID", (long)p.AvatarId } };
                rows.Add(new LeaderboardData(i + 1, p.UserId, json));
            }
            return rows;
        }

        /// <summary>
        /// The first entryCount entries, or around me: up to entryCount entries above the signed-in
        /// player, the player and up to entryCount below.
        /// </summary>
        public static T Leaderboard<T>(T response, string shortCode, long entryCount, bool aroundMe) where T : LeaderboardResponse
        {
            if (current == null)
            {
                return Answer(response, Error("authentication", "NOTAUTHORIZED"));
            }
            // A single board exists in this stub; GameSparks accepts any short code the game has
            // configured.
            if (shortCode != "LEADERBOARD")
            {
                return Answer(response, Error("leaderboardShortCode", "INVALID"));
            }
            List<LeaderboardData> rows = Ranking();
            int first = 0;
            int count = (int)entryCount;
            if (aroundMe)
            {
                int mine = rows.FindIndex(r => r.UserId == current.UserId);
                if (mine < 0)
                {
                    return Answer(response, Error("leaderboard", "NO_ENTRY"));
                }
                first = Math.Max(0, mine - count);
                count = mine + count + 1 - first;
            }
            response.Data = rows.Skip(first).Take(count).ToList();
            return Answer(response, null);
        }
    }
}

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// A message the backend pushes; none is sent here.
    /// </summary>
    public abstract class GSMessage
    {
    }
}

namespace GameSparks.Api.Responses
{
    using GameSparks.Core;

    public class GSResponse
    {
        public string JSONString { get; internal set; }
        public GSData Errors { get; internal set; }
        public GSData ScriptData { get; internal set; }

        public bool HasErrors
        {
            get { return Errors != null; }
        }
    }

    public class AuthenticationResponse : GSResponse
    {
        public string UserId { get; internal set; }
    }

    public class RegistrationResponse : GSResponse
    {
        public string UserId { get; internal set; }
    }

    public class LogEventResponse : GSResponse
    {
    }

    public class LeaderboardResponse : GSResponse
    {
        public IEnumerable<LeaderboardData> Data { get; internal set; } = new List<LeaderboardData>();
    }

    public class LeaderboardDataResponse : LeaderboardResponse
    {
    }

    public class AroundMeLeaderboardResponse : LeaderboardResponse
    {
    }

    public class LeaderboardData
    {
        internal LeaderboardData(long rank, string userId, IDictionary<string, object> json)
        {
            Rank = rank;
            UserId = userId;
            JSONData = json;
        }

        public long? Rank { get; private set; }
        public string UserId { get; private set; }
        public IDictionary<string, object> JSONData { get; private set; }

        public long? GetNumberValue(string name)
        {
            object value;
            return JSONData.TryGetValue(name, out value) && value is long n ? n : (long?)null;
        }
    }
}

namespace GameSparks.Api.Requests
{
    using GameSparks.Api.Responses;
    using GameSparks.Core;

    public class AuthenticationRequest
    {
        private string userName;
        private string password;

        public AuthenticationRequest SetUserName(string value) { userName = value; return this; }
        public AuthenticationRequest SetPassword(string value) { password = value; return this; }

        public void Send(Action<AuthenticationResponse> callback)
        {
            UnityEngine.EngineLoop.NextFrame(() => callback(Backend.Authenticate(userName, password)));
        }
    }

    public class RegistrationRequest
    {
        private string userName;
        private string password;
        private string displayName;

        public RegistrationRequest SetUserName(string value) { userName = value; return this; }
        public RegistrationRequest SetPassword(string value) { password = value; return this; }
        public RegistrationRequest SetDisplayName(string value) { displayName = value; return this; }

        public void Send(Action<RegistrationResponse> callback)
        {
            UnityEngine.EngineLoop.NextFrame(() => callback(Backend.Register(userName, password, displayName)));
        }
    }

    public class DeviceAuthenticationRequest
    {
        public void Send(Action<AuthenticationResponse> callback)
        {
            UnityEngine.EngineLoop.NextFrame(() => callback(Backend.AuthenticateDevice(UnityEngine.SystemInfo.deviceUniqueIdentifier)));
        }
    }

    public class LogEventRequest
    {
        private string eventKey;
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

        public LogEventRequest SetEventKey(string value) { eventKey = value; return this; }
        public LogEventRequest SetEventAttribute(string name, string value) { attributes[name] = value; return this; }

        public void Send(Action<LogEventResponse> callback)
        {
            UnityEngine.EngineLoop.NextFrame(() => callback(Backend.LogEvent(eventKey, attributes)));
        }
    }

    public class LeaderboardDataRequest
    {
        private string shortCode;
        private long entryCount;

        public LeaderboardDataRequest SetLeaderboardShortCode(string value) { shortCode = value; return this; }
        public LeaderboardDataRequest SetEntryCount(long value) { entryCount = value; return this; }

        public void Send(Action<LeaderboardDataResponse> callback)
        {
            UnityEngine.EngineLoop.NextFrame(() => callback(Backend.Leaderboard(new LeaderboardDataResponse(), shortCode, entryCount, false)));
        }
    }

    /// <summary>
    /// The entries around the signed-in player, at most entryCount on each side.
    /// </summary>
    public class AroundMeLeaderboardRequest
    {
        private string shortCode;
        private long entryCount;

        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string value) { shortCode = value; return this; }
        public AroundMeLeaderboardRequest SetEntryCount(long value) { entryCount = value; return this; }

        public void Send(Action<AroundMeLeaderboardResponse> callback)
        {
            UnityEngine.EngineLoop.NextFrame(() => callback(Backend.Leaderboard(new AroundMeLeaderboardResponse(), shortCode, entryCount, true)));
        }
    }
}
