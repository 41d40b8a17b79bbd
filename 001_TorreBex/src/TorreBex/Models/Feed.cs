using MvvmHelpers;
using SQLite;

namespace TorreBex.Models
{
    /// <summary>
    /// A saved search: its keywords, shown under a title the user may change.
    /// </summary>
    public class Feed : ObservableObject
    {
        string title;

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public string Keywords { get; set; }
    }
}
