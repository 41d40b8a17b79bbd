/*
 * A bookmark control with three bindable properties: IsSaved, Command and CommandParameter. A tap
 * on the view runs Command with CommandParameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TorreBex.Controls
{
    /// <summary>
    /// The article's bookmark; its look is the app's BookmarkButton ControlTemplate, and a tap runs Command.
    /// </summary>
    public class BookmarkButton : ContentView
    {
        /// <summary>
        /// TwoWay by default, so a binding on IsSaved writes changes back to its source without
        /// setting the mode.
        /// </summary>
        public static readonly BindableProperty IsSavedProperty = BindableProperty.Create(nameof(IsSaved), typeof(bool), typeof(BookmarkButton), false, BindingMode.TwoWay);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BookmarkButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BookmarkButton));

        public BookmarkButton()
        {
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // CanExecute is checked first; when Command is null or refuses, the tap does
                    // nothing.
                    if (Command?.CanExecute(CommandParameter) == true)
                        Command.Execute(CommandParameter);
                })
            });
        }

        public bool IsSaved { get => (bool)GetValue(IsSavedProperty); set => SetValue(IsSavedProperty, value); }

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    }
}
