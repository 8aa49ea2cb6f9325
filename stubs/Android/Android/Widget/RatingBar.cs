// Stand-in for the Android host: android.widget.RatingBar; setting the rating it has raises nothing.
using System;
using Android.Content;

namespace Android.Widget
{
    public class RatingBar : ProgressBar
    {
        private float _rating;

        public RatingBar(Context context) : base(context)
        {
        }

        public float Rating
        {
            get { return _rating; }
            set
            {
                if (_rating != value)
                {
                    _rating = value;
                    RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs());
                }
            }
        }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        /// <summary>
        /// Xamarin's args carry the bar, the rating and whether the user set it; these carry none.
        /// </summary>
        public class RatingBarChangeEventArgs : EventArgs
        {
            internal RatingBarChangeEventArgs()
            {
            }
        }
    }
}
