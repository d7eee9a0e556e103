// Stand-in for the game's backend server. A plain HTTP server on 127.0.0.1 (port from --urls) that answers
// the endpoints the game calls (Shared/Services/BackendService.cs, Shared/Proxies/BackendProxy.cs) from state
// kept in memory: registered accounts, OAuth tokens, Facebook links, submitted highscores. Lists and the nation
// ranking are computed from what was submitted; the Euro match results come from euro-matches.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public static class Program
    {
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            Settings settings = new Settings(builder.Configuration);
            WebApplication app = builder.Build();
            ILogger log = app.Services.GetService(typeof(ILoggerFactory)) is ILoggerFactory lf ? lf.CreateLogger("GameServer") : null;
            Store store = new Store(settings, LoadMatches(settings.EuroMatchesFile));

            // The game builds URLs by string concatenation, which can give "//"; collapse it. Then strip the path
            // of the game url (default /game) so that {URL}/v1/... and {gamesUrl}/v1/... reach the same routes.
            app.Use(async (ctx, next) =>
            {
                string path = ctx.Request.Path.Value ?? "/";
                if (path.Contains("//")) ctx.Request.Path = new PathString(Regex.Replace(path, "/{2,}", "/"));
                ctx.Response.Headers["X-Server-Version"] = settings.ServerVersion;
                await next();
                log?.LogInformation("{Method} {Path} -> {Status}", ctx.Request.Method, ctx.Request.PathBase + ctx.Request.Path, ctx.Response.StatusCode);
            });
            if (settings.GamePathBase.Length > 0) app.UsePathBase(settings.GamePathBase);
            app.UseRouting();

            // ---- open endpoints ----
            app.MapGet("/v1/auth/ping", () => Ok(new { status = "ok", serverVersion = settings.ServerVersion }));

            app.MapPost("/v1/auth/register", async (HttpContext ctx) =>
            {
                JsonObject body = await ReadJson(ctx.Request) as JsonObject;
                if (body == null) return Error(400, "invalid_request", "JSON object expected");
                if (!Guid.TryParse(Str(body, "uuid"), out Guid device)) return Error(400, "invalid_request", "uuid (device id) must be a GUID");
                // The nested game object's name is whatever the client's transfer object uses; answer with the same name.
                string gameKey = body.Where(p => p.Value is JsonObject && p.Key.IndexOf("game", StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(p => p.Key).FirstOrDefault() ?? "game";
                Guid gameUuid = Guid.TryParse(Str(body[gameKey] as JsonObject, "uuid"), out Guid g) ? g : settings.GameUuid;
                if (settings.GameUuid != Guid.Empty && gameUuid != settings.GameUuid) return Error(404, "unknown_game", "no game " + gameUuid);
                Account account = store.Register(device, gameUuid, Str(body, "model"), Str(body, "platform"), Str(body, "platformOs"),
                    Str(body, "platformOsVersion"), Str(body, "locale"));
                JsonObject answer = new JsonObject
                {
                    ["uuid"] = device.ToString("D"), ["model"] = account.Model, ["platform"] = account.Platform,
                    ["platformOs"] = account.PlatformOs, ["platformOsVersion"] = account.PlatformOsVersion, ["locale"] = account.Locale,
                    ["accountUser"] = account.User, ["accountPassword"] = account.Password,
                    [gameKey] = JsonSerializer.SerializeToNode(GameDto(settings, ctx, account.GameUuid), Json)
                };
                return Ok(answer);
            });

            app.MapPost("/oauth/token", async (HttpContext ctx) =>
            {
                if (!ClientAuthenticated(ctx.Request, settings))
                {
                    ctx.Response.Headers["WWW-Authenticate"] = "Basic realm=\"gametwo\"";
                    return Error(401, "invalid_client", "Basic client authentication failed");
                }
                string text;
                using (StreamReader reader = new StreamReader(ctx.Request.Body, Encoding.UTF8)) text = await reader.ReadToEndAsync();
                Dictionary<string, Microsoft.Extensions.Primitives.StringValues> form = QueryHelpers.ParseQuery(text);
                string Field(string name) => form.TryGetValue(name, out var v) ? v.ToString() : null;
                ctx.Response.Headers["Cache-Control"] = "no-store";
                switch (Field("grant_type"))
                {
                    case "password":
                        Account account = store.CheckPassword(Field("username"), Field("password"));
                        if (account == null) return Error(400, "invalid_grant", "unknown user or wrong password");
                        return Ok(store.IssueTokens(account.User));
                    case "refresh_token":
                        object issued = store.Refresh(Field("refresh_token"));
                        return issued == null ? Error(400, "invalid_grant", "refresh token unknown or expired") : Ok(issued);
                    default:
                        return Error(400, "unsupported_grant_type", "grant_type must be password or refresh_token");
                }
            });

            // ---- endpoints that need a Bearer token ----
            RouteGroupBuilder api = app.MapGroup("");
            api.AddEndpointFilter(async (fctx, next) =>
            {
                HttpContext ctx = fctx.HttpContext;
                string header = ctx.Request.Headers["Authorization"].ToString();
                string user = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? store.UserOfAccessToken(header.Substring(7).Trim()) : null;
                if (user == null)
                {
                    ctx.Response.Headers["WWW-Authenticate"] = "Bearer error=\"invalid_token\"";
                    return Error(401, "invalid_token", "missing, unknown or expired bearer token");
                }
                ctx.Items["user"] = user;
                return await next(fctx);
            });

            api.MapGet("/v1/auth/games/{uuid}", (HttpContext ctx, string uuid) =>
                Guid.TryParse(uuid, out Guid id) && store.KnowsGame(id) ? Ok(GameDto(settings, ctx, id)) : Error(404, "unknown_game", "no game " + uuid));

            api.MapGet("/v1/gametwo/welcome", (HttpContext ctx) => Ok(new
            {
                euroMatches = new { matches = store.Matches },
                nationHighscore = store.NationList(User(ctx))
            }));

            api.MapGet("/v1/gametwo/connect/facebook/{user}", (HttpContext ctx, string user) =>
            {
                if (!SameUser(ctx, user)) return Error(403, "forbidden", "not your account");
                FacebookLink link = store.GetLink(user);
                if (link == null) return Error(404, "not_linked", "no Facebook link for this account");
                if (link.Expiration > DateTimeOffset.MinValue && link.Expiration < DateTimeOffset.UtcNow)
                    return Error(412, "facebook_token_expired", "the stored Facebook token has expired; log in again");
                return Ok(store.ConnectDto(user));
            });

            api.MapPut("/v1/gametwo/connect/facebook/{user}", async (HttpContext ctx, string user) =>
            {
                if (!SameUser(ctx, user)) return Error(403, "forbidden", "not your account");
                ConnectIn body = await Read<ConnectIn>(ctx.Request);
                if (body == null || string.IsNullOrWhiteSpace(body.Nation) || string.IsNullOrWhiteSpace(body.AccessToken))
                    return Error(400, "invalid_request", "nation and accessToken are required");
                store.Link(user, body);
                return Ok(store.ConnectDto(user));
            });

            api.MapDelete("/v1/gametwo/connect/facebook/{user}", (HttpContext ctx, string user) =>
            {
                if (!SameUser(ctx, user)) return Error(403, "forbidden", "not your account");
                store.Unlink(user);
                return Results.NoContent();
            });

            api.MapPost("/v1/gametwo/highscore/", (HttpContext ctx) =>
            {
                Guid id = store.CreateHighscore(User(ctx));
                ctx.Response.Headers["Location"] = settings.GamesUrl(ctx) + "/v1/gametwo/highscore/" + id.ToString("D");
                return Results.StatusCode(201);
            });

            api.MapPut("/v1/gametwo/highscore/{uuid:guid}", async (HttpContext ctx, Guid uuid) =>
            {
                HighscoreIn body = await Read<HighscoreIn>(ctx.Request);
                if (body == null) return Error(400, "invalid_request", "JSON object expected");
                return store.FillHighscore(User(ctx), uuid, body);
            });

            api.MapGet("/v1/gametwo/highscore/personal", (HttpContext ctx) => Ok(new { scores = store.PersonalList(User(ctx)) }));
            api.MapGet("/v1/gametwo/highscore/social", (HttpContext ctx) => Ok(new { scores = store.SocialList(User(ctx)) }));
            api.MapGet("/v1/gametwo/highscore/nation", (HttpContext ctx) => Ok(store.NationList(User(ctx))));

            app.Run();
        }

        // ---- helpers ----
        internal static IResult Error(int status, string error, string description) =>
            Results.Json(new { error, error_description = description }, Json, statusCode: status);

        internal static IResult Ok(object body) => Results.Json(body, Json);

        private static string User(HttpContext ctx) => (string)ctx.Items["user"];

        private static bool SameUser(HttpContext ctx, string user) => string.Equals(User(ctx), user, StringComparison.OrdinalIgnoreCase);

        private static string Str(JsonObject o, string name)
        {
            if (o == null) return null;
            foreach (KeyValuePair<string, JsonNode> p in o)
                if (string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase) && p.Value is JsonValue v) return v.ToString();
            return null;
        }

        private static async Task<JsonNode> ReadJson(HttpRequest request)
        {
            try { return await JsonNode.ParseAsync(request.Body); } catch (JsonException) { return null; }
        }

        private static async Task<T> Read<T>(HttpRequest request) where T : class
        {
            try { return await JsonSerializer.DeserializeAsync<T>(request.Body, Json); } catch (JsonException) { return null; }
        }

        private static bool ClientAuthenticated(HttpRequest request, Settings settings)
        {
            string header = request.Headers["Authorization"].ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return false;
            string decoded;
            try { decoded = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); } catch (FormatException) { return false; }
            int colon = decoded.IndexOf(':');
            return colon >= 0 && Store.FixedEquals(decoded.Substring(0, colon), settings.ClientId)
                              && Store.FixedEquals(decoded.Substring(colon + 1), settings.ClientSecret);
        }

        private static object GameDto(Settings settings, HttpContext ctx, Guid uuid) => new
        {
            uuid = uuid.ToString("D"),
            packageName = settings.PackageName,
            name = settings.GameName,
            url = settings.GamesUrl(ctx),
            minClientVersion = settings.MinClientVersion
        };

        private static List<JsonObject> LoadMatches(string file)
        {
            string path = Path.IsPathRooted(file) ? file : Path.Combine(AppContext.BaseDirectory, file);
            JsonNode root = JsonNode.Parse(File.ReadAllText(path));
            JsonArray matches = (root as JsonObject)?["matches"] as JsonArray ?? root as JsonArray ?? new JsonArray();
            return matches.OfType<JsonObject>()
                .OrderByDescending(m => DateTime.Parse(m["date"].GetValue<string>(), CultureInfo.InvariantCulture))
                .Select(m => (JsonObject)m.DeepClone()).ToList();
        }
    }

    /// <summary>The server's settings (appsettings.json, overridable on the command line).</summary>
    public sealed class Settings
    {
        public readonly string ServerVersion, ClientId, ClientSecret, PackageName, GameName, MinClientVersion, GameUrl, GamePathBase;
        public readonly string EuroMatchesFile, PictureUrl;
        public readonly Guid GameUuid;
        public readonly int AccessTokenSeconds, RefreshTokenSeconds, MaxContributionCount, ListSize;
        public readonly double NationContributionFactor;
        public readonly Dictionary<string, (string Id, string Name)> FacebookUsers = new Dictionary<string, (string, string)>();

        public Settings(IConfiguration c)
        {
            ServerVersion = c["ServerVersion"] ?? "1.0.0";
            ClientId = c["ClientId"] ?? "";
            ClientSecret = c["ClientSecret"] ?? "";
            AccessTokenSeconds = c.GetValue("AccessTokenSeconds", 3600);
            RefreshTokenSeconds = c.GetValue("RefreshTokenSeconds", 30 * 24 * 3600);
            GameUuid = Guid.TryParse(c["Game:Uuid"], out Guid g) ? g : Guid.Empty;
            PackageName = c["Game:PackageName"] ?? "";
            GameName = c["Game:Name"] ?? "";
            MinClientVersion = c["Game:MinClientVersion"] ?? "1.0.0";
            GameUrl = (c["Game:Url"] ?? "").TrimEnd('/');
            GamePathBase = GameUrl.Length > 0 ? new Uri(GameUrl).AbsolutePath.TrimEnd('/') : "/game";
            MaxContributionCount = c.GetValue("MaxContributionCount", 10);
            NationContributionFactor = c.GetValue("NationContributionFactor", 1.0);
            ListSize = c.GetValue("ListSize", 50);
            EuroMatchesFile = c["EuroMatchesFile"] ?? "euro-matches.json";
            PictureUrl = c["Facebook:PictureUrl"] ?? "";
            foreach (IConfigurationSection user in c.GetSection("Facebook:Users").GetChildren())
                if (!string.IsNullOrEmpty(user["Token"])) FacebookUsers[user["Token"]] = (user["Id"], user["Name"]);
        }

        /// <summary>The game url handed out at register: the setting, or this server's own address + /game.</summary>
        public string GamesUrl(HttpContext ctx) =>
            GameUrl.Length > 0 ? GameUrl : ctx.Request.Scheme + "://" + ctx.Request.Host.Value + GamePathBase;
    }
}
