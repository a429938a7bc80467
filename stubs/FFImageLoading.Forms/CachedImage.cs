// Stand-in for the FFImageLoading library (FFImageLoading.Forms), which NuGet here doesn't serve: images load and cache through Xamarin.Forms' own image sources.
using System;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An Image whose web pictures are cached for CacheDuration.
    /// </summary>
    public class CachedImage : Image
    {
        private TimeSpan cacheDuration;

        public TimeSpan CacheDuration
        {
            get { return cacheDuration; }
            set
            {
                cacheDuration = value;
                ApplyCacheDuration();
            }
        }

        /// <summary>
        /// Whether the platform renderer decodes the picture at its on-screen size.
        /// </summary>
        public bool DownsampleToViewSize { get; set; }

        /// <summary>
        /// Xamarin.Forms keeps cached pictures until their CacheDuration runs out and offers no way to empty
        /// its cache early, so there is nothing more to clear here.
        /// </summary>
        public static Task ClearCacheAsync(CacheType cacheType)
        {
            return Task.CompletedTask;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
            {
                ApplyCacheDuration();
            }
        }

        private void ApplyCacheDuration()
        {
            var uriSource = Source as UriImageSource;
            if (uriSource != null && cacheDuration > TimeSpan.Zero)
            {
                uriSource.CachingEnabled = true;
                uriSource.CacheValidity = cacheDuration;
            }
        }
    }
}
