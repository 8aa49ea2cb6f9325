/*
 * Wires an on-screen numeric keypad inside a given view to its text_sum TextView, and keeps no
 * state of its own: the constructor attaches click handlers that capture the found widgets. Digit
 * buttons append their digit, backspace drops the last character, and the dot button adds a single
 * decimal point. Each construction attaches another set of handlers, so building it twice over the
 * same view makes each press act twice.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Frontend.Helpers
{
    public class KeypadAdapter
    {
        public KeypadAdapter(View view, bool showDot)
        {
            // The view must contain every keypad id and text_sum; a missing one makes FindViewById
            // return null, and attaching its handler then throws.
            var keypad_0 = view.FindViewById<Button>(Resource.Id.keypad_0);
            var keypad_1 = view.FindViewById<Button>(Resource.Id.keypad_1);
            var keypad_2 = view.FindViewById<Button>(Resource.Id.keypad_2);
            var keypad_3 = view.FindViewById<Button>(Resource.Id.keypad_3);
            var keypad_4 = view.FindViewById<Button>(Resource.Id.keypad_4);
            var keypad_5 = view.FindViewById<Button>(Resource.Id.keypad_5);
            var keypad_6 = view.FindViewById<Button>(Resource.Id.keypad_6);
            var keypad_7 = view.FindViewById<Button>(Resource.Id.keypad_7);
            var keypad_8 = view.FindViewById<Button>(Resource.Id.keypad_8);
            var keypad_9 = view.FindViewById<Button>(Resource.Id.keypad_9);
            var keypad_backspace = view.FindViewById<Button>(Resource.Id.keypad_backspace);
            var keypad_dot = view.FindViewById<Button>(Resource.Id.keypad_dot);

            if (!showDot)
            {
                // Invisible hides the dot but keeps its space in the layout, so the other keys do
                // not move.
                keypad_dot.Visibility = ViewStates.Invisible;
            }

            TextView InputSumString = view.FindViewById<TextView>(Resource.Id.text_sum);

            // Digits are appended with no length limit or leading-zero check, so pressing 0 then 5
            // gives "05".
            keypad_0.Click += (sender, args) =>
            {
                InputSumString.Text += "0";
            };
            keypad_1.Click += (sender, args) =>
            {
                InputSumString.Text += "1";
            };
            keypad_2.Click += (sender, args) =>
            {
                InputSumString.Text += "2";
            };
            keypad_3.Click += (sender, args) =>
            {
                InputSumString.Text += "3";
            };
            keypad_4.Click += (sender, args) =>
            {
                InputSumString.Text += "4";
            };
            keypad_5.Click += (sender, args) =>
            {
                InputSumString.Text += "5";
            };
            keypad_6.Click += (sender, args) =>
            {
                InputSumString.Text += "6";
            };
            keypad_7.Click += (sender, args) =>
            {
                InputSumString.Text += "7";
            };
            keypad_8.Click += (sender, args) =>
            {
                InputSumString.Text += "8";
            };
            keypad_9.Click += (sender, args) =>
            {
                InputSumString.Text += "9";
            };
            keypad_backspace.Click += (sender, args) =>
            {
                // The empty check keeps Substring from being called with length -1; on "12." a
                // press leaves "12".
                if (InputSumString.Text != "")
                {
                    InputSumString.Text = InputSumString.Text.Substring(0, InputSumString.Text.Length - 1);
                }
            };
            keypad_dot.Click += (sender, args) =>
            {
                // A dot is added only after at least one character and only once: "" stays "",
                // "12" becomes "12.", and a second press on "12." does nothing until backspace
                // removes the dot.
                if (InputSumString.Text != "" && !InputSumString.Text.Contains("."))
                {
                    InputSumString.Text += ".";
                }
            };
        }
    }
}
