using Xamarin.Forms;

namespace TorreBex.Controls
{
    /// <summary>
    /// An Entry that the platforms draw without their underline or border.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
