/*
 * Base grid adapter for the delivery screens. It keeps a list of elements that the subclass's
 * GetLatestDataFromBackend reloads, once at construction and on every NotifyDataSetChanged.
 * GetView inflates each row once, stores the requested child views in a holder attached as a tag,
 * and hands the element and holder to ProceedWithElement. LoadBitmap decodes image bytes and keeps
 * the bitmaps in an LRU cache keyed by type, element id and version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.Logger;
using Frontend.Helpers;
using Java.Lang;

namespace Frontend.Activities.Delivery.Helper {
    abstract class BaseDeliveryAdapter<T> : BaseAdapter {
        /// <summary>
        /// Derives from Java.Lang.Object so it can be attached to a row with SetTag; it maps each
        /// requested view id to the view found in that row.
        /// </summary>
        public class NewDeliveryViewHolder : Java.Lang.Object {
            private Dictionary<int, View> views;

            public NewDeliveryViewHolder(Dictionary<int, View> views) {
                this.views = views;
            }

            public Dictionary<int, View> Views {
                get { return views; }
            }
        }

        public class BitmapCache : LruCache {
            protected BitmapCache(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) {}

            public BitmapCache(int p0) : base(p0) {}

            protected override int SizeOf(Java.Lang.Object key, Java.Lang.Object value) {
                // Sizes a bitmap in kilobytes at 4 bytes per pixel; for example, 200×150 gives
                // 120000/1024 = 117.
                if (value is Bitmap) return (value as Bitmap).Height*(value as Bitmap).Width*4/1024;
                return base.SizeOf(key, value);
            }

        }

        private Context _context;
        protected int _layoutId;
        private IList<T> _elements;
        private LruCache _fastImageCache;
        private int _elementsPackId;
        private List<int> _viewIds;


        /// <summary>
        /// GetLatestDataFromBackend runs here, before a subclass constructor body runs, so a
        /// subclass must not rely on its own constructor-set fields inside it.
        /// </summary>
        public BaseDeliveryAdapter(Context context, List<int> viewsIds, int layoutId, int elementsPackId = -1) {
            _elementsPackId = elementsPackId;
            _context = context;
            _viewIds = viewsIds;
            _layoutId = layoutId;
            GetLatestDataFromBackend(_elementsPackId);
            // Cache capacity is one sixth of the maximum heap in kilobytes; for example, 262144 KB
            // gives 43690.
            var maxMemory = (int) (Runtime.GetRuntime().MaxMemory()/1024);
            var cacheSize = maxMemory/6;
            _fastImageCache = new MainScreenListAdapter.BitmapCache(cacheSize);
        }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            NewDeliveryViewHolder viewHolder;
            // A new row is inflated and its views are looked up once; a recycled row reuses the
            // holder stored under ViewHolderId.
            if (convertView == null) {
                LayoutInflater inflater = (LayoutInflater) SyvoTia.Context.GetSystemService(Context.LayoutInflaterService);
                convertView = inflater.Inflate(_layoutId, parent, false);
                // Listing a view id twice would make ToDictionary throw.
                var views = _viewIds.ToDictionary(viewId => viewId, viewId => convertView.FindViewById(viewId));
                viewHolder = new NewDeliveryViewHolder(views);
                convertView.SetTag(Resource.Id.ViewHolderId, viewHolder);
            } else {
                viewHolder = (NewDeliveryViewHolder) convertView.GetTag(Resource.Id.ViewHolderId);
            }

            ProceedWithElement(_elements[position], viewHolder, position);
            return convertView;
        }

        public abstract void GetLatestDataFromBackend(int id);

        public abstract void ProceedWithElement(T element, NewDeliveryViewHolder viewHolder, int position);

        /// <summary>
        /// Items are reached through Elements, not through GetItem.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) {
            return null;
        }

        public Context Context {
            get { return _context; }
        }

        public IList<T> Elements {
            get { return _elements; }
            set { _elements = value; }
        }

        public override int Count {
            // Elements must be set before the grid asks for Count.
            get { return _elements.Count; }
        }

        public override bool HasStableIds {
            get { return true; }
        }

        /// <summary>
        /// Reloads the elements before the base notification, so the redraw reads the new list.
        /// </summary>
        public override void NotifyDataSetChanged() {
            GetLatestDataFromBackend(_elementsPackId);
            base.NotifyDataSetChanged();
        }

        protected void LoadBitmap(int elementId, long elementVersion, ImageView imageView, byte[] imageBytes, int type = 1) {
            // For example, type 1, id 42 and version 7 give the key "1.42.7". A new version misses
            // the cache and is decoded fresh, while the old entry ages out of the LRU cache.
            var key = new Java.Lang.String(type + "." + elementId + "." + elementVersion);
            try {
                var bitmap = GetBitmapFromMemCache(key);
                if (bitmap == null) {
                    // Bytes that cannot be decoded give null; this is logged, nothing is cached,
                    // and the image view is hidden.
                    bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    if (bitmap != null)
                        AddBitmapToMemoryCache(key, bitmap);
                    else
                        LpLogger.LOG_E("Cannot create bitmap " + key);
                }
                if (bitmap != null) imageView.SetImageBitmap(bitmap);
                else imageView.Visibility = ViewStates.Invisible;
            }
            catch (Java.Lang.Throwable th) {
                LpLogger.LOG_E("Java.Lang.Throwable | Cannot create image for " + key + " : " + th);
                imageView.Visibility = ViewStates.Invisible;
            }
            catch (System.Exception e) {
                LpLogger.LOG_E(("System.Exception | Cannot create image for " + key), e);
                imageView.Visibility = ViewStates.Invisible;
            }
        }

        private void AddBitmapToMemoryCache(Java.Lang.String key, Bitmap bitmap) {
            _fastImageCache.Put(key, bitmap);
        }

        public Bitmap GetBitmapFromMemCache(Java.Lang.String key) {
            // A cache miss returns null, which LoadBitmap treats as the signal to decode.
            return (Bitmap) _fastImageCache.Get(key);
        }
    }
}
