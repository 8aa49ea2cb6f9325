// Stand-in for the Android host: android.widget.EditText; the Device types into it.
using Android.Content;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}
