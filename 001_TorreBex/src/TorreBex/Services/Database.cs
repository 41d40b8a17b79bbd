/*
 * Wraps one synchronous SQLite connection holding two tables, Feed and Article. Feeds are saved
 * searches, and stored articles are bookmarks, so an article's presence in the table is its
 * bookmark state.
 */
using System.Collections.Generic;
using SQLite;
using TorreBex.Models;

namespace TorreBex.Services
{
    /// <summary>
    /// The saved feeds and the bookmarked articles, in one SQLite file.
    /// </summary>
    public class Database
    {
        readonly SQLiteConnection connection;

        public Database(string path)
        {
            connection = new SQLiteConnection(path);
            // CreateTable leaves existing tables and rows in place, so opening an existing file
            // keeps its data.
            connection.CreateTable<Feed>();
            connection.CreateTable<Article>();
        }

        public List<Feed> GetFeeds() => connection.Table<Feed>().ToList();

        public Feed FindFeed(string keywords) => connection.Table<Feed>().FirstOrDefault(f => f.Keywords == keywords);

        public void SaveFeed(Feed feed)
        {
            // Id 0 means never inserted. Insert fills the AutoIncrement Id, so a later save of the
            // same object updates its row.
            if (feed.Id == 0)
                connection.Insert(feed);
            else
                connection.Update(feed);
        }

        public void DeleteFeed(Feed feed) => connection.Delete(feed);

        public bool IsBookmarked(string id) => connection.Find<Article>(id) != null;

        /// <summary>
        /// InsertOrReplace is keyed by Id, so bookmarking the same article twice keeps one row.
        /// </summary>
        public void AddBookmark(Article article) => connection.InsertOrReplace(article);

        public void RemoveBookmark(Article article) => connection.Delete(article);
    }
}
