/*
 * A Button with a one-unit border whose colour follows the bindable ButtonOutlineColor.
 */
using Xamarin.Forms;

namespace TorreBex.Controls
{
    /// <summary>
    /// A Button drawn with an outline of ButtonOutlineColor.
    /// </summary>
    public class ButtonOutline : Button
    {
        /// <summary>
        /// The changed callback copies each new value into BorderColor; it does not run for the
        /// default, so the border keeps Button's own colour until a value is set.
        /// </summary>
        public static readonly BindableProperty ButtonOutlineColorProperty = BindableProperty.Create(
            nameof(ButtonOutlineColor), typeof(Color), typeof(ButtonOutline), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((Button)bindable).BorderColor = (Color)newValue);

        public ButtonOutline()
        {
            BorderWidth = 1;
        }

        public Color ButtonOutlineColor
        {
            get => (Color)GetValue(ButtonOutlineColorProperty);
            set => SetValue(ButtonOutlineColorProperty, value);
        }
    }
}
