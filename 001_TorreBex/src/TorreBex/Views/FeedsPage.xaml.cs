using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TorreBex.Helpers;
using TorreBex.ViewModels;
using TorreBex.Models;
using TorreBex.Common;
using FFImageLoading.Forms;
using System.Web;
using TorreBex.Controls;

namespace TorreBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedsPage : ContentPage
    {
        public FeedsPage()
        {
            InitializeComponent();
            refreshButton.Clicked += (sender, e) => newsCollectionView.ScrollTo(0);
        }

        private FeedsViewModel ViewModel => (FeedsViewModel)BindingContext;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.OnAppearingAsync();
        }

        private void Menu_Clicked(object sender, EventArgs e) => DropdownMenu.Toggle(dropdownMenu, ViewModel);

        private void MenuItem_Tapped(object sender, EventArgs e) => DropdownMenu.Close(dropdownMenu, ViewModel);

        private void newsCollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e) => ViewModel.IsAtTop = e.FirstVisibleItemIndex == 0;
    }
}
