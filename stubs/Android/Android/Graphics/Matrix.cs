// Stand-in for the Android host: Android.Graphics.Matrix, the linear part a bitmap copy uses.
using System;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        internal double A = 1, B, C, D = 1;

        public bool PostRotate(float degrees)
        {
            double rad = degrees * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
            double a = cos * A - sin * C, b = cos * B - sin * D;
            C = sin * A + cos * C;
            D = sin * B + cos * D;
            A = a;
            B = b;
            return true;
        }
    }
}
