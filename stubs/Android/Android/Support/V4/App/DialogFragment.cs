// Stand-in for the Android host: support-v4 DialogFragment, whose dialog the Device shows with its buttons.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class DialogFragment : Fragment
    {
        public const int StyleNoTitle = 1;

        private bool _cancelable = true;
        private bool _dismissed;

        public Dialog Dialog { get; private set; }

        public bool Cancelable
        {
            get { return _cancelable; }
            set
            {
                _cancelable = value;
                if (Dialog != null)
                {
                    Dialog.Cancelable = value;
                }
            }
        }

        /// <summary>
        /// Ignores style and theme, which Android's DialogFragment keeps for the dialog it creates.
        /// </summary>
        public void SetStyle(int style, int theme)
        {
        }

        public void Show(FragmentManager manager, string tag)
        {
            manager.BeginTransaction().Add(this, tag).CommitAllowingStateLoss();
        }

        public void Dismiss()
        {
            if (_dismissed)
            {
                return;
            }
            _dismissed = true;
            Dialog?.Dismiss();
            Activity?.SupportFragmentManager.Remove(this);
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!_dismissed)
            {
                _dismissed = true;
                Activity?.SupportFragmentManager.Remove(this);
            }
        }

        internal override void Create(ViewGroup container)
        {
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            if (Dialog != null)
            {
                Dialog.OwnerActivity = Activity;
                Dialog.Cancelable = _cancelable;
                Dialog.Dismissed = () => OnDismiss(Dialog);
            }
            View = OnCreateView(new LayoutInflater(Activity), null, null);
            if (View != null)
            {
                Dialog?.SetContentView(View);
            }
            State = Created;
        }

        public override void OnStart()
        {
            Dialog?.Show();
        }

        internal override void DestroyView()
        {
            Dialog?.Dismiss();
        }
    }
}
