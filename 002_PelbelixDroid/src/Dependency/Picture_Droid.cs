using Pelbelix.Dependency;
using Pelbelix.Droid.Dependency;
using Android.Graphics;
using System;
using System.IO;
using System.Threading.Tasks;
using Pelbelix.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(Picture_Droid))]

namespace Pelbelix.Droid.Dependency
{
    public class Picture_Droid : IPicture
    {
        #region IPicture implementation 

        /// <summary>
        /// Saves the given stream to an .png file on the hard disk
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="imageData"></param>
        /// <returns></returns>
        public Task<bool> SavePictureToDiskAsync(string filename, byte[] imageData)
        {
            var filePath = Utility.GetFilePath(filename);

            // create an awaitable Task
            return Task.Factory.StartNew(() => 
            { 
                try
                {
                    // write data to the file system
                    File.WriteAllBytes(filePath, imageData);

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Returns bytes from file asynchronous
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Task<byte[]> FetchPictureFromDiskAsync(string filename)
        {
            var filePath = Utility.GetFilePath(filename);
            byte[] bytes = null;
            
            // create an awaitable Task()
            return Task.Factory.StartNew(() =>
            {
                // does the file exists?
                if (File.Exists(filePath))
                {
                    // read the file to bytes
                    bytes = File.ReadAllBytes(filePath);
                }

                return bytes;
            });
        }
        /// <summary>
        /// Returns bytes from file in synchronous style
        /// </summary>
        /// <param name="filename">File name with out extension</param>
        /// <returns>Bytes from file</returns>
        public byte[] FetchPictureFromDisk(string filename)
        {
            var filePath = Utility.GetFilePath(filename);
            byte[] bytes = null;
            // does the file exists?
            if (File.Exists(filePath))
            {
                // read the file to bytes
                bytes = File.ReadAllBytes(filePath);
            }
            return bytes;
        }
        /// <summary>
        /// Deletes a file from the hard disk
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Task DeletePictureFromDiskAsync(string filename)
        {
            var filePath = Utility.GetFilePath(filename);
            
            // create awaitable Task
            return Task.Factory.StartNew(() =>
            {
                // if file exists, delete it
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            });
        }

        /// <summary>
        /// Resizes the image.
        /// </summary>
        /// <param name="data">The byte data of the image.</param>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        /// <param name="rotate">If set to <c>true</c> rotate.</param>
        public Task<byte[]> ResizeImage(byte[] data, float width, float height, bool rotate)
        {
            return Task.Factory.StartNew(() =>
            {
                var options = new BitmapFactory.Options
                {
                    InPurgeable = true,
                    InJustDecodeBounds = true
                }; 
                BitmapFactory.DecodeByteArray(data, 0, data.Length, options); 
                int calc_quo = CalculateInSampleSize(options, (int)width, (int)height);
                options.InJustDecodeBounds = false;
                options.InSampleSize = calc_quo;
                Bitmap bmp = BitmapFactory.DecodeByteArray(data, 0, data.Length, options);
                var matrix = new Matrix();
                if (rotate)
                {
                    matrix.PreRotate(90);
                }
                Bitmap bitmap = Bitmap.CreateScaledBitmap(bmp, (int)width, (int)height, true);
                Bitmap rotatedBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, (int)width, (int)height, matrix, true);
                using (var ms = new MemoryStream())
                {
                    rotatedBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                    bmp.Recycle();
                    bitmap.Recycle();
                    rotatedBitmap.Recycle();
                    return ms.ToArray();
                }
            });
        }
        #endregion
        /// <summary>
        /// Calculates the optimal image size for the device screen
        /// </summary>
        /// <param name="options">An options sent by the devise</param>
        /// <param name="reqWidth">Requested width</param>
        /// <param name="reqHeight">Requested height</param>
        /// <returns></returns>
        private int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            //Find the size of height and width of the bitmap decoded image.
            int height = options.OutHeight;
            //Height.
            int width = options.OutWidth;
            //Width.
            int inSampleSize = 1;
            // If height or the width of the image is greater than the expected dimensions.
            if (height > reqHeight || width > reqWidth)
            {
                //Make the sample size of the image by the expected dimentions.
                int heightRatio = height / 2;
                //Find the ratio of height.
                int widthRatio = width / 2;
                //Find the ratio of width.
                //Compare the ratios of width and height according to the requeted size of width and height.
                while ((heightRatio / inSampleSize) > reqHeight && (widthRatio / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            //Return the value in sample size.
            return inSampleSize;
        }
    }
}
