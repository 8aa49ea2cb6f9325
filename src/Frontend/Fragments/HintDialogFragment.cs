/*
 * Shows a full-screen hint dialog picked by an integer type. It fills the dialog with the matching
 * Hint's header and up to three text lines, and tells LpBackend which hint was passed when the
 * dialog closes. Callers create it through NewInstance, which puts the type and an optional extra
 * bundle into Arguments, and OnCreate reads them back into fields. OnCreateView then branches on
 * the type to size, fill and animate the layout. Every tap handler only dismisses, so OnDismiss is
 * where the per-type backend call happens, using the same type and, for present-screen hints, a
 * present id from the bundle.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using BackendLibrary;
using BackendLibrary.Backend;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;

using Frontend.Activities;
namespace Frontend.Fragments
{
    /// <summary>
    /// One instance serves exactly one hint: both the layout branch in OnCreateView and the
    /// callback in OnDismiss key off _type.
    /// </summary>
    public class HintDialogFragment : Android.Support.V4.App.DialogFragment
    {
        /// <summary>
        /// Each equals the HintType the fragment switches on; the IxteNix hint has no HintType.
        /// </summary>
        public enum HintTypes
        {
            HINT_MAIN_SCREEN_YOUR_CARD = (int)HintType.MainScreenBonusCard,
            HINT_MAIN_SCREEN_PRESENTS = (int)HintType.MainScreenFirstPresent,
            HINT_SUM_INPUT_CARD_VALIDATION = (int)HintType.SumScreenHowToUseBonusCard,
            HINT_MAIN_SCREEN_YOUR_MARKERS = (int)HintType.MainScreenDoNotForgetBonusCard,
            HINT_PRESENT_NOT_ENOUGH_POINTS = (int)HintType.PresentScreenPoints,
            HINT_PRESENT_ENOUGH_POINTS = (int)HintType.PresentScreenHowToGetPresent,
            HINT_IXTENIX_MAIN_SCREEN = Helpers.Consts.DialogIds.HINT_BURGER_KING_MAIN_SCREEN
        }

        /// <summary>
        /// Extra values from the caller. PresentScreenPoints reads HINT_BONUS_AMOUNT,
        /// HINT_PRESENT_PRICE, HINT_PRESENT_TEXT and HINT_PRESENT_TEXT2 from it, and both
        /// present-screen types read HINT_PRESENT_ID on dismiss. It is null when NewInstance got no
        /// bundle.
        /// </summary>
        private Bundle _hintViewBundle;
        /// <summary>
        /// A HintType value cast to int. It selects both the layout branch and the backend
        /// callback, and a number matching no case selects neither.
        /// </summary>
        private int _type;

        /// <summary>
        /// type should be a HintType value as int; HintTypes carries the same numbers. The bundle
        /// is nested under its own key so it travels inside Arguments. Passing null is only
        /// workable for the four types that never read it, because the present-screen branches call
        /// GetInt and GetString on it directly.
        /// </summary>
        public static HintDialogFragment NewInstance(int type, Bundle bundle = null)
        {
            HintDialogFragment f = new HintDialogFragment();
            
            Bundle args = new Bundle();
            args.PutBundle("FIRST_VIEW_HINT_Y", bundle);
            args.PutInt("HINT_TYPE", type);
            f.Arguments = args;

            return f;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Reading from Arguments rather than keeping constructor state means both values are
            // available again after the framework recreates the fragment, for example on rotation.
            _hintViewBundle = Arguments.GetBundle("FIRST_VIEW_HINT_Y");
            _type = Arguments.GetInt("HINT_TYPE");

            // NoTitle drops the dialog title bar so the inflated layout fills the window. The
            // second argument is a theme resource id passed as a raw number.
            SetStyle((int)DialogFragmentStyle.NoTitle, 16973840);
        }

        /// <summary>
        /// Finds every view any branch might use in the shared layout, then lets the switch on
        /// _type fill, size and animate them. Rows for lines a hint lacks are set Gone so the
        /// layout collapses around the lines that exist. The PresentScreenPoints branch builds and
        /// returns a different layout instead.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent, so layout_* attributes on the root of the XML are not
            // applied and the dialog window decides the size.
            View view = inflater.Inflate(Resource.Layout.HintFragmentLayout, null);
            //line 1
            var textViewText = view.FindViewById<TextView>(Resource.Id.HintTextViewText);
            // The header group is the block whose height each branch overrides to push the hint
            // rows down the screen.
            var viewGroupHeader = view.FindViewById<ViewGroup>(Resource.Id.HintFragmentViewGroupHeader);

            var imageViewHintNext = view.FindViewById<ImageView>(Resource.Id.HintFragmentImageViewLastPage);
            var imageViewFirstHintBackground = view.FindViewById<ImageView>(Resource.Id.HintFragmentImageViewBackground);

            //line 2
            var viewGroupText1 = view.FindViewById<ViewGroup>(Resource.Id.HintFragmentViewGroupText1);
            var textViewText1 = view.FindViewById<TextView>(Resource.Id.HintFragmentTextViewText1);

            var imageViewText1 = view.FindViewById<ImageView>(Resource.Id.HintFragmentImageViewText1);

            //line 3
            var viewGroupText2 = view.FindViewById<ViewGroup>(Resource.Id.HintFragmentViewGroupText2);
            var textViewText2 = view.FindViewById<TextView>(Resource.Id.HintFragmentTextViewText2);

            var imageViewText2 = view.FindViewById<ImageView>(Resource.Id.HintFragmentImageViewText2);

            //last line
            var viewGroupText3 = view.FindViewById<ViewGroup>(Resource.Id.HintFragmentViewGroupText3);
            var textViewText3 = view.FindViewById<TextView>(Resource.Id.HintFragmentTextViewText3);

            var imageViewText3 = view.FindViewById<ImageView>(Resource.Id.HintFragmentImageViewText3);

            // The button container, not the inner Button, receives the click handler, so a tap
            // anywhere on it dismisses.
            var viewGroupButton = view.FindViewById<ViewGroup>(Resource.Id.HintButtonNext);

            var buttonNext = view.FindViewById<Button>(Resource.Id.HintButtonNextText);
            buttonNext.Text = I18N.NEXT;

            //calculate height and margins
            var deviceWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
            var marginPercent = 0.25;
            // A quarter of the screen width, truncated to whole pixels; on a 1080 px wide screen
            // marginPixels is 270.
            var marginPixels = (int) (marginPercent*deviceWidth);
            var navBarHeight = Resources.GetDimensionPixelSize(Resource.Dimension.navbar_height_android);
            // Only the height of the section header image size is used, added to the navbar height
            // to give the height of the transparent band.
            var sectionHeaderHeight = LpBackend.Instance.PlatformConfiguration.GetParentSectionHeaderImageSize().Height;

            // All three tap targets close the dialog the same way, and closing is what triggers
            // the backend call in OnDismiss.
            viewGroupHeader.Click += delegate
            {
                OnHintClicked();
            };
            imageViewFirstHintBackground.Click += delegate
            {
                OnHintClicked();
            };
            viewGroupButton.Click += delegate
            {
                OnHintClicked();
            };

            // Looked up in the shared layout. PresentScreenPoints replaces it with the matching
            // view from its own layout, and the block after the switch only starts the blink when
            // a view was found.
            var viewPressToNextHint = view.FindViewById<TextView>(Resource.Id.HintTextViewPressToContinue);

            // Each branch assigns hint from GetHintByType and reads hint.Header at once, so every
            // handled type needs a Hint to exist for it.
            Hint hint = null;
            // Reused for each row, and reassigned right before each null check, so one row's image
            // never carries over to the next.
            Drawable temp_drawable = null;
            // There is no default branch: an unknown type returns the shared layout as inflated,
            // with only the press-to-continue blink applied.
            switch (_type)
            {
                case (int)BackendLibrary.Backend.ModelFolder.HintType.MainScreenBonusCard:
                    hint = Hint.GetHintByType(BackendLibrary.Backend.ModelFolder.HintType.MainScreenBonusCard);

                    // The band is transparent, as tall as navbar plus section header, and starts
                    // marginPixels down, right under a header group that is exactly marginPixels
                    // tall. Example: width 1080, navbar 150 and header 200 give a 270 px header
                    // group and a 350 px band starting at 270.
                    imageViewFirstHintBackground.SetBackgroundColor(Color.Transparent);
                    var relativeLayoutImageViewFirstHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, navBarHeight + sectionHeaderHeight);
                    relativeLayoutImageViewFirstHint.TopMargin = marginPixels;
                    imageViewFirstHintBackground.LayoutParameters = relativeLayoutImageViewFirstHint;

                    var relativeLayoutTextViewHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, marginPixels);
                    viewGroupHeader.LayoutParameters = relativeLayoutTextViewHint;

                    // A null or empty header hides the title view entirely instead of leaving a
                    // blank line at the top.
                    if (!String.IsNullOrEmpty(hint.Header))
                    {
                        textViewText.Text = hint.Header;
                        textViewText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewText.Visibility = ViewStates.Gone;
                    }

                    // Every optional row follows this pattern. A missing line hides the whole row.
                    // A present line whose image name is none.png or unknown shows text only,
                    // because GetHintImage returns null and the image view is set Gone.
                    if (hint.Text1 != null)
                    {
                        viewGroupText1.Visibility = ViewStates.Visible;
                        textViewText1.Text = hint.Text1.Value;
                        textViewText1.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text1.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText1.SetImageDrawable(temp_drawable);
                            imageViewText1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText1.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText1.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text2 != null)
                    {
                        viewGroupText2.Visibility = ViewStates.Visible;
                        textViewText2.Text = hint.Text2.Value;
                        textViewText2.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text2.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText2.SetImageDrawable(temp_drawable);
                            imageViewText2.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText2.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText2.Visibility = ViewStates.Gone;
                    }

                    // Staggered entrance: the title drops in over 350 ms. Each row's text then
                    // slides in from the right while its image slides in from the left, rows
                    // starting at 300, 450 and 600 ms, and the next arrow fades in last at 750 ms.
                    AnimateFlyInFromTop(textViewText, 350, 0);
                    AnimateFlyInFromRight(textViewText1, 200, 300);
                    AnimateFlyInFromLeft(imageViewText1, 200, 300);
                    AnimateFlyInFromRight(textViewText2, 200, 450);
                    AnimateFlyInFromLeft(imageViewText2, 200, 450);
                    AnimateFlyInFromRight(textViewText3, 200, 600);
                    AnimateFlyInFromLeft(imageViewText3, 200, 600);
                    animateFadeIn(imageViewHintNext, 200, 750);

                    break;

                case (int)BackendLibrary.Backend.ModelFolder.HintType.MainScreenFirstPresent:
                    hint = Hint.GetHintByType(BackendLibrary.Backend.ModelFolder.HintType.MainScreenFirstPresent);

                    imageViewFirstHintBackground.SetBackgroundColor(Color.Transparent);
                    // The band sits lower than in the bonus-card hint by the navbar and header
                    // height. With the example numbers, margin1 is 270 + 150 + 200 = 620, so the
                    // header group is 620 px tall and the 350 px band starts at 620.
                    var margin1 = marginPixels + navBarHeight + sectionHeaderHeight;
                    relativeLayoutImageViewFirstHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, navBarHeight + sectionHeaderHeight);
                    relativeLayoutImageViewFirstHint.TopMargin = margin1;
                    imageViewFirstHintBackground.LayoutParameters = relativeLayoutImageViewFirstHint;

                    relativeLayoutTextViewHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, margin1);
                    viewGroupHeader.LayoutParameters = relativeLayoutTextViewHint;

                    if (!String.IsNullOrEmpty(hint.Header))
                    {
                        textViewText.Text = hint.Header;
                        textViewText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewText.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text1 != null)
                    {
                        viewGroupText1.Visibility = ViewStates.Visible;
                        textViewText1.Text = hint.Text1.Value;
                        textViewText1.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text1.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText1.SetImageDrawable(temp_drawable);
                            imageViewText1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText1.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText1.Visibility = ViewStates.Gone;
                    }

                    // Only one text row here, so the next arrow fades in at 450 ms, straight after
                    // row one instead of at 750.
                    AnimateFlyInFromTop(textViewText, 350, 0);
                    AnimateFlyInFromRight(textViewText1, 200, 300);
                    AnimateFlyInFromLeft(imageViewText1, 200, 300);
                    animateFadeIn(imageViewHintNext, 200, 450);

                    break;

                case (int)BackendLibrary.Backend.ModelFolder.HintType.SumScreenHowToUseBonusCard:
                    hint = Hint.GetHintByType(BackendLibrary.Backend.ModelFolder.HintType.SumScreenHowToUseBonusCard);

                    // This hint has no transparent band, next arrow or next button. The header
                    // group stretches over the whole dialog, and its own click handler becomes the
                    // way to dismiss.
                    imageViewHintNext.Visibility = ViewStates.Gone;
                    imageViewFirstHintBackground.Visibility = ViewStates.Gone;
                    viewGroupButton.Visibility = ViewStates.Gone;
                    
                    relativeLayoutTextViewHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    viewGroupHeader.LayoutParameters = relativeLayoutTextViewHint;

                    if (!String.IsNullOrEmpty(hint.Header))
                    {
                        textViewText.Text = hint.Header;
                        textViewText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewText.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text1 != null)
                    {
                        viewGroupText1.Visibility = ViewStates.Visible;
                        textViewText1.Text = hint.Text1.Value;
                        textViewText1.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text1.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText1.SetImageDrawable(temp_drawable);
                            imageViewText1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText1.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText1.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text2 != null)
                    {
                        viewGroupText2.Visibility = ViewStates.Visible;
                        textViewText2.Text = hint.Text2.Value;
                        textViewText2.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text2.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText2.SetImageDrawable(temp_drawable);
                            imageViewText2.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText2.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText2.Visibility = ViewStates.Gone;
                    }

                    // The third row is filled only here and in PresentScreenHowToGetPresent; the
                    // other branches set nothing on it.
                    if (hint.Text3 != null)
                    {
                        viewGroupText3.Visibility = ViewStates.Visible;
                        textViewText3.Text = hint.Text3.Value;
                        textViewText3.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text3.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText3.SetImageDrawable(temp_drawable);
                            imageViewText3.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText3.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText3.Visibility = ViewStates.Gone;
                    }

                    // Same stagger as the bonus-card hint but without the arrow fade, since the
                    // arrow was set Gone above.
                    AnimateFlyInFromTop(textViewText, 350, 0);
                    AnimateFlyInFromRight(textViewText1, 200, 300);
                    AnimateFlyInFromLeft(imageViewText1, 200, 300);
                    AnimateFlyInFromRight(textViewText2, 200, 450);
                    AnimateFlyInFromLeft(imageViewText2, 200, 450);
                    AnimateFlyInFromRight(textViewText3, 200, 600);
                    AnimateFlyInFromLeft(imageViewText3, 200, 600);

                    break;

                case (int)BackendLibrary.Backend.ModelFolder.HintType.MainScreenDoNotForgetBonusCard:
                    hint = Hint.GetHintByType(BackendLibrary.Backend.ModelFolder.HintType.MainScreenDoNotForgetBonusCard);

                    // Same geometry as MainScreenBonusCard: in the example, a 270 px header group
                    // and a 350 px band starting at 270.
                    imageViewFirstHintBackground.SetBackgroundColor(Color.Transparent);
                    relativeLayoutImageViewFirstHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, navBarHeight + sectionHeaderHeight);
                    relativeLayoutImageViewFirstHint.TopMargin = marginPixels;
                    imageViewFirstHintBackground.LayoutParameters = relativeLayoutImageViewFirstHint;

                    relativeLayoutTextViewHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, marginPixels);
                    viewGroupHeader.LayoutParameters = relativeLayoutTextViewHint;
                    textViewText.Visibility = ViewStates.Invisible;

                    if (!String.IsNullOrEmpty(hint.Header))
                    {
                        textViewText.Text = hint.Header;
                        textViewText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewText.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text1 != null)
                    {
                        viewGroupText1.Visibility = ViewStates.Visible;
                        textViewText1.Text = hint.Text1.Value;
                        textViewText1.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text1.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText1.SetImageDrawable(temp_drawable);
                            imageViewText1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText1.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText1.Visibility = ViewStates.Gone;
                    }

                    AnimateFlyInFromTop(textViewText, 350, 0);
                    AnimateFlyInFromRight(textViewText1, 200, 300);
                    AnimateFlyInFromLeft(imageViewText1, 200, 300);
                    animateFadeIn(imageViewHintNext, 200, 450);

                    // The underlying screen is scrolled to the top only when the shared context is
                    // a MainScreenActivity; from any other context this step does nothing.
                    if (SyvoTia.Context is MainScreenActivity)
                    {
                        (SyvoTia.Context as MainScreenActivity).ScrollToTop();
                    }

                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.PresentScreenPoints:
                    hint = Hint.GetHintByType(BackendLibrary.Backend.ModelFolder.HintType.PresentScreenPoints);
                    // This case swaps in a different layout. Every view found before this point
                    // still belongs to the discarded layout. Only views looked up on
                    // presentPointsView, the header included, are actually shown.
                    var presentPointsView = inflater.Inflate(Resource.Layout.HintFragmentLayoutPresentPoints, null);
                    // Because view is reassigned, the return at the end of the method hands back
                    // this layout rather than the shared one.
                    view = presentPointsView;
                    textViewText = presentPointsView.FindViewById<TextView>(Resource.Id.HintTextViewText);
                   
                    var textViewSideText1 = presentPointsView.FindViewById<TextView>(Resource.Id.HintTextViewSideText1);
                    var imageViewSideText1 = presentPointsView.FindViewById(Resource.Id.HintImageViewSideText1);

                    if (!String.IsNullOrEmpty(hint.Header))
                    {
                        textViewText.Text = hint.Header;
                        textViewText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewText.Visibility = ViewStates.Gone;
                    }

                    // Unlike the shared layout, missing lines here are set Invisible, not Gone, so
                    // each side row keeps its space and the other rows keep their positions.
                    if (hint.Text1 != null)
                    {
                        textViewSideText1.Visibility = ViewStates.Visible;
                        textViewSideText1.Text = hint.Text1.Value;
                        imageViewSideText1.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewSideText1.Visibility = ViewStates.Invisible;
                        imageViewSideText1.Visibility = ViewStates.Invisible;
                    }

                    var textViewSideText2 = presentPointsView.FindViewById<TextView>(Resource.Id.HintTextViewSideText2);
                    var imageViewSideText2 = presentPointsView.FindViewById(Resource.Id.HintImageViewSideText2);

                    if (hint.Text2 != null)
                    {
                        textViewSideText2.Visibility = ViewStates.Visible;
                        textViewSideText2.Text = hint.Text2.Value;
                        imageViewSideText2.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewSideText2.Visibility = ViewStates.Invisible;
                        imageViewSideText2.Visibility = ViewStates.Invisible;
                    }

                    var imageViewSemiCoveringBackground = presentPointsView.FindViewById<ImageView>(Resource.Id.HintFragmentPresentPointsImageViewSemiCoveringBackground);
                    // Black at alpha 204 of 255, about 80 percent opaque, dims everything behind
                    // the hint.
                    imageViewSemiCoveringBackground.SetImageDrawable(new ColorDrawable(new Color(0, 0, 0, 204)));

                    // This is the only click handler attached to a view of this layout, so a tap
                    // on the dimmed area is the way to dismiss it.
                    imageViewSemiCoveringBackground.Click += delegate
                    {
                        OnHintClicked();
                    };

                    //at first only show hint, other views are not visible

                    presentPointsView.FindViewById<LinearLayout>(Resource.Id.HintFragmentPresentPointsLinearLayoutPresentPrice).SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.hint_background_rectangle));

                    // The single-number block loses its background while the double-number block
                    // stays laid out but hidden, so only the price block is framed.
                    presentPointsView.FindViewById<LinearLayout>(Resource.Id.HintFragmentPresentPointsLinearLayoutPresentNumberOnce).SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                    presentPointsView.FindViewById<LinearLayout>(Resource.Id.HintFragmentPresentPointsLinearLayoutPresentNumberDouble).Visibility = ViewStates.Invisible;

                    var bonusAmount = presentPointsView.FindViewById<TextView>(Resource.Id.HintFragmentPresentPointsTextViewPresentNumberOnce);
                    // For a missing key, GetInt gives 0 and GetString gives null, so an incomplete
                    // bundle shows 0 or empty text. A null bundle throws at this line.
                    bonusAmount.Text = _hintViewBundle.GetInt("HINT_BONUS_AMOUNT").ToString();

                    var pointsAmount = presentPointsView.FindViewById<TextView>(Resource.Id.HintFragmentPresentPointsTextViewPresentPrice);
                    pointsAmount.Text = _hintViewBundle.GetInt("HINT_PRESENT_PRICE").ToString();

                    var helperText1 = presentPointsView.FindViewById<TextView>(Resource.Id.HintFragmentPresentPointsTextViewHelperTextFirst);
                    helperText1.Text = _hintViewBundle.GetString("HINT_PRESENT_TEXT");
                    // Both helper texts are filled but left Invisible, and nothing in this
                    // fragment makes them visible later.
                    helperText1.Visibility = ViewStates.Invisible;

                    var helperText2 = presentPointsView.FindViewById<TextView>(Resource.Id.HintFragmentPresentPointsTextViewHelperTextSecond);
                    helperText2.Text = _hintViewBundle.GetString("HINT_PRESENT_TEXT2");
                    helperText2.Visibility = ViewStates.Invisible;

                    viewPressToNextHint = presentPointsView.FindViewById<TextView>(Resource.Id.HintTextViewPressToContinue);
                    // Set visible because the blink setup after the switch works on this
                    // reference, which now points into this layout.
                    viewPressToNextHint.Visibility = ViewStates.Visible;


                    // Both side texts slide in together from the left at once, and their markers
                    // fade in 150 ms later.
                    AnimateFlyInFromLeft(textViewSideText1, 200, 0);
                    AnimateFlyInFromLeft(textViewSideText2, 200, 0);

                    animateFadeIn(imageViewSideText1, 200, 150);
                    animateFadeIn(imageViewSideText2, 200, 150);
                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.PresentScreenHowToGetPresent:
                    hint = Hint.GetHintByType(BackendLibrary.Backend.ModelFolder.HintType.PresentScreenHowToGetPresent);

                    // Same setup as SumScreenHowToUseBonusCard: no band, arrow or button, and a
                    // full-size header group that acts as the tap target.
                    imageViewHintNext.Visibility = ViewStates.Gone;
                    imageViewFirstHintBackground.Visibility = ViewStates.Gone;
                    viewGroupButton.Visibility = ViewStates.Gone;
                    
                    relativeLayoutTextViewHint = new global::Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    viewGroupHeader.LayoutParameters = relativeLayoutTextViewHint;

                    if (!String.IsNullOrEmpty(hint.Header))
                    {
                        textViewText.Text = hint.Header;
                        textViewText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        textViewText.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text1 != null)
                    {
                        viewGroupText1.Visibility = ViewStates.Visible;
                        textViewText1.Text = hint.Text1.Value;
                        textViewText1.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text1.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText1.SetImageDrawable(temp_drawable);
                            imageViewText1.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText1.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText1.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text2 != null)
                    {
                        viewGroupText2.Visibility = ViewStates.Visible;
                        textViewText2.Text = hint.Text2.Value;
                        textViewText2.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text2.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText2.SetImageDrawable(temp_drawable);
                            imageViewText2.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText2.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText2.Visibility = ViewStates.Gone;
                    }

                    if (hint.Text3 != null)
                    {
                        viewGroupText3.Visibility = ViewStates.Visible;
                        textViewText3.Text = hint.Text3.Value;
                        textViewText3.Visibility = ViewStates.Visible;
                        temp_drawable = GetHintImage(hint.Text3.ImageName);
                        if (temp_drawable != null)
                        {
                            imageViewText3.SetImageDrawable(temp_drawable);
                            imageViewText3.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            imageViewText3.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewGroupText3.Visibility = ViewStates.Gone;
                    }

                    // Same stagger as the sum-screen hint, again without an arrow fade.
                    AnimateFlyInFromTop(textViewText, 350, 0);
                    AnimateFlyInFromRight(textViewText1, 200, 300);
                    AnimateFlyInFromLeft(imageViewText1, 200, 300);
                    AnimateFlyInFromRight(textViewText2, 200, 450);
                    AnimateFlyInFromLeft(imageViewText2, 200, 450);
                    AnimateFlyInFromRight(textViewText3, 200, 600);
                    AnimateFlyInFromLeft(imageViewText3, 200, 600);

                    break;
            }

            // FindViewById returns null when the id is absent from the inflated layout, so this
            // check guards layouts without the press-to-continue text.
            if (viewPressToNextHint != null)
            {
                viewPressToNextHint.Text = I18N.PRESS_TO_CONTINUE;

                var anim = AnimationUtils.LoadAnimation(SyvoTia.Context, Resource.Animation.ph_blink_tb);
                // Clearing first means any animation already on the view is replaced rather than
                // left running alongside the new blink.
                viewPressToNextHint.ClearAnimation();
                viewPressToNextHint.StartAnimation(anim);
            }

            return view;
        }

        /// <summary>
        /// Offsets are absolute pixels, starting 700 px to the right, not a fraction of the view,
        /// so the start point is the same on every screen. StartOffset delays playback so calls
        /// made together run in sequence. By default the start transform also applies during the
        /// delay, so the view waits off to the side instead of flashing in place. FillAfter keeps
        /// the final position.
        /// </summary>
        static void AnimateFlyInFromRight(View view, long duration, long delay)
        {
            var animation = new TranslateAnimation(700, 0, 0, 0);
            animation.Duration = duration;
            animation.StartOffset = delay;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }

        /// <summary>
        /// Starts 300 px to the left, a shorter path than the text's 700 px, so an image and the
        /// text in its row meet in the middle at about the same time.
        /// </summary>
        static void AnimateFlyInFromLeft(View view, long duration, long delay)
        {
            var animation = new TranslateAnimation(-300, 0, 0, 0);
            animation.Duration = duration;
            animation.StartOffset = delay;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }
        
        /// <summary>
        /// Starts 100 px above its place; only the title uses this one.
        /// </summary>
        static void AnimateFlyInFromTop(View view, long duration, long delay)
        {
            var animation = new TranslateAnimation(0, 0, -100, 0);
            animation.Duration = duration;
            animation.StartOffset = delay;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }

        /// <summary>
        /// Alpha goes from 0 to 1, so the view stays transparent through its delay, and FillAfter
        /// keeps it fully opaque once the fade ends.
        /// </summary>
        void animateFadeIn(View view, long duration, long delay)
        {
            var animation = new AlphaAnimation(0, 1);
            animation.Duration = duration;
            animation.StartOffset = delay;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }

        /// <summary>
        /// Dismiss closes the dialog and leads to OnDismiss, which is the only place the hint is
        /// reported to the backend.
        /// </summary>
        void OnHintClicked()
        {
            Dismiss();
        }

        /// <summary>
        /// Maps an image name from a hint line to a bundled drawable by exact, case-sensitive
        /// match. none.png and any unrecognised name both give null, which the callers treat as a
        /// line without an image.
        /// </summary>
        public Drawable GetHintImage(string imageName)
        {
            switch (imageName)
            {
                case "hint_gift.png":
                    return Resources.GetDrawable(Resource.Drawable.hint_gift);
                case "hint_gift_coin.png":
                    return Resources.GetDrawable(Resource.Drawable.hint_gift_coin);
                case "hint_hand_figure.png":
                    return Resources.GetDrawable(Resource.Drawable.hint_hand_figure);
                case "hint_hand_qr.png":
                    return Resources.GetDrawable(Resource.Drawable.hint_hand_qr);
                case "hint_talk.png":
                    return Resources.GetDrawable(Resource.Drawable.hint_talk);
                case "none.png":
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs on any dismissal, including each tap handler, and tells the backend which hint was
        /// passed. Present-screen hints also send HINT_PRESENT_ID, which is 0 if the key is
        /// missing. A type with no case notifies nothing.
        /// </summary>
        public override void OnDismiss(IDialogInterface p0)
        {
            base.OnDismiss(p0);
            
            switch (_type)
            {
                case (int)BackendLibrary.Backend.ModelFolder.HintType.MainScreenBonusCard:
                    LpBackend.Instance.OnClickNextButtonOnBonusCardHintOnMainScreen();
                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.MainScreenFirstPresent:
                    LpBackend.Instance.OnClickNextButtonOnFirstPresentHintOnMainScreen();
                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.SumScreenHowToUseBonusCard:
                    LpBackend.Instance.OnClickNextButtonOnValidateBonusCardHint();
                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.MainScreenDoNotForgetBonusCard:
                    // The do-not-forget hint reports through the exit-present-validation callback.
                    LpBackend.Instance.OnClickNextButtonOnExitPresentValidationHint();
                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.PresentScreenPoints:
                    LpBackend.Instance.OnClickNextButtonOnPointsHintOnPresentScreen(_hintViewBundle.GetInt("HINT_PRESENT_ID"));
                    break;
                case (int)BackendLibrary.Backend.ModelFolder.HintType.PresentScreenHowToGetPresent:
                    LpBackend.Instance.OnClickNextButtonOnGetPresentHintOnPresentScreen(_hintViewBundle.GetInt("HINT_PRESENT_ID"));
                    break;
            }
        }
    }
}
