// Stand-in for the Android host: Android.Graphics.Drawables.ColorDrawable.
namespace Android.Graphics.Drawables
{
    public class ColorDrawable : Drawable
    {
        private readonly Color _color;

        public ColorDrawable(Color color)
        {
            _color = color;
        }

        /// <summary>
        /// Fills the whole canvas and ignores bounds, unlike Android.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            canvas.DrawColor(_color);
        }
    }
}
