// Stand-in for the game's backend server: the in-memory state (accounts, tokens, Facebook links, highscores)
// and the lists computed from it. Everything is lost when the server stops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
    public sealed class Account
    {
        public string User, Password, Model, Platform, PlatformOs, PlatformOsVersion, Locale;
        public Guid Device, GameUuid;
    }

    public sealed class FacebookLink
    {
        public string Nation, AccessToken, FacebookId, Name;
        public DateTimeOffset? LastRefresh;
        public DateTimeOffset Expiration;
        public string[] Permissions;
    }

    public sealed class Highscore
    {
        public Guid Uuid;
        public string User, Nation, Signature;
        public bool Filled, LimitReached;
        public DateTimeOffset FilledAt;
        public long Score, Seed, Contribution;
        public int ModuleRange;
        public JsonNode Ambassador;
        public Stats Stats;
    }

    public sealed class Stats
    {
        public int Duration { get; set; }
        public int Distance { get; set; }
        public int Coins { get; set; }
        public int SuperCoins { get; set; }
        public int CountryCoins { get; set; }
        public int Magnets { get; set; }
        public int ExtraLives { get; set; }
        public int Multipliers { get; set; }
        public int BordersCrossed { get; set; }
    }

    /// <summary>Body of PUT connect/facebook (the game's FacebookConnectTransferObject; friends are ignored).</summary>
    public sealed class ConnectIn
    {
        public string Nation { get; set; }
        public string AccessToken { get; set; }
        public DateTimeOffset? LastRefresh { get; set; }
        public DateTimeOffset? Expiration { get; set; }
        public string[] Permissions { get; set; }
    }

    /// <summary>Body of PUT highscore/{uuid} (the game's HighscoreDataModelTransferObject; server-filled fields are ignored).</summary>
    public sealed class HighscoreIn
    {
        public Guid Uuid { get; set; }
        public string AccountUuid { get; set; }
        public long Score { get; set; }
        public long Seed { get; set; }
        public int ModuleRange { get; set; }
        public JsonNode Ambassador { get; set; }
        public Stats Stats { get; set; }
        public string Signature { get; set; }
    }

    public sealed class Store
    {
        private readonly object _lock = new object();
        private readonly Settings _settings;
        private readonly Dictionary<Guid, Account> _byDevice = new Dictionary<Guid, Account>();
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, (string User, DateTimeOffset Expires)> _access = new Dictionary<string, (string, DateTimeOffset)>();
        private readonly Dictionary<string, (string User, DateTimeOffset Expires)> _refresh = new Dictionary<string, (string, DateTimeOffset)>();
        private readonly Dictionary<string, FacebookLink> _links = new Dictionary<string, FacebookLink>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<Guid, Highscore> _scores = new Dictionary<Guid, Highscore>();

        public Store(Settings settings, List<JsonObject> matches)
        {
            _settings = settings;
            Matches = matches;
        }

        public List<JsonObject> Matches { get; }

        // ---- accounts and tokens ----

        /// <summary>One account per device: a second register of the same device gets the same credentials back.</summary>
        public Account Register(Guid device, Guid game, string model, string platform, string os, string osVersion, string locale)
        {
            lock (_lock)
            {
                if (!_byDevice.TryGetValue(device, out Account account))
                {
                    account = new Account { Device = device, User = Guid.NewGuid().ToString("D"), Password = RandomHex(16) };
                    _byDevice[device] = account;
                    _accounts[account.User] = account;
                }
                account.GameUuid = game;
                account.Model = model; account.Platform = platform; account.PlatformOs = os;
                account.PlatformOsVersion = osVersion; account.Locale = locale;
                return account;
            }
        }

        public bool KnowsGame(Guid id)
        {
            lock (_lock) return id != Guid.Empty && (id == _settings.GameUuid || _accounts.Values.Any(a => a.GameUuid == id));
        }

        public Account CheckPassword(string user, string password)
        {
            lock (_lock)
                return user != null && _accounts.TryGetValue(user, out Account a) && FixedEquals(a.Password, password ?? "") ? a : null;
        }

        public object IssueTokens(string user)
        {
            lock (_lock)
            {
                DateTimeOffset now = DateTimeOffset.UtcNow;
                foreach (string t in _access.Where(p => p.Value.Expires < now).Select(p => p.Key).ToList()) _access.Remove(t);
                foreach (string t in _refresh.Where(p => p.Value.Expires < now).Select(p => p.Key).ToList()) _refresh.Remove(t);
                // Hex only: the game puts the refresh token into the form body without escaping it.
                string access = RandomHex(32), refresh = RandomHex(32);
                _access[access] = (user, now.AddSeconds(_settings.AccessTokenSeconds));
                _refresh[refresh] = (user, now.AddSeconds(_settings.RefreshTokenSeconds));
                return new { access_token = access, token_type = "bearer", expires_in = _settings.AccessTokenSeconds, refresh_token = refresh };
            }
        }

        /// <summary>refresh_token grant: the refresh token is used up and a new pair is issued.</summary>
        public object Refresh(string refreshToken)
        {
            lock (_lock)
            {
                if (refreshToken == null || !_refresh.TryGetValue(refreshToken, out var entry) || entry.Expires < DateTimeOffset.UtcNow) return null;
                _refresh.Remove(refreshToken);
                return IssueTokens(entry.User);
            }
        }

        public string UserOfAccessToken(string token)
        {
            lock (_lock)
                return _access.TryGetValue(token, out var entry) && entry.Expires > DateTimeOffset.UtcNow && _accounts.ContainsKey(entry.User) ? entry.User : null;
        }

        // ---- Facebook links ----

        public FacebookLink GetLink(string user)
        {
            lock (_lock) return _links.TryGetValue(user, out FacebookLink link) ? link : null;
        }

        public void Link(string user, ConnectIn body)
        {
            lock (_lock)
            {
                // The server cannot ask Facebook who owns the token, so the owner comes from the settings (token -> id,
                // name); an unknown token keeps the account's earlier identity or gets one derived from the account.
                _links.TryGetValue(user, out FacebookLink old);
                string fallbackId = old?.FacebookId ?? "fb-" + user.Replace("-", "").Substring(0, 12);
                string fallbackName = old?.Name ?? "Player " + user.Substring(0, 4);
                (string Id, string Name) known = _settings.FacebookUsers.TryGetValue(body.AccessToken, out var u) ? u : (null, null);
                _links[user] = new FacebookLink
                {
                    Nation = body.Nation, AccessToken = body.AccessToken, LastRefresh = body.LastRefresh,
                    Expiration = body.Expiration ?? DateTimeOffset.MinValue, Permissions = body.Permissions ?? new string[0],
                    FacebookId = string.IsNullOrEmpty(known.Id) ? fallbackId : known.Id,
                    Name = string.IsNullOrEmpty(known.Name) ? fallbackName : known.Name
                };
            }
        }

        public void Unlink(string user)
        {
            lock (_lock) _links.Remove(user);
        }

        /// <summary>The link as FacebookConnectTransferObject. Friends: every other account linked on this server.</summary>
        public object ConnectDto(string user)
        {
            lock (_lock)
            {
                FacebookLink link = _links[user];
                return new
                {
                    nation = link.Nation, accessToken = link.AccessToken, lastRefresh = link.LastRefresh,
                    expiration = link.Expiration, permissions = link.Permissions,
                    friends = _links.Where(p => !string.Equals(p.Key, user, StringComparison.OrdinalIgnoreCase))
                        .OrderBy(p => p.Value.Name, StringComparer.Ordinal).Select(p => Profile(p.Value)).ToList()
                };
            }
        }

        private object Profile(FacebookLink link) => link == null ? null : new
        {
            facebookId = link.FacebookId, name = link.Name, nation = link.Nation,
            profileImageUrl = string.IsNullOrEmpty(_settings.PictureUrl) ? "" : string.Format(CultureInfo.InvariantCulture, _settings.PictureUrl, link.FacebookId)
        };

        // ---- highscores ----

        public Guid CreateHighscore(string user)
        {
            lock (_lock)
            {
                Highscore record = new Highscore { Uuid = Guid.NewGuid(), User = user };
                _scores[record.Uuid] = record;
                return record.Uuid;
            }
        }

        /// <summary>Fills a record made by POST: checks owner and signature, then works out the nation contribution.</summary>
        public IResult FillHighscore(string user, Guid uuid, HighscoreIn body)
        {
            lock (_lock)
            {
                if (!_scores.TryGetValue(uuid, out Highscore record)) return Program.Error(404, "not_found", "no highscore " + uuid);
                if (!string.Equals(record.User, user, StringComparison.OrdinalIgnoreCase)) return Program.Error(403, "forbidden", "not your highscore");
                if (record.Filled) return Program.Error(409, "conflict", "highscore already submitted");
                if (body.Uuid != uuid) return Program.Error(400, "invalid_request", "uuid does not match the path");
                if (!string.Equals(body.AccountUuid, user, StringComparison.OrdinalIgnoreCase)) return Program.Error(400, "invalid_request", "accountUuid is not the token's account");
                if (body.Score < 0 || body.ModuleRange < 0) return Program.Error(400, "invalid_request", "score and moduleRange must not be negative");
                string expected = Signature(uuid, body.AccountUuid, body.Seed, body.Score, body.ModuleRange);
                if (!string.Equals(expected, body.Signature, StringComparison.Ordinal)) return Program.Error(400, "invalid_signature", "signature does not match");

                DateTimeOffset now = DateTimeOffset.UtcNow;
                record.Filled = true; record.FilledAt = now;
                record.Score = body.Score; record.Seed = body.Seed; record.ModuleRange = body.ModuleRange;
                record.Ambassador = body.Ambassador?.DeepClone(); record.Stats = body.Stats ?? new Stats(); record.Signature = expected;
                // A run counts for the player's nation only with a Facebook link, and at most MaxContributionCount runs a day (UTC).
                if (_links.TryGetValue(user, out FacebookLink link))
                {
                    int usedToday = _scores.Values.Count(s => s != record && s.Filled && s.Nation != null
                        && string.Equals(s.User, user, StringComparison.OrdinalIgnoreCase) && s.FilledAt.UtcDateTime.Date == now.UtcDateTime.Date);
                    if (usedToday < _settings.MaxContributionCount)
                    {
                        record.Nation = link.Nation;
                        record.Contribution = (long)Math.Round(body.Score * _settings.NationContributionFactor);
                    }
                    else record.LimitReached = true;
                }
                return Program.Ok(RecordDto(record));
            }
        }

        public List<object> PersonalList(string user)
        {
            lock (_lock)
                return Filled().Where(s => string.Equals(s.User, user, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(s => s.Score).ThenBy(s => s.FilledAt).Take(_settings.ListSize).Select(RecordDto).ToList();
        }

        /// <summary>Best run of the caller and of each friend (every account linked to Facebook); empty without a link.</summary>
        public List<object> SocialList(string user)
        {
            lock (_lock)
            {
                if (!_links.ContainsKey(user)) return new List<object>();
                return Filled().Where(s => _links.ContainsKey(s.User))
                    .GroupBy(s => s.User, StringComparer.OrdinalIgnoreCase)
                    .Select(g => g.OrderByDescending(s => s.Score).ThenBy(s => s.FilledAt).First())
                    .OrderByDescending(s => s.Score).ThenBy(s => s.FilledAt).Take(_settings.ListSize).Select(RecordDto).ToList();
            }
        }

        /// <summary>Nation ranking (sum of contributions; linked nations without points show 0) and the caller's part.</summary>
        public object NationList(string user)
        {
            lock (_lock)
            {
                Dictionary<string, long> totals = Filled().Where(s => s.Nation != null)
                    .GroupBy(s => s.Nation).ToDictionary(g => g.Key, g => g.Sum(s => s.Contribution));
                foreach (FacebookLink l in _links.Values) totals.TryAdd(l.Nation, 0);
                string nation = _links.TryGetValue(user, out FacebookLink link) ? link.Nation : null;
                long contribution = nation == null ? 0 : Filled().Where(s => s.Nation == nation && string.Equals(s.User, user, StringComparison.OrdinalIgnoreCase)).Sum(s => s.Contribution);
                return new
                {
                    nation, contribution,
                    scores = totals.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal)
                        .Select(p => new { nation = p.Key, score = p.Value }).ToList()
                };
            }
        }

        private IEnumerable<Highscore> Filled() => _scores.Values.Where(s => s.Filled);

        private object RecordDto(Highscore s) => new
        {
            uuid = s.Uuid.ToString("D"), accountUuid = s.User,
            profile = _links.TryGetValue(s.User, out FacebookLink link) ? Profile(link) : null,
            score = s.Score, seed = s.Seed, moduleRange = s.ModuleRange, ambassador = s.Ambassador ?? JsonValue.Create(0),
            nationContribution = s.Contribution, nationContributionLimitReached = s.LimitReached,
            maxContributionCount = _settings.MaxContributionCount, stats = s.Stats, signature = s.Signature
        };

        // ---- hashing ----

        /// <summary>As the game's HighscoreDataModel.Signature: Base64(SHA1(UTF8(uuid + accountUuid + seed + score + moduleRange))).</summary>
        public static string Signature(Guid uuid, string accountUuid, long seed, long score, int moduleRange)
        {
            string input = uuid.ToString("D") + accountUuid + seed.ToString(CultureInfo.InvariantCulture)
                + score.ToString(CultureInfo.InvariantCulture) + moduleRange.ToString(CultureInfo.InvariantCulture);
            return Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(input)));
        }

        public static bool FixedEquals(string a, string b) =>
            CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(a ?? ""), Encoding.UTF8.GetBytes(b ?? ""));

        private static string RandomHex(int bytes) => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(bytes));
    }
}
