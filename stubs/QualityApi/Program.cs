// Stands in for the Quality API server that the app talks to (CyroTro's WebApiService, ApiUploadService and
// ApiDownloadService, CyroTro.Qualidade's QualityAPIService, the lookups and the recover-password pages).
// Its data is held in memory: loaded at start from seed.json (copied beside the program) and changed by what
// the client sends. Start: dotnet run --project stubs/QualityApi -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

QualityApi.Server.Build(args).Run();

namespace QualityApi
{
    /// <summary>The server's data: the seed's tables (JSON objects, names read case-insensitively), the
    /// accounts, issued tokens and stored files. Tests running the server in-process get it from app.Services.</summary>
    public class Store
    {
        public static readonly JsonNodeOptions Ci = new() { PropertyNameCaseInsensitive = true };
        public readonly Dictionary<string, JsonArray> Tables = new(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Bearer = new();                                          // access token -> userName
        public readonly Dictionary<string, string> RecoveryTokens = new(StringComparer.OrdinalIgnoreCase);  // e-mail -> token
        public readonly Dictionary<string, MemoryStream> Uploads = new();                                   // guid -> bytes so far
        public readonly Dictionary<string, int> UploadIds = new(StringComparer.OrdinalIgnoreCase);          // ended guid -> file id
        public readonly Dictionary<int, byte[]> Files = new();

        public Store(string seedPath)
        {
            var seed = JsonNode.Parse(File.ReadAllText(seedPath), Ci).AsObject();
            foreach (var f in seed["files"].AsArray())
                Files[(int)f["id"]] = Convert.FromBase64String((string)f["base64"]);
            foreach (var (name, rows) in seed)
                if (name != "files") Tables[name] = rows.AsArray();
        }

        public JsonArray this[string table] => Tables[table];

        public JsonObject Account(string field, string value) =>
            this["accounts"].FirstOrDefault(a => string.Equals((string)a[field], value, StringComparison.OrdinalIgnoreCase))?.AsObject();

        public string BearerUser(string header) =>
            header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && Bearer.TryGetValue(header[7..].Trim(), out var u) ? u : null;

        public string BasicUser(string header)
        {
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
            var s = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim()));
            var i = s.IndexOf(':');
            var acc = i < 0 ? null : Account("userName", s[..i]);
            return acc != null && (string)acc["password"] == s[(i + 1)..] ? (string)acc["userName"] : null;
        }
    }

    public static class Server
    {
        const string V1 = "/api/construction-projects/v1/";
        static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        // Query parameters that are not fields of the listed rows.
        static readonly HashSet<string> NotFields = new(StringComparer.OrdinalIgnoreCase) { "$filter", "page", "pageSize", "userCodeSync", "systemCode", "appId" };
        const string Rec = " recCreatedBy recCreatedOn recModifiedBy recModifiedOn";
        // What is kept of a body the client sends, per table: the client model's server fields.
        static readonly Dictionary<string, string[]> Fields = new()
        {
            ["formanswers"] = "formId answerId userCode usergroupId statusId description localDescription dueDate answerDate categoryObject userCodeGroup reccreatedby reccreatedon recmodifiedby recmodifiedon".Split(' '),
            ["formanswersitem"] = ("formId answerId questionId answerItemId imageId itemId observation answerText answerInteger answerDecimal answerDate HasImageSign" + Rec).Split(' '),
            ["formanswersitemattachmentnodata"] = ("formId answerId questionId answerItemId fileName fileType guidFile" + Rec).Split(' '),
            ["categorytasks"] = ("formId answerId companyId projectId taskId" + Rec).Split(' '),
            ["categorymeasurements"] = ("formId answerId companyId projectId contractId measurePeriod classification" + Rec).Split(' '),
        };

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var db = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(db);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();

            // Bearer token on the construction-projects API, Basic (login:password) on its file server and
            // downloads; any failure becomes the error JSON the client reads.
            app.Use(async (ctx, next) =>
            {
                try
                {
                    var path = ctx.Request.Path.Value ?? "";
                    if (path.StartsWith("/api/construction-projects/", StringComparison.OrdinalIgnoreCase))
                    {
                        var auth = ctx.Request.Headers.Authorization.ToString();
                        string user;
                        lock (db) user = path.Contains("/fileserver/") || path.Contains("/login/") ? db.BasicUser(auth) : db.BearerUser(auth);
                        if (user == null)
                        {
                            await Err(401, "FE401", "Usuário não autenticado.").ExecuteAsync(ctx);
                            return;
                        }
                        ctx.Items["user"] = user;
                    }
                    await next(ctx);
                }
                catch (Exception ex) when (!ctx.Response.HasStarted)
                {
                    await Err(400, "FE400", "Requisição inválida.", ex.Message).ExecuteAsync(ctx);
                }
            });

            app.MapPost("/api/connect/token", async (HttpRequest req) =>
            {
                var form = await req.ReadFormAsync();
                lock (db)
                {
                    var acc = (string)form["grant_type"] == "password" ? db.Account("userName", form["username"]) : null;
                    if (acc == null || (string)acc["password"] != (string)form["Password"])
                        return Err(400, "FE016", "Usuário ou senha inválidos.");
                    var token = Guid.NewGuid().ToString("N");
                    db.Bearer[token] = (string)acc["userName"];
                    return Json(new JsonObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 3600, ["refresh_token"] = Guid.NewGuid().ToString("N") });
                }
            });

            app.MapGet(V1 + "serverdate", () =>
            {
                var now = DateTimeOffset.Now;
                return Json(new JsonObject { ["id"] = "1", ["serverDateTime"] = Stamp(now.DateTime), ["offset"] = now.Offset.ToString("c") });
            });

            // Every listing: the plain parameters as equality on the field of that name, $filter, page/pageSize.
            app.MapGet("/api/construction-projects/{version}/{table}", (HttpContext ctx, string table) =>
            {
                var q = Query(ctx.Request);
                lock (db)
                {
                    if (table == "accounts" || !db.Tables.TryGetValue(table, out var rows))
                        return Err(404, "FE404", "Recurso não encontrado.", table);
                    IEnumerable<JsonNode> items = rows;
                    if (table == "formanswers")
                        items = items.Where(r => Visible(r, User(ctx)));
                    foreach (var (k, v) in q.Where(p => !NotFields.Contains(p.Key)))
                        items = items.Where(r => Filter.Same(r[k], v));
                    if (q.TryGetValue("$filter", out var f) && !string.IsNullOrWhiteSpace(f))
                        items = items.Where(Filter.Parse(f));
                    var list = items.ToList();
                    int page = q.TryGetValue("page", out var p) ? int.Parse(p) : 0, size = q.TryGetValue("pageSize", out var s) ? int.Parse(s) : 0;
                    var shown = page > 0 && size > 0 ? list.Skip((page - 1) * size).Take(size) : list;
                    return Json(new JsonObject { ["hasNext"] = page > 0 && size > 0 && list.Count > page * size, ["items"] = new JsonArray(shown.Select(i => i.DeepClone()).ToArray()) });
                }
            });

            app.MapPost(V1 + "formanswers", async (HttpContext ctx) =>
            {
                var body = await Body(ctx.Request);
                lock (db)
                {
                    var rows = db["formanswers"];
                    var a = Take("formanswers", body, new JsonObject(Store.Ci));
                    a["answerId"] = rows.Select(r => (int)r["answerId"]).DefaultIfEmpty(0).Max() + 1;
                    a["userCode"] ??= User(ctx);
                    a["userCodeGroup"] ??= "";
                    Touch(a, User(ctx), "reccreatedby", "reccreatedon");
                    Touch(a, User(ctx), "recmodifiedby", "recmodifiedon");
                    rows.Add(a);
                    return Json(a);
                }
            });

            app.MapPut(V1 + "formanswers/{id}", async (HttpContext ctx, string id) =>
            {
                var body = await Body(ctx.Request);
                var key = id.Split('|');
                lock (db)
                {
                    var a = db["formanswers"].FirstOrDefault(r => Filter.Same(r["formId"], key[0]) && Filter.Same(r["answerId"], key.ElementAtOrDefault(1)) && Visible(r, User(ctx)))?.AsObject();
                    if (a == null)
                        return Err(404, "FE404", "Inspeção não encontrada.", id);
                    body.Remove("formId");
                    body.Remove("answerId");
                    Take("formanswers", body, a);
                    Touch(a, User(ctx), "recmodifiedby", "recmodifiedon");
                    return Json(a);
                }
            });

            // One item per form/answer/question: created with a new answerItemId or updated; an uploaded
            // signature (guidFile) becomes its imageId.
            app.MapPost(V1 + "formanswersitemnoimage", async (HttpContext ctx) =>
            {
                var body = await Body(ctx.Request);
                lock (db)
                {
                    var rows = db["formanswersitem"];
                    var it = rows.FirstOrDefault(r => Match(r, body, "formId", "answerId", "questionId"))?.AsObject();
                    if (it == null)
                    {
                        it = new JsonObject(Store.Ci) { ["answerItemId"] = rows.Select(r => (int)r["answerItemId"]).DefaultIfEmpty(1000).Max() + 1 };
                        Touch(it, User(ctx), "recCreatedBy", "recCreatedOn");
                        rows.Add(it);
                    }
                    foreach (var f in new[] { "answerItemId", "recCreatedBy", "recCreatedOn" })
                        body.Remove(f);
                    Take("formanswersitem", body, it);
                    var guid = Filter.Text(body["guidFile"]);
                    if (!string.IsNullOrEmpty(guid))
                    {
                        if (!db.UploadIds.TryGetValue(guid, out var fileId))
                            return Err(400, "FE404", "Arquivo não enviado.", guid);
                        it["imageId"] = fileId;
                    }
                    Touch(it, User(ctx), "recModifiedBy", "recModifiedOn");
                    return Json(it);
                }
            });

            app.MapPost(V1 + "formanswersitemattachmentnodata", async (HttpContext ctx) =>
            {
                var body = await Body(ctx.Request);
                lock (db)
                {
                    var guid = Filter.Text(body["guidFile"]) ?? "";
                    if (!db.UploadIds.TryGetValue(guid, out var fileId))
                        return Err(400, "FE404", "Arquivo não enviado.", guid);
                    var rows = db["formanswersitemattachmentnodata"];
                    var at = Take("formanswersitemattachmentnodata", body, new JsonObject(Store.Ci));
                    at["id"] = (rows.Count + 1).ToString();
                    at["fileId"] = fileId;
                    Touch(at, User(ctx), "recCreatedBy", "recCreatedOn");
                    rows.Add(at);
                    return Json(at);
                }
            });

            // A task or a measurement period linked to an answer; the answer's categoryObject names it.
            foreach (var table in new[] { "categorytasks", "categorymeasurements" })
                app.MapPost(V1 + table, async (HttpContext ctx) =>
                {
                    var body = await Body(ctx.Request);
                    lock (db)
                    {
                        var row = Take(table, body, new JsonObject(Store.Ci));
                        row["id"] = $"{row["formId"]}|{row["answerId"]}";
                        Touch(row, User(ctx), "recCreatedBy", "recCreatedOn");
                        db[table].Add(row);
                        var answer = db["formanswers"].FirstOrDefault(r => Match(r, row, "formId", "answerId"));
                        var task = db["activity-tasks"].FirstOrDefault(r => table == "categorytasks" && Match(r, row, "companyId", "projectId", "taskId"));
                        var period = db["contract-periods"].FirstOrDefault(r => table == "categorymeasurements" && Match(r, row, "companyId", "projectId", "contractId")
                                                                                 && Filter.Same(r["period"], Filter.Text(row["measurePeriod"])));
                        if (answer != null && (task ?? period) != null)
                        {
                            answer["categoryObject"] = task != null ? $"{task["taskCode"]} - {task["name"]}" : $"{period["contractNumber"]} - {period["period"]}";
                            Touch(answer.AsObject(), User(ctx), "recmodifiedby", "recmodifiedon");
                        }
                        return Json(row);
                    }
                });

            // status 0 lets the user into the app; an account with refuseMessage is refused with it.
            app.MapPost(V1 + "inspection-form/form-validate-requirements", async (HttpContext ctx) =>
            {
                var body = await Body(ctx.Request);
                lock (db)
                {
                    var acc = db.Account("userName", Filter.Text(body["userCode"]));
                    var refuse = acc == null ? "Usuário não encontrado." : Filter.Text(acc["refuseMessage"]);
                    return Json(new JsonObject { ["status"] = refuse == null ? 0 : 1, ["statusMessage"] = refuse ?? "" });
                }
            });

            app.MapPost(V1 + "inspection-form/form-validate-inspectionstatus", async (HttpContext ctx) =>
            {
                var body = await Body(ctx.Request);
                lock (db)
                {
                    var a = db["formanswers"].FirstOrDefault(r => Match(r, body, "formId", "answerId"));
                    if (a == null)
                        return Err(404, "FE404", "Inspeção não encontrada.", $"{body["formId"]}|{body["answerId"]}");
                    if (Filter.Same(a["statusId"], "2"))
                        return Err(400, "SO006", "Esta inspeção já foi finalizada.", $"{a["formId"]}|{a["answerId"]}");
                    return Json(new JsonObject { ["status"] = 0, ["statusMessage"] = "OK" });
                }
            });

            app.MapGet(V1 + "fileserver/begin-upload", () =>
            {
                var guid = Guid.NewGuid().ToString();
                lock (db) db.Uploads[guid] = new MemoryStream();
                return Json(new JsonObject { ["guid"] = guid });
            });

            app.MapPost(V1 + "fileserver/upload", async (HttpContext ctx, string guid, int count) =>
            {
                var chunk = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(chunk);
                lock (db)
                {
                    if (!db.Uploads.TryGetValue(guid, out var upload))
                        return Err(404, "FE404", "Envio não iniciado.", guid);
                    if (chunk.Length != count)
                        return Err(400, "FE400", "Tamanho do bloco diferente de count.", $"{chunk.Length} != {count}");
                    chunk.WriteTo(upload);
                    return Json(new JsonObject { ["guid"] = guid, ["size"] = upload.Length });
                }
            });

            app.MapGet(V1 + "fileserver/end-upload", (string guid, bool canceled, long filesize) =>
            {
                lock (db)
                {
                    if (!db.Uploads.Remove(guid, out var upload))
                        return Err(404, "FE404", "Envio não iniciado.", guid);
                    if (canceled)
                        return Json(new JsonObject { ["guid"] = guid, ["canceled"] = true });
                    if (upload.Length != filesize)
                        return Err(400, "FE400", "Tamanho do arquivo diferente de filesize.", $"{upload.Length} != {filesize}");
                    var id = db.Files.Keys.DefaultIfEmpty(0).Max() + 1;
                    db.Files[id] = upload.ToArray();
                    db.UploadIds[guid] = id;
                    return Json(new JsonObject { ["guid"] = guid, ["fileId"] = id });
                }
            });

            app.MapGet(V1 + "login/download-file/{id:int}", (int id) => Download(db, id, "application/octet-stream"));
            app.MapGet(V1 + "login/download-image/{id:int}", (int id) => Download(db, id, "image/png"));

            // The recovery "e-mail" is a line on this program's output.
            app.MapPost("/api/framework/v1/users/{email}/recoveryPassword", (string email) =>
            {
                lock (db)
                {
                    if (db.Account("email", email) == null)
                        return Err(404, "FE404", "E-mail não cadastrado.", email);
                    var token = Random.Shared.Next(100000, 1000000).ToString();
                    db.RecoveryTokens[email] = token;
                    Console.WriteLine($"mail to {email}: token {token}");
                    return Json(new JsonObject());
                }
            });

            app.MapPost("/api/framework/v1/users/{email}/changePasswordWithToken", async (HttpContext ctx, string email) =>
            {
                var body = await Body(ctx.Request);
                lock (db)
                {
                    var acc = db.Account("email", email);
                    if (acc == null || !db.RecoveryTokens.TryGetValue(email, out var token) || token != Filter.Text(body["lastPassword"]))
                        return Err(400, "FE017", "Token inválido.", email);
                    var pass = Filter.Text(body["newPassword"]);
                    if (string.IsNullOrEmpty(pass) || pass != Filter.Text(body["confirmationPassword"]))
                        return Err(400, "FE018", "A nova senha e a confirmação não conferem.");
                    acc["password"] = pass;
                    db.RecoveryTokens.Remove(email);
                    return Json(new JsonObject());
                }
            });

            return app;
        }

        static string User(HttpContext ctx) => (string)ctx.Items["user"];

        // A user sees the answers whose userCode or userCodeGroup is theirs.
        static bool Visible(JsonNode answer, string user) => Filter.Same(answer["userCode"], user) || Filter.Same(answer["userCodeGroup"], user);

        static bool Match(JsonNode row, JsonNode other, params string[] fields) => fields.All(f => Filter.Same(row[f], Filter.Text(other[f])));

        static string Stamp(DateTime t) => t.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);

        static void Touch(JsonObject row, string user, string byField, string onField)
        {
            row[byField] = user;
            row[onField] = Stamp(DateTime.Now);
        }

        static JsonObject Take(string table, JsonObject from, JsonObject to)
        {
            foreach (var f in Fields[table])
                if (from.TryGetPropertyValue(f, out var v))
                    to[f] = v?.DeepClone();
            return to;
        }

        static async Task<JsonObject> Body(HttpRequest req) =>
            JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync(), Store.Ci)?.AsObject() ?? new JsonObject(Store.Ci);

        // The raw query, split by hand: the client does not encode it, so a '+' (a date's offset) stays a '+'.
        static Dictionary<string, string> Query(HttpRequest req)
        {
            var q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in (req.QueryString.Value ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var i = part.IndexOf('=');
                q[Uri.UnescapeDataString(i < 0 ? part : part[..i])] = i < 0 ? "" : Uri.UnescapeDataString(part[(i + 1)..]);
            }
            return q;
        }

        static IResult Download(Store db, int id, string type)
        {
            lock (db)
                return db.Files.TryGetValue(id, out var bytes) ? Results.Bytes(bytes, type) : Err(404, "FE404", "Arquivo não encontrado.", id.ToString());
        }

        static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(Out), "application/json");

        static IResult Err(int status, string code, string message, string detail = "") =>
            Results.Text(new JsonObject { ["code"] = code, ["message"] = message, ["detailMessage"] = detail }.ToJsonString(Out), "application/json", statusCode: status);
    }
}
