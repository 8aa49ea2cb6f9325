/*
 * Draws a pager of full-screen slides. The adapter sets the slide count and creates one fragment
 * per position, and each fragment picks its image from its index. Only the last slide adds a Next
 * button, which calls NavigateFromLoadingScreen. Index and count are saved to the instance state
 * so a re-created fragment draws the same slide.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;
using BackendLibrary;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.Config;
using BackendLibrary.Utils.i18n;

namespace Frontend.Fragments
{
	internal class SlideshowFragment : Fragment
	{
		private int _index;
		private int _count;

		/// <summary>
		/// The framework uses this constructor when it re-creates the fragment. Both fields are
		/// then zero until OnCreateView reads the saved bundle.
		/// </summary>
		public SlideshowFragment ()
		{
		}

		/// <summary>
		/// Index and count live in fields; after a restore both come back from the bundle.
		/// </summary>
		public SlideshowFragment(int index, int count)
		{
			_index = index;
			_count = count;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (savedInstanceState != null && savedInstanceState.ContainsKey ("SLIDESHOW_FRAGMENT_ELEMENT_ID")) {
				_index = savedInstanceState.GetInt ("SLIDESHOW_FRAGMENT_ELEMENT_ID");
				_count = savedInstanceState.GetInt ("SLIDESHOW_FRAGMENT_COUNT");
			}

			var root = new RelativeLayout (Activity);
			// -1 is MatchParent for both width and height.
			root.LayoutParameters = new ViewGroup.LayoutParams (-1, -1);
			root.SetGravity (GravityFlags.Center);

			var image = new ImageView (Activity);
			image.LayoutParameters = new ViewGroup.LayoutParams (-1, -1);
			image.SetScaleType (ImageView.ScaleType.CenterCrop);

			// Indexes 0 through 5 map to six images, and any other index leaves the image view
			// empty. With a count of 4, only the first four images are used.
			switch(_index){
			case 0:
				image.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.slide_show_start_oldrecord_v1));
				break;
			case 1:
				image.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.slide_show_start_femina_v1));
				break;
			case 2:
				image.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.slide_show_start_planeta_v1));
				break;
			case 3:
				image.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.slide_show_4_en));
				break;
			case 4:
				image.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.slide_show_5_ru));
				break;
			case 5:
				image.SetImageDrawable (Resources.GetDrawable (Resource.Drawable.slide_show_6_en));
				break;
			}

			root.AddView (image);

			// Only the last slide gets the button: index 5 when the count is 6, index 3 when it is
			// 4.
			if (_index == _count - 1) {
				var button = new Button (Activity);
				var layoutParamsForButton = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				layoutParamsForButton.AddRule (LayoutRules.AlignParentBottom);
				layoutParamsForButton.AddRule (LayoutRules.CenterHorizontal);
				layoutParamsForButton.BottomMargin = SyvoTia.DpToPixels (35);
				button.LayoutParameters = layoutParamsForButton;
				button.Text = I18N.NEXT;

				// Partner id 1579 gets a red button with white text and 40 by 10 dp padding.
				if (LpBackend.Instance.PartnerId == 1579) {
					button.SetBackgroundColor (new Color (199, 44, 24));
					button.SetTextColor (Color.White);
					button.SetPadding (SyvoTia.DpToPixels (40), SyvoTia.DpToPixels (10), SyvoTia.DpToPixels (40), SyvoTia.DpToPixels (10));
				}
					
				button.Click += delegate {
					LpBackend.Instance.NavigateFromLoadingScreen ();
				};

				root.AddView (button);
			}

			return root;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			outState.PutInt ("SLIDESHOW_FRAGMENT_ELEMENT_ID", _index);
			outState.PutInt ("SLIDESHOW_FRAGMENT_COUNT", _count);
		}
	}

	public class SlideshowFragmentAdapter : FragmentPagerAdapter
	{
		private int _count;

		public SlideshowFragmentAdapter (FragmentManager fm) : base(fm)
		{
			// Partner id 1579 gets 4 slides; every other partner gets 6. GetItem and the Next
			// button's position both follow this count.
			if (LpBackend.Instance.PartnerId == 1579) {
				_count = 4;
			} else {
				_count = 6;
			}
		}

		/// <summary>
		/// The adapter calls this only when it holds no fragment for the position, passing the
		/// shared count so the fragment can tell whether it is last.
		/// </summary>
		public override Fragment GetItem (int position)
		{
			return new SlideshowFragment (position, _count);
		}

		public override int Count {
			get {
				return _count;
			}
		}
	}
}
