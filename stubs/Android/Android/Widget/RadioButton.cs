// Stand-in for the Android host: android.widget.RadioButton; a tap only checks it.
using Android.Content;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        internal override void Toggle()
        {
            Checked = true;
        }
    }
}
