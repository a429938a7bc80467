/*
 * Works like the image carousel renderer, but for a SlidingViewLayout. Pages are one scroll view
 * width wide and numbered from 1, and the native HorizontalScrollView is fetched by reflection
 * when the Renderer property is set. Releasing the finger snaps to a page and writes it to
 * SelectedIndex. A SelectedIndex change scrolls to its page only while no finger is down, so a
 * change that arrives mid-drag does not move the view.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Pelbelix.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SlidingViewLayout), typeof(Pelbelix.Droid.CustomRenderers.SlidingViewLayoutRenderer))]


namespace Pelbelix.Droid.CustomRenderers
{
    public class SlidingViewLayoutRenderer : ScrollViewRenderer
    {
        int _prevScrollX;
        int _deltaX;
        /// <summary>
        /// True between a Down and an Up event; while it is set, SelectedIndex changes are skipped,
        /// not queued for later.
        /// </summary>
        bool _motionDown;
        HorizontalScrollView _scrollView;
        bool _initialized = false;

        public SlidingViewLayoutRenderer() { }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            e.NewElement.PropertyChanged += ElementPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            Element.PropertyChanged -= ElementPropertyChanged;

            base.Dispose(disposing);
        }

        void ElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Renderer")
            {
                // The base renderer keeps its horizontal scroller in a private field named
                // hScrollView, so it is read by reflection once the Renderer property is set.
                _scrollView = typeof(ScrollViewRenderer).GetField("hScrollView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this) as HorizontalScrollView;
                _scrollView.HorizontalScrollBarEnabled = false;
                _scrollView.Touch += HScrollViewTouch;
            }
            if (e.PropertyName == SlidingViewLayout.SelectedIndexProperty.PropertyName && !_motionDown)
            {
                ScrollToIndex(((SlidingViewLayout)Element).SelectedIndex);
            }
        }

        void HScrollViewTouch(object sender, TouchEventArgs e)
        {
            // Leaving the event unhandled lets the scroll view keep its own scrolling and
            // flinging.
            e.Handled = false;
            switch (e.Event.Action)
            {
                case MotionEventActions.Move:
                    _deltaX = _scrollView.ScrollX - _prevScrollX;
                    _prevScrollX = _scrollView.ScrollX;
                    break;

                case MotionEventActions.Down:
                    _motionDown = true;
                    break;

                case MotionEventActions.Up:
                    _motionDown = false;
                    SnapScroll();
                    break;
            }
        }

        void SnapScroll()
        {
            float pct = (float)_scrollView.ScrollX / _scrollView.Width + 1;
            // E.g. width 1080 and ScrollX 1512 give pct 2.4: a last move toward lower x picks page
            // 2, toward higher x picks page 3, and no movement rounds to page 2.
            double targetIndex = _deltaX < 0 ? Math.Floor(pct) : _deltaX > 0 ? Math.Ceiling(pct) : Math.Round(pct);
            var layout = (SlidingViewLayout)Element;
            layout.SelectedIndex = (int)targetIndex;
            ScrollToIndex((int)targetIndex);
        }

        void ScrollToIndex(int targetIndex)
        {
            int targetX = (targetIndex - 1) * _scrollView.Width;
            // Posting defers the smooth scroll to the view's UI-thread queue, so it runs after the
            // current touch or property change handling returns; page 2 on a view 1080 wide
            // targets x 1080.
            _scrollView.Post(new Java.Lang.Runnable(() => { _scrollView.SmoothScrollTo(targetX, 0); }));
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            if (_initialized)
                return;
            _initialized = true;
            SlidingViewLayout view = (SlidingViewLayout)Element;
            // The selected panel stays in view on the first draw and after a width change.
            if (_scrollView != null)
                _scrollView.ScrollTo((view.SelectedIndex - 1) * _scrollView.Width, 0);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            // A width change invalidates the page offset, so the next Draw positions the selected
            // page again.
            if (_initialized && w != oldw)
                _initialized = false;
            base.OnSizeChanged(w, h, oldw, oldh);
        }
    }
}
