// Stand-in for the Android host: android.content.DialogInterface.
namespace Android.Content
{
    public interface IDialogInterface
    {
        void Cancel();

        void Dismiss();
    }
}
