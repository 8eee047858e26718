// GaltaRel.Stubs: a stand-in for Brevo's transactional e-mail API (/v3/smtp/...) and
// Google reCAPTCHA's siteverify, for running and testing the GaltaRel site on this machine.
// Behaviour is written from what the site's own code sends and reads; mails are only kept in memory.
// Run: dotnet GaltaRel.Stubs.dll --urls http://127.0.0.1:5917 --RecaptchaSecret SECRET
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;

// Serves Brevo's send, list and fetch routes and reCAPTCHA's siteverify from one in-memory
// dictionary: a send stores one Mail per recipient under a fresh uuid, all sharing one messageId,
// and the list and fetch routes read those entries back.
var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var recaptchaSecret = builder.Configuration["RecaptchaSecret"];
var mails = new ConcurrentDictionary<Guid, Mail>();

// Every /v3/... call needs an api-key header; any non-empty value is accepted.
app.Use(async (ctx, next) =>
{
    if (ctx.Request.Path.StartsWithSegments("/v3") && string.IsNullOrWhiteSpace(ctx.Request.Headers["api-key"]))
    {
        await Results.Json(new { code = "unauthorized", message = "api-key header missing" }, statusCode: 401).ExecuteAsync(ctx);
        return;
    }
    await next(ctx);
});

app.MapPost("/v3/smtp/email", async (HttpRequest request) =>
{
    SendRequest? req;
    try { req = await request.ReadFromJsonAsync<SendRequest>(); }
    catch (Exception e) when (e is JsonException or InvalidOperationException) { return BadRequest("body is not valid JSON: " + e.Message); }

    var recipients = req?.To?.OfType<Party>().Where(t => !string.IsNullOrWhiteSpace(t.Email)).ToList() ?? [];
    if (req is null || recipients.Count == 0) return BadRequest("at least one recipient with an email is required");
    if (string.IsNullOrEmpty(req.Subject)) return BadRequest("subject is required");
    // A missing htmlContent is rejected here, while Brevo also accepts textContent or a templateId
    // in its place.
    if (string.IsNullOrEmpty(req.HtmlContent)) return BadRequest("htmlContent is required");
    var attachments = req.Attachment ?? [];
    foreach (var a in attachments)
    {
        if (string.IsNullOrEmpty(a?.Content)) return BadRequest($"attachment '{a?.Name}' has no content");
        try { Convert.FromBase64String(a.Content); }
        catch (FormatException) { return BadRequest($"attachment '{a.Name}' content is not valid base64"); }
    }

    var messageId = $"<{Guid.NewGuid():N}@stand-in>";
    var now = DateTimeOffset.Now;
    var names = attachments.Select(a => a?.Name ?? "").ToList();
    foreach (var to in recipients)
    {
        // Each mail gets a requests and a delivered event at once, a second apart, whereas Brevo
        // records events as the message is actually processed and delivered.
        var events = new List<MailEvent> { new("requests", Iso(now), "127.0.0.1"), new("delivered", Iso(now.AddSeconds(1)), "127.0.0.1") };
        var mail = new Mail(Guid.NewGuid(), messageId, req.Subject, req.Sender?.Email ?? "", to.Email!, now, req.HtmlContent, names.Count, names, events);
        mails[mail.Uuid] = mail;
    }
    return Results.Json(new { messageId }, statusCode: 201);
});

app.MapGet("/v3/smtp/emails", (string? email, string? dateFrom, string? dateTo, string? limit, string? offset, string? sort) =>
{
    DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
    if (!string.IsNullOrEmpty(dateFrom) && !TryDay(dateFrom, out from)) return BadRequest("dateFrom must be yyyy-MM-dd");
    if (!string.IsNullOrEmpty(dateTo) && !TryDay(dateTo, out to)) return BadRequest("dateTo must be yyyy-MM-dd");
    int take = 50, skip = 0;
    if (limit is not null && (!int.TryParse(limit, out take) || take < 0)) return BadRequest("limit must be a number >= 0");
    if (offset is not null && (!int.TryParse(offset, out skip) || skip < 0)) return BadRequest("offset must be a number >= 0");

    var found = mails.Values.Where(m => string.IsNullOrEmpty(email) || string.Equals(m.Email, email, StringComparison.OrdinalIgnoreCase))
                            .Where(m => m.Date.Date >= from.Date && m.Date.Date <= to.Date);
    var ordered = string.Equals(sort, "asc", StringComparison.OrdinalIgnoreCase) ? found.OrderBy(m => m.Date) : found.OrderByDescending(m => m.Date);
    var list = ordered.ThenBy(m => m.Email, StringComparer.OrdinalIgnoreCase).ToList();
    var page = list.Skip(skip).Take(take)
                   .Select(m => new { uuid = m.Uuid, messageId = m.MessageId, subject = m.Subject, from = m.From, email = m.Email, date = Iso(m.Date) });
    return Results.Json(new { count = list.Count, transactionalEmails = page });
});

app.MapGet("/v3/smtp/emails/{uuid}", (string uuid) =>
    Guid.TryParse(uuid, out var id) && mails.TryGetValue(id, out var m)
        ? Results.Json(new { subject = m.Subject, email = m.Email, from = m.From, date = Iso(m.Date), body = m.Body,
                             attachmentCount = m.AttachmentCount, attachments = m.Attachments,
                             events = m.Events.Select(e => new { name = e.Name, time = e.Time, ip = e.Ip }) })
        : Results.Json(new { code = "document_not_found", message = "no e-mail with uuid " + uuid }, statusCode: 404));

app.MapMethods("/recaptcha/api/siteverify", ["GET", "POST"], async (HttpRequest request) =>
{
    string? secret = request.Query["secret"], response = request.Query["response"];
    if (request.HasFormContentType)
    {
        var form = await request.ReadFormAsync();
        if (string.IsNullOrEmpty(secret)) secret = form["secret"];
        if (string.IsNullOrEmpty(response)) response = form["response"];
    }
    var errors = new List<string>();
    if (string.IsNullOrEmpty(secret)) errors.Add("missing-input-secret");
    else if (string.IsNullOrEmpty(recaptchaSecret) || secret != recaptchaSecret) errors.Add("invalid-input-secret");
    // The response token is only checked for presence, so any non-empty value passes with the
    // right secret, unlike Google, which rejects an invalid or reused token with
    // invalid-input-response.
    if (string.IsNullOrEmpty(response)) errors.Add("missing-input-response");
    return errors.Count == 0
        ? Results.Json(new Dictionary<string, object> { ["success"] = true })
        : Results.Json(new Dictionary<string, object> { ["success"] = false, ["error-codes"] = errors });
});

if (string.IsNullOrEmpty(recaptchaSecret))
    app.Logger.LogWarning("No --RecaptchaSecret given: every siteverify call will answer success=false.");
app.Run();

static IResult BadRequest(string message) => Results.Json(new { code = "invalid_parameter", message }, statusCode: 400);
static string Iso(DateTimeOffset d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", CultureInfo.InvariantCulture);
static bool TryDay(string s, out DateTime d) => DateTime.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);

record Party(string? Name, string? Email);
record Attachment(string? Name, string? Content);
record SendRequest(Party? Sender, List<Party?>? To, string? Subject, string? HtmlContent, List<Attachment?>? Attachment);
record MailEvent(string Name, string Time, string Ip);
record Mail(Guid Uuid, string MessageId, string Subject, string From, string Email, DateTimeOffset Date, string Body,
            int AttachmentCount, List<string> Attachments, List<MailEvent> Events);
