using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TorreBex.Models;

namespace TorreBex.Services
{
    /// <summary>
    /// Client of the news API: GET articles?q=&amp;before=&amp;after=&amp;limit=, newest first.
    /// </summary>
    public class NewsService
    {
        public const int PageSize = 20;

        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The setting TORREBEX_API, else the production address.
        /// </summary>
        public static string BaseUrl => Environment.GetEnvironmentVariable("TORREBEX_API") ?? "https://api.torrebex.example/";

        /// <summary>
        /// The articles that match every keyword (all when there are none), published strictly
        /// between after and before, each marked with its bookmark state from the database.
        /// </summary>
        public async Task<List<Article>> GetArticlesAsync(string keywords, DateTime? before = null, DateTime? after = null)
        {
            var url = $"{BaseUrl}articles?limit={PageSize}&q={Uri.EscapeDataString(keywords ?? "")}";
            if (before != null)
                url += "&before=" + Uri.EscapeDataString(before.Value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            if (after != null)
                url += "&after=" + Uri.EscapeDataString(after.Value.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            var articles = JsonConvert.DeserializeObject<List<Article>>(await client.GetStringAsync(url));
            foreach (var article in articles)
                article.IsSaved = App.Database.IsBookmarked(article.Id);
            return articles;
        }
    }
}
