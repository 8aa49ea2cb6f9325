/*
 * Feeds an Android ExpandableListView with the backend's sections as groups and each section's
 * cards as children. The constructor takes the backend's current section list and sizes an LRU
 * bitmap cache to a sixth of the VM's maximum heap. NotifyDataSetChanged retakes that list before
 * the base class tells the view to redraw, so row lookups and GroupCount read the same collection.
 * GetGroupView and GetChildView inflate a row only when no recycled view is given, keep its views
 * in a holder tagged on the row, and then bind the section header or card preview into it. Both
 * pass image bytes through LoadBitmap, which decodes once per type, id and version and reuses the
 * cached bitmap after that.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using Frontend.Activities;
using Java.Lang;
using Exception = System.Exception;

namespace Frontend.Helpers
{
    public class MainScreenListAdapter : BaseExpandableListAdapter
    {
        #region data fields

        /// <summary>
        /// Indexed by group position; replaced as a whole by GetLatestDataFromBackend.
        /// </summary>
        private Collection<Section> _sections;
        /// <summary>
        /// Shared by header and preview images and keyed by the strings LoadBitmap builds; its
        /// limit is in kilobytes because BitmapCache.SizeOf reports kilobytes.
        /// </summary>
        private LruCache _fastImageCache;

        #endregion

        #region constructors

        public MainScreenListAdapter()
        {
            GetLatestDataFromBackend();

            // MaxMemory is in bytes, and dividing by 1024 gives kilobytes to match SizeOf.
            // Example: a 64 MB heap gives 65536 KB and a cache of 65536/6 = 10922 KB.
            var maxMemory = (int) (Runtime.GetRuntime().MaxMemory()/1024);
            var cacheSize = maxMemory/6;
            _fastImageCache = new BitmapCache(cacheSize);
        }

        #endregion

        #region methods

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        /// <summary>
        /// Unique only while a group has fewer than 1000 children; group 2, child 5 gives 2005.
        /// HasStableIds reports these ids as stable.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return 1000*groupPosition + childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            try
            {
                // An out-of-range position is rethrown with the group position and both counts
                // attached, so the log shows which list was out of step.
                return _sections[groupPosition].Cards.Count;
            }
            catch (Exception e)
            {
                throw new Exception("Can't get children count gp: " + groupPosition + " grCount: " + GroupCount + " sections.Size: " +
                                    _sections.Count, e);
            }
        }

        public override void OnGroupCollapsed(int groupPosition)
        {
            base.OnGroupCollapsed(groupPosition);
        }

        public override void OnGroupExpanded(int groupPosition)
        {
            base.OnGroupExpanded(groupPosition);
        }

        /// <summary>
        /// Holds the views of one preview row so a recycled row is rebound without repeating the
        /// FindViewById lookups.
        /// </summary>
        public class ChildViewHolder : Java.Lang.Object
        {
            private ImageView _icon;
            private TextView _topText;
            private ViewGroup _bottomLayout;
            private TextView _couponPrice;
            private ImageView _couponCoin;

            public ImageView Icon
            {
                get { return _icon; }
                set { _icon = value; }
            }

            public ImageView CouponCoin
            {
                get { return _couponCoin; }
                set { _couponCoin = value; }
            }

            public TextView TopText
            {
                get { return _topText; }
                set { _topText = value; }
            }

            public ViewGroup BottomLayout
            {
                get { return _bottomLayout; }
                set { _bottomLayout = value; }
            }

            public TextView CouponPrice
            {
                get { return _couponPrice; }
                set { _couponPrice = value; }
            }
        }

        /// <summary>
        /// Binds the card at the given position into a preview row and reuses convertView when the
        /// list supplies one.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                // It's not as easy as it may seem. We need to reuse views.
                // We have one type of view, so constructor will be called once, but we need to save created childView for
                //  reusing. 
                if (convertView == null)
                {
                    var inflater = (LayoutInflater) SyvoTia.Context.GetSystemService(Context.LayoutInflaterService);

                    // Layout for all cards described in preview_list_card.xml in res/Resources/Layout
                    convertView = inflater.Inflate(Resource.Layout.preview_list_card, parent, false);

                    var viewHolder = new ChildViewHolder();

                    viewHolder.Icon = (ImageView) convertView.FindViewById(Resource.Id.preview_image);
                    viewHolder.TopText = (TextView) convertView.FindViewById(Resource.Id.preview_top_text);
                    viewHolder.BottomLayout = (ViewGroup) convertView.FindViewById(Resource.Id.preview_bottom_layout);

                    viewHolder.CouponPrice = (TextView) convertView.FindViewById(Resource.Id.preview_bottom_text);
                    viewHolder.CouponCoin = (ImageView)convertView.FindViewById(Resource.Id.preview_bottom_icon);

                    // Stored under Resource.Id.tag so the GetTag below finds the holder for a new
                    // row and for a recycled one alike.
                    convertView.SetTag(Resource.Id.tag, viewHolder);
                }

                var holder = (ChildViewHolder) convertView.GetTag(Resource.Id.tag);

                // Filling preview with card content
                var card = _sections[groupPosition].Cards[childPosition];
                if (card != null)
                {
                    // Rewritten on every bind, so a recycled row always carries the id of the card
                    // it now shows.
                    convertView.SetTag(Resource.Id.tag2, card.Id);

                    if (card is BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present)
                    {
                        holder.BottomLayout.Visibility = ViewStates.Visible;

                        // GetPriceTextToShow overwrites this through its out parameter and decides
                        // whether the coin icon appears next to the price.
                        var showCoin = true;

                        holder.CouponPrice.Text = (card as BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present).GetPriceTextToShow(out showCoin);
                        holder.CouponCoin.Visibility = (showCoin ? ViewStates.Visible : ViewStates.Gone);
                        // When this feature is active the whole price area is hidden, even though
                        // the text was set above.
                        if (LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
                        {
                            holder.BottomLayout.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        // Other card types hide the price area with Gone, which removes its space;
                        // missing text and icons below use Invisible and keep their space.
                        holder.BottomLayout.Visibility = ViewStates.Gone;
                    }
                    if (card.PreviewText != null)
                    {
                        holder.TopText.Text = card.PreviewText;
                        holder.TopText.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.TopText.Visibility = ViewStates.Invisible;
                    }
                    var imageBytes = card.PreviewImage.image;
                    if (imageBytes != null)
                    {
                        // The Preview type keeps card previews apart from section headers (Section) in the
                        // shared cache even when ids match.
                        LoadBitmap(Consts.BitmapCacheType.Preview, card.Id, card.Version, holder.Icon, card.PreviewImage.image);
                        holder.Icon.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        holder.Icon.Visibility = ViewStates.Invisible;
                    }
                }
                else
                {
                    // Caught just below, so a null card ends as a logged error and a blanked row.
                    throw new Exception("Card for childView is null");
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E(
                    "Can't load Preview View cp: " +
                    childPosition + " gp: " + groupPosition + " grCount: " + GroupCount + " sections.Size: " + _sections.Count, e);
                // A row that exists has all three parts hidden, so a recycled row shows nothing
                // left over from an earlier card.
                if (convertView != null)
                {
                    var viewHolder = (ChildViewHolder) convertView.GetTag(Resource.Id.tag);
                    viewHolder.Icon.Visibility = ViewStates.Invisible;
                    viewHolder.TopText.Visibility = ViewStates.Invisible;
                    viewHolder.BottomLayout.Visibility = ViewStates.Invisible;
                }
            }
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        /// <summary>
        /// Returns the section itself, which GetGroup does not expose; throws on an out-of-range
        /// position.
        /// </summary>
        public Section GetSection(int groupPosition)
        {
            return _sections[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return 1000*groupPosition;
        }

        /// <summary>
        /// Keeps a header row's two image views plus the two rotated arrow bitmaps built for it, so
        /// each rotation is decoded at most once per row view.
        /// </summary>
        private class GroupViewHolder : Java.Lang.Object
        {
            public GroupViewHolder(ImageView sectionImage, ImageView arrowImage)
            {
                _sectionImage = sectionImage;
                _arrowImage = arrowImage;
            }

            private ImageView _sectionImage;

            public ImageView ArrowImage
            {
                get { return _arrowImage; }
            }

            private ImageView _arrowImage;

            public ImageView SectionImage
            {
                get { return _sectionImage; }
            }

            private Bitmap _arrowImageExpandedBitmap;

            public Bitmap ArrowImageExpandedBitmap
            {
                get { return _arrowImageExpandedBitmap; }
                set { _arrowImageExpandedBitmap = value; }
            }

            private Bitmap _arrowImageUnExpandedBitmap;

            public Bitmap ArrowImageUnExpandedBitmap
            {
                get { return _arrowImageUnExpandedBitmap; }
                set { _arrowImageUnExpandedBitmap = value; }
            }
        }

        /// <summary>
        /// Binds a section header: its image at a height derived from screen width, and for child
        /// sections an arrow that follows the expanded state.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                GroupViewHolder viewHolder;

                // Section for customers
                var section = _sections[groupPosition];

                if (convertView == null)
                {
                    var inflater = (LayoutInflater) SyvoTia.Context.GetSystemService(Context.LayoutInflaterService);

                    convertView = inflater.Inflate(Resource.Layout.expandablelistview_section_item, parent, false);
                    var sectionImage = (ImageView) convertView.FindViewById(Resource.Id.org_info_image);
                    var arrowImage = (ImageView) convertView.FindViewById(Resource.Id.exp_ls_exp_img);
                    viewHolder = new GroupViewHolder(sectionImage, arrowImage);
                    convertView.SetTag(Resource.Id.tag, viewHolder);
                }
                else
                {
                    viewHolder = (GroupViewHolder) convertView.GetTag(Resource.Id.tag);
                }


                // A null section leaves the row as inflated or as it was last bound.
                if (section == null)
                {
                    return convertView;
                }

                var screenWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
                // It is ratio of height of section image and full screen width
                var imageRatio = (section is ParentSection ? 0.10208333333333333 : 0.15625);
                // This inner try lets the arrow below still be set when the header image fails.
                try
                {
                    var headerImage = section.HeaderImage;
                    if (headerImage != null)
                    {
                        LoadBitmap(Consts.BitmapCacheType.Section, section.Id, section.Version, viewHolder.SectionImage, headerImage.image);
                    }
                    else
                    {
                        LpLogger.LOG_E("Section image bytes not loaded. section id = " + section.Id);
                    }
                    var sizeImage = (int) (imageRatio*screenWidth);
                    viewHolder.SectionImage.LayoutParameters = new RelativeLayout.LayoutParams(screenWidth, sizeImage);
                }
                catch (Exception e)
                {
                    LpLogger.LOG_E("Cannot load section image for " + section + ": " + e);
                }

                if (section is ChildSection)
                {
                    viewHolder.ArrowImage.Visibility = ViewStates.Visible;
                    // The expanded state uses the arrow rotated by -90 degrees and the collapsed
                    // state by 90, both built from the same source bytes.
                    if (isExpanded)
                    {
                        var bitmap = viewHolder.ArrowImageExpandedBitmap;
                        if (bitmap == null)
                        {
                            Bitmap bmpOriginal = BitmapFactory.DecodeByteArray((section as ChildSection).ArrowImage.image, 0,
                                                                                (section as ChildSection).ArrowImage.image.Length);
                            Matrix matrix = new Matrix();
                            matrix.PostRotate(-90);
                            bitmap = Bitmap.CreateBitmap(bmpOriginal, 0, 0, bmpOriginal.Width, bmpOriginal.Height, matrix, true);
                            // The source bitmap is only needed to build the rotated copy, so it is
                            // freed here while the rotated copy stays in the holder.
                            if (!bmpOriginal.IsRecycled)
                            {
                                bmpOriginal.Recycle();
                            }
                            viewHolder.ArrowImageExpandedBitmap = bitmap;
                        }
                        viewHolder.ArrowImage.SetImageBitmap(bitmap);
                    }
                    else
                    {
                        var bitmap = viewHolder.ArrowImageUnExpandedBitmap;
                        if (bitmap == null)
                        {
                            Bitmap bmpOriginal = BitmapFactory.DecodeByteArray((section as ChildSection).ArrowImage.image, 0,
                                                                                (section as ChildSection).ArrowImage.image.Length);
                            Matrix matrix = new Matrix();
                            matrix.PostRotate(90);
                            bitmap = Bitmap.CreateBitmap(bmpOriginal, 0, 0, bmpOriginal.Width, bmpOriginal.Height, matrix, true);
                            if (!bmpOriginal.IsRecycled)
                            {
                                bmpOriginal.Recycle();
                            }
                            // Kept in the holder, so the next collapsed bind of this row view
                            // skips the decoding.
                            viewHolder.ArrowImageUnExpandedBitmap = bitmap;
                        }
                        viewHolder.ArrowImage.SetImageBitmap(bitmap);
                    }
                }
                else
                {
                    // Every other section type shows no arrow and gives up its space.
                    viewHolder.ArrowImage.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                // Any other failure, including a bad position, is logged, and the row is returned
                // as far as it was bound.
                LpLogger.LOG_E("Can't load Section View " + groupPosition + " of " + GroupCount + " sections.Size: " + _sections.Count, e);
            }
            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            get
            {
                return _sections.Count;
            }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        /// <summary>
        /// The backend list is retaken first so that GroupCount and the bind methods read the new
        /// data when the base class makes the list redraw.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            GetLatestDataFromBackend();
            base.NotifyDataSetChanged();
        }

        private void GetLatestDataFromBackend()
        {
            _sections = new Collection<Section>(LpBackend.Instance.Sections);
        }

        public Collection<Section> Sections
        {
            get
            {
                return _sections;
            }
        }

        /// <summary>
        /// Sets imageView from the cache and, on a miss, decodes imageBytes and caches the result;
        /// a failed decode leaves the view invisible and caches nothing.
        /// </summary>
        private void LoadBitmap(int type, int elementId, long elementVersion, ImageView imageView, byte[] imageBytes)
        {
            // Putting the version in the key makes a changed element miss the cache and get
            // decoded from its new bytes. Example: type 2, id 42 and version 7 give the key
            // "2.42.7".
            var imageKey = new Java.Lang.String(type + "." + elementId + "." + elementVersion);
            try
            {
                var bitmap = GetBitmapFromMemCache(imageKey);
                if (bitmap == null)
                {
                    // DecodeByteArray returns null for bytes that are not a readable image; null
                    // imageBytes throw instead and land in a catch below.
                    bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);

                    if(bitmap != null)
                    {
                        AddBitmapToMemoryCache(imageKey, bitmap);
                    }
                    else
                    {
                        LpLogger.LOG_E("Cannot create bitmap " + imageKey);
                    }
                }
                if(bitmap != null)
                {
                    imageView.SetImageBitmap(bitmap);
                }
                else
                {
                    imageView.Visibility = ViewStates.Invisible;
                }
            }
            catch(Throwable e)
            {
                // This catch must come before the System.Exception one: Java.Lang.Throwable
                // derives from System.Exception, and the later catch would otherwise make it
                // unreachable.
                LpLogger.LOG_E("Java.Lang.Throwable | Cannot create image for " + imageKey + " : " + e);
                imageView.Visibility = ViewStates.Invisible;
            }
            catch(Exception e)
            {
                LpLogger.LOG_E("System.Exception | Cannot create image for " + imageKey,e);
                imageView.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// An LRU cache whose capacity and entry sizes are both counted in kilobytes.
        /// </summary>
        public class BitmapCache : LruCache
        {
            public BitmapCache(int maxSize) : base(maxSize)
            {

            }

            protected BitmapCache(IntPtr ptr, Android.Runtime.JniHandleOwnership transfer) : base(ptr, transfer)
            {
            }

            protected override int SizeOf(Java.Lang.Object key, Java.Lang.Object value)
            {
                var data = value as Bitmap;
                if (data != null)
                {
                    // Assumes four bytes per pixel, and integer division rounds down. A 100x200
                    // bitmap counts as 80000/1024 = 78 KB, and one under 256 pixels counts as 0.
                    return data.Height * data.Width * 4/1024;
                }
                // Any other value counts at the base size of one unit per entry.
                return base.SizeOf(key, value);
            }
        }

        private void AddBitmapToMemoryCache(Java.Lang.String key, Bitmap bitmap)
        {
            // Put may evict the least recently used bitmaps once the total size passes the limit.
            _fastImageCache.Put(key, bitmap);
        }

        public Bitmap GetBitmapFromMemCache(Java.Lang.String key)
        {
            // Returns null on a miss, which LoadBitmap takes as the signal to decode.
            return (Bitmap)_fastImageCache.Get(key);
        }
        #endregion
    }
}
