/*
 * Shows a paged slideshow: a ViewPager fed by SlideshowFragmentAdapter, with a snapping
 * CirclePageIndicator tied to it. Pressing back exits through SyvoTia.Exit instead of the default
 * back handling.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V4.View;
using Android.Graphics;
using BackendLibrary;
using Frontend.Fragments;
using ViewPagerIndicator;

namespace Frontend
{
	[Activity(Theme = "@style/Theme.LP", LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]			
	public class SlideshowActivity : BaseActivity
	{
		protected override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);			
			SyvoTia.Context = this;	

			SetContentView(Resource.Layout.slideshow_activity);

			var adapter = new SlideshowFragmentAdapter(SupportFragmentManager);

			var pager = FindViewById<ViewPager>(Resource.Id.slideshow_activity__pager);
			pager.Adapter = adapter;	

			var indicator = FindViewById<CirclePageIndicator>(Resource.Id.slideshow_activity__indicator);
			indicator.SetViewPager(pager);
			indicator.SetSnap(true);
            // For partner id 1579 the indicator fill and stroke both use RGB 199, 44, 24; other
            // partners keep the layout's colours.
            if (LpBackend.Instance.PartnerId == 1579)
            {
                indicator.SetFillColor(new Color(199, 44, 24));
                indicator.SetStrokeColor(new Color(199, 44, 24));
            }
		}

		public override void OnBackPressed()
		{
			// base.OnBackPressed is not called, so the default finish doesn't run and leaving is
			// handled by SyvoTia.Exit.
			SyvoTia.Exit();
		}
	}
}
