// Stand-in for TorreBex's news server: GET /articles?q=&before=&after=&limit= over a JSON data file,
// read again on every request, so an article added to the file is a newly published one.
using System.Text.Json.Nodes;

namespace NewsServer
{
    public static class NewsServer
    {
        public static void Main(string[] args) => Create(args).Run();

        /// <summary>
        /// The server, from --urls and --data FILE (default: its own articles.json).
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var data = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "articles.json");
            app.MapGet("/articles", (string? q, DateTime? before, DateTime? after, int? limit) =>
            {
                var words = (q ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                return JsonNode.Parse(File.ReadAllText(data))!.AsArray()
                    .Select(article => (Article: article!, Published: article!["publishDate"]!.GetValue<DateTime>().ToUniversalTime()))
                    .Where(a => before == null || a.Published < before.Value.ToUniversalTime())
                    .Where(a => after == null || a.Published > after.Value.ToUniversalTime())
                    .Where(a => words.All(word => $"{a.Article["title"]} {a.Article["content"]}".Contains(word, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(a => a.Published)
                    .Take(limit ?? 20)
                    .Select(a => a.Article.DeepClone())
                    .ToList();
            });
            return app;
        }
    }
}
