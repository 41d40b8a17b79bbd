// Stand-in for Xamarin.CommunityToolkit (not served here): only the members TorreBex calls.
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// A tap on the element runs Command with CommandParameter, through a tap gesture it adds.
    /// </summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached(
            "Command", typeof(ICommand), typeof(TouchEffect), null, propertyChanged: OnCommandChanged);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached(
            "CommandParameter", typeof(object), typeof(TouchEffect), null);

        /// <summary>
        /// NativeAnimation is only stored in this stub and nothing reads it, whereas the toolkit's
        /// TouchEffect uses it to turn on the platform's own touch animation.
        /// </summary>
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached(
            "NativeAnimation", typeof(bool), typeof(TouchEffect), false);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

        public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject view, object value) => view.SetValue(CommandParameterProperty, value);

        public static bool GetNativeAnimation(BindableObject view) => (bool)view.GetValue(NativeAnimationProperty);

        public static void SetNativeAnimation(BindableObject view, bool value) => view.SetValue(NativeAnimationProperty, value);

        static readonly BindableProperty TapProperty = BindableProperty.CreateAttached(
            "Tap", typeof(TapGestureRecognizer), typeof(TouchEffect), null);

        static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view) || view.GetValue(TapProperty) != null)
                return;
            // The stub runs Command through a Forms tap gesture that it adds once to each view and
            // never removes, whereas the toolkit's TouchEffect is a routing effect carried out by
            // platform code.
            var tap = new TapGestureRecognizer { Command = new Command(() => Run(view)) };
            view.SetValue(TapProperty, tap);
            view.GestureRecognizers.Add(tap);
        }

        static void Run(View view)
        {
            var command = GetCommand(view);
            var parameter = GetCommandParameter(view);
            if (command?.CanExecute(parameter) == true)
                command.Execute(parameter);
        }
    }

    /// <summary>
    /// Rounds the given corners of an element; only its look, which this stand-in leaves to the platform.
    /// </summary>
    public static class CornerRadiusEffect
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached(
            "CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius));

        public static CornerRadius GetCornerRadius(BindableObject view) => (CornerRadius)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, CornerRadius value) => view.SetValue(CornerRadiusProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// A round picture with a text in its place while there is none.
    /// </summary>
    public class AvatarView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AvatarView));
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(AvatarView), 40d);
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(AvatarView));
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(AvatarView), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AvatarView), Color.Default);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is true);

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is true);
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        /// <summary>
        /// Keeps the toolkit's assembly from being linked away; there is nothing else to set up.
        /// </summary>
        public static void Init()
        {
        }
    }
}
