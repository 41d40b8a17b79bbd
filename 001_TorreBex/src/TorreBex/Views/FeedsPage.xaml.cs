using Xamarin.Forms;
using Xamarin.Forms.Xaml;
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
    }
}
