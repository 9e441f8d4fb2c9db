// Stand-in for the purity service of the CAS compatibility list (GET /api/public/compat_list_by_cas/{cas}/?ak=...),
// which PurchaseController.GetPurityHandler asks. It checks the CAS number it receives (format and check digit): a
// valid one is answered with that CAS and the purity specs given for it before (POST of a JSON array to the same
// path), an invalid one with 404. Every request is recorded in the log.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.RegularExpressions;

public static partial class Endpoints
{
    static readonly ConcurrentDictionary<string, JsonElement> _purity = new ConcurrentDictionary<string, JsonElement>();

    static partial void MapPurity(WebApplication app)
    {
        app.MapGet("/api/public/compat_list_by_cas/{cas}/", (string cas, string? ak) =>
        {
            Record("purity", "GET " + cas + " ak=" + ak);
            if (!IsCas(cas))
            {
                return Results.NotFound(new { error = "invalid cas", cas });
            }
            var spec = _purity.TryGetValue(cas, out var given) ? given : JsonDocument.Parse("[]").RootElement;
            return Results.Json(new { cas, spec });
        });
        app.MapPost("/api/public/compat_list_by_cas/{cas}/", async (string cas, HttpRequest request) =>
        {
            var body = await JsonDocument.ParseAsync(request.Body);
            Record("purity", "POST " + cas + " " + body.RootElement.GetRawText());
            if (!IsCas(cas) || body.RootElement.ValueKind != JsonValueKind.Array)
            {
                return Results.BadRequest();
            }
            _purity[cas] = body.RootElement.Clone();
            return Results.Ok();
        });
    }

    static bool IsCas(string cas)
    {
        var m = Regex.Match(cas, @"^(\d{2,7})-(\d{2})-(\d)$");
        if (!m.Success)
        {
            return false;
        }
        string digits = m.Groups[1].Value + m.Groups[2].Value;
        int sum = 0;
        for (int i = 0; i < digits.Length; i++)
        {
            sum += (digits[digits.Length - 1 - i] - '0') * (i + 1);
        }
        return sum % 10 == m.Groups[3].Value[0] - '0';
    }
}
