using System;
using MvvmHelpers;
using Newtonsoft.Json;
using SQLite;

namespace TorreBex.Models
{
    /// <summary>
    /// An article of the news API; bookmarked ones are stored in the database.
    /// </summary>
    public class Article : ObservableObject
    {
        bool isSaved;

        [PrimaryKey]
        public string Id { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The article's body, as HTML.
        /// </summary>
        public string Content { get; set; }

        public string Author { get; set; }

        public string Image { get; set; }

        public string Url { get; set; }

        [JsonProperty("publishDate")]
        public DateTime PublishedAt { get; set; }

        [Ignore]
        public Source Source { get; set; }

        public string PublishDate => PublishedAt.ToLocalTime().ToString("dd/MM/yyyy");

        public string PublishTime => PublishedAt.ToLocalTime().ToString("HH:mm");

        /// <summary>
        /// Whether the article is bookmarked, as the database says.
        /// </summary>
        [Ignore]
        public bool IsSaved
        {
            get => isSaved;
            set => SetProperty(ref isSaved, value);
        }
    }
}
