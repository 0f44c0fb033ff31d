// Stands in for Mono.Android's Android.Media: EXIF orientation of a photo (read with
// System.Drawing), the sound player (a device: playing a resource is recorded in
// MediaPlayer.Started for the host) and the default notification sound's URI.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate270 = 8;

        private const int OrientationPropertyId = 0x0112;
        private readonly int? _orientation;

        public ExifInterface(string filename)
        {
            using (var stream = File.OpenRead(filename))
            {
                try
                {
                    using (var image = System.Drawing.Image.FromStream(stream, false, false))
                    {
                        if (image.PropertyIdList.Contains(OrientationPropertyId))
                        {
                            var value = image.GetPropertyItem(OrientationPropertyId).Value;
                            _orientation = value[0] | (value.Length > 1 ? value[1] << 8 : 0);
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                    // Not an image: it has no attributes.
                }
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            return tag == TagOrientation && _orientation.HasValue ? _orientation.Value : defaultValue;
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        private readonly int _resourceId;

        private MediaPlayer(int resourceId)
        {
            _resourceId = resourceId;
        }

        public static IList<int> Started { get; } = new List<int>();

        /// <summary>A player for a raw resource; null if the resource is missing.</summary>
        public static MediaPlayer Create(Context context, int resid)
        {
            try
            {
                Android.Content.Res.ResourceTable.FindFile(resid);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return null;
            }

            return new MediaPlayer(resid);
        }

        public void Start()
        {
            lock (Started)
            {
                Started.Add(_resourceId);
            }
        }
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse("content://settings/system/notification_sound");
        }
    }

    public enum RingtoneType
    {
        Notification = 2
    }
}
