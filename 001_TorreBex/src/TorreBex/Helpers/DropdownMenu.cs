using TorreBex.ViewModels;
using Xamarin.Forms;

namespace TorreBex.Helpers
{
    /// <summary>
    /// The pages' dropdown menus: they grow from nothing when opened and shrink back when closed.
    /// </summary>
    public static class DropdownMenu
    {
        const double Height = 110;
        const double Width = 200;
        const double ClosedWidth = 50;

        /// <summary>
        /// Opens the menu when it is closed, else closes it.
        /// </summary>
        public static void Toggle(Frame menu, IMenuViewModel viewModel) => Show(menu, viewModel, !viewModel.IsMenuOpen);

        public static void Close(Frame menu, IMenuViewModel viewModel) => Show(menu, viewModel, false);

        static void Show(Frame menu, IMenuViewModel viewModel, bool open)
        {
            viewModel.IsMenuOpen = open;
            Resize(menu, VisualElement.HeightRequestProperty, open ? 0 : Height, open ? Height : 0);
            Resize(menu, VisualElement.WidthRequestProperty, open ? ClosedWidth : Width, open ? Width : ClosedWidth);
        }

        /// <summary>
        /// Animates one of the element's size requests from one value to the other.
        /// </summary>
        public static void Resize(VisualElement element, BindableProperty size, double from, double to) =>
            new Animation(value => element.SetValue(size, value), from, to).Commit(element, size.PropertyName, length: 200);
    }
}
