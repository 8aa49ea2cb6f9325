/*
 * Lists a card's brands and acts on a tap. The MULTIBRAND_TYPE extra decides whether the card is
 * read as a make-call or an open-url card. Each row shows a brand's Text, and the tapped row's
 * position picks the brand whose ActionText is dialled or opened.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace Frontend.Activities
{
    /// <summary>
    /// The brands of a make-call or open-url card, one row each: a row calls the brand's phone or
    /// opens its link.
    /// </summary>
    [Activity(Theme = "@style/Theme.LP", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MultiBrandListActivity : BaseActivity
    {
        /// <summary>
        /// Values of the MULTIBRAND_TYPE intent extra.
        /// </summary>
        public const int MakeCallType = 1;
        public const int OpenUrlType = 2;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MultiBrandList);

            var card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1));
            FindViewById<TextView>(Resource.Id.multiBrandListTitle).Text = card.PreviewText;
            var listView = FindViewById<ListView>(Resource.Id.multiBrandList);
            // A missing extra counts as a call list. Any value other than MakeCallType, not only
            // OpenUrlType, takes the url branch.
            if (Intent.GetIntExtra("MULTIBRAND_TYPE", MakeCallType) == MakeCallType)
            {
                var brands = (card as MakeCallCard).Brands;
                listView.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, brands.Select(brand => brand.Text).ToArray());
                // args.Position indexes brands directly because the adapter's array is built from
                // brands in the same order.
                listView.ItemClick += (sender, args) => LpBackend.Instance.Frontend.MakeCall(brands[args.Position].ActionText);
            }
            else
            {
                var brands = (card as OpenUrlCard).Brands;
                listView.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, brands.Select(brand => brand.Text).ToArray());
                listView.ItemClick += (sender, args) => LpBackend.Instance.Frontend.OpenUrl(brands[args.Position].ActionText, brands[args.Position].OpenInFullBrower);
            }
        }
    }
}
