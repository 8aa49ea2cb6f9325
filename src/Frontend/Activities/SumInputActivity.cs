/*
 * A keypad screen for entering a sum for the card named by the CARD_ID extra. The
 * SUM_INPUT_ACTIVITY_DOT extra chooses whether the keypad offers a dot, and
 * SUM_INPUT_ACTIVITY_TEXT supplies the header text. The Done button passes the entered text and
 * the card to LpBackend.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;

namespace Frontend.Activities
{
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SumInputActivity : BaseActivity
    {
        TextView _inputSumString;
        bool _showDot;
        string _headerText;
        Card _loyaltyCard;

	    protected override void OnCreate(Bundle bundle)
	    {
	        base.OnCreate(bundle);
	        SyvoTia.Context = this;
            
	        _showDot = Intent.GetBooleanExtra("SUM_INPUT_ACTIVITY_DOT", false);
	        _headerText = Intent.GetStringExtra("SUM_INPUT_ACTIVITY_TEXT");
            _loyaltyCard = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1));
            
            var inflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);
            var view = inflater.Inflate(Resource.Layout.SumInputView, (ViewGroup)FindViewById(Resource.Id.list_main));
            SetContentView(view); 
            FindViewById<TextView>(Resource.Id.SumInput_Activity_HeaderText).Text = _headerText;
            _inputSumString = (TextView)FindViewById(Resource.Id.text_sum);
            // The keypad is set up over the inflated view and the instance is not stored in a
            // field.
            new KeypadAdapter(view, _showDot);

            SetOnlyOneButton(I18N.DONE, (sender, args) =>
            {
                // The sum is passed exactly as the text on screen and is not parsed here.
                LpBackend.Instance.OnClickedNextButtonOnSumInputScreen(_inputSumString.Text, _loyaltyCard);
            });
	    }

        protected override void OnResume()
        {
            base.OnResume();
            // Only bonus cards notify the backend, and they do so on every resume.
            if (_loyaltyCard is BonusCard)
                LpBackend.Instance.OnBonusCardSumInputScreenOpened();
        }
    }
}
