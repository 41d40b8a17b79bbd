namespace TorreBex.ViewModels
{
    /// <summary>
    /// A view model whose page has a dropdown menu.
    /// </summary>
    public interface IMenuViewModel
    {
        bool IsMenuOpen { get; set; }
    }
}
