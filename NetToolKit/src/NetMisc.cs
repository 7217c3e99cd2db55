using System;
using System.Linq;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Windows.Media;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Forms;

namespace NetToolKit
{
    public class NetMisc
    {

        public static short NetClamp(short Value, short MinLimit, short MaxLimit)
        { 
            short mValue = Math.Max(Value, MinLimit);
            return Math.Min(mValue, MaxLimit);
        }

        public static string ColorToHex(System.Windows.Media.Color actColor)
        {
            // The channels go in blue, green, red order, so pure red gives "0000FF". Alpha is
            // dropped.
            string rgb = IntToHex(actColor.B, 2) + IntToHex(actColor.G, 2) +
            IntToHex(actColor.R, 2);
            return rgb;
        }

        public static System.Drawing.Image ConvertWpfImageToImage(System.Windows.Controls.Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image", "Image darf nicht null sein.");
            }

            var encoder = new BmpBitmapEncoder();
            var memoryStream = new MemoryStream();
            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)image.Source));
            encoder.Save(memoryStream);
            // Image.FromStream needs the stream to stay open while the image lives, so
            // memoryStream is left undisposed.
            var img = System.Drawing.Image.FromStream(memoryStream);
            return img;
        }



        public static System.Windows.Controls.Image GetImageFromBytes(byte[] data)
        {
            var memoryStream = new MemoryStream(data);

            // A new stream already starts at position 0; BitmapImage reads from the current
            // position.
            memoryStream.Position = 0;

            BitmapImage wpfImage = new BitmapImage();
            wpfImage.BeginInit();
            // Without CacheOption.OnLoad the image can decode lazily from this stream, so the
            // stream has to stay alive.
            wpfImage.StreamSource = memoryStream;
            wpfImage.EndInit();

            var imageFromBytes = new System.Windows.Controls.Image { Source = wpfImage };
            return imageFromBytes;
        }

        public static Bitmap GetEncodedImage(BitmapSource bmpSource, string format)
        {
            if (bmpSource == null)
                return null;
                MemoryStream imageStream = new MemoryStream();


                switch (format)
                {
                    // For this label, and for any unknown format, the stream stays empty and null
                    // is returned.
                    case "WMForXAML":
                        break;
                    case "BMP":
                        BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                        bmpEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                        bmpEncoder.Save(imageStream);
                        break;
                    case "GIF":
                        GifBitmapEncoder gifEncoder = new GifBitmapEncoder();
                        gifEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                        // The same frame is added twice, so the GIF has two identical frames.
                        gifEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                        gifEncoder.Save(imageStream);
                        break;
                    case "JPG":
                        JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                        jpegEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                        jpegEncoder.Save(imageStream);
                        break;
                    case "PNG":
                        PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                        pngEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                        pngEncoder.Save(imageStream);
                        break;
                }
       
            
            if (imageStream.Length == 0)
                return null;
            // GDI+ needs the stream to stay open for as long as the Bitmap is in use, so
            // imageStream is not disposed here.
            return new Bitmap(imageStream);
        }


        public static System.Windows.Controls.Image GetEncodedImage(byte[] sourceData, string format)
        {
            if (sourceData == null)
                return null;
            MemoryStream imageStream = new MemoryStream(sourceData);
            BitmapSource bmpSource;

            BitmapEncoder encoder = GetEncoder(format);
            if (encoder == null)
                return null;

            // The bytes are decoded into a frame; the encoder only holds that frame and is never
            // saved, so format only has to be one that GetEncoder knows.
            encoder.Frames.Add(BitmapFrame.Create(imageStream));
            bmpSource = encoder.Frames[0];

            var resultImage = new System.Windows.Controls.Image();
            resultImage.Source = bmpSource;
            return resultImage;
        }

        public static Bitmap GetEncodedBitmap(BitmapSource bmpSource, string format)
        {
            if (bmpSource == null)
                return null;
            MemoryStream imageStream = new MemoryStream();


            switch (format)
            {
                // For this label, and for any unknown format, the stream stays empty and null is
                // returned.
                case "WMForXAML":
                    break;
                case "BMP":
                    BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                    bmpEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                    bmpEncoder.Save(imageStream);
                    break;
                case "GIF":
                    GifBitmapEncoder gifEncoder = new GifBitmapEncoder();
                    gifEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                    // The same frame is added twice, so the GIF has two identical frames.
                    gifEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                    gifEncoder.Save(imageStream);
                    break;
                case "JPG":
                    JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                    jpegEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                    jpegEncoder.Save(imageStream);
                    break;
                case "PNG":
                    PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                    pngEncoder.Frames.Add(BitmapFrame.Create(bmpSource));
                    pngEncoder.Save(imageStream);
                    break;
            }


            if (imageStream.Length == 0)
                return null;
            return new Bitmap(imageStream);
        }

        /// <summary>
        /// Kreiert Image aus Visual
        /// </summary>
        /// <param name="visual">das UIElement</param>
        /// <param name="format">das Grafikformat, in dem das image encodiert werden soll</param>
        /// <param name="imageSize">die Breite und Höhe des Zielimages in WPF-Auflösung</param>
        /// <param name="encodedStream">der encodierte Stream des Ergebnis-Bitmaps (300 dpi)</param>
        /// <returns>Bitmap in der Größe imageSize</returns>
        public static Bitmap GetEncodedImage(Visual visual, string format, System.Windows.Size imageSize, System.Windows.Media.Brush backColor, out MemoryStream encodedStream)
        {

                // Size.Empty has negative infinite width and height, so this test only rejects
                // that exact value; a zero size still goes on and makes a zero-pixel render
                // target.
                if (visual == null || string.IsNullOrEmpty(format) || System.Windows.Size.Empty == imageSize)
                {
                    encodedStream = null;
                    return null;
                }

                // Abmessungen auf 300 dpi umrechnen (96 dpi sind Standard in WPF)
                System.Windows.Size inchSize = new System.Windows.Size(
                    Convert.ToInt32(300 * imageSize.Width / 96d),
                    Convert.ToInt32(300 * imageSize.Height / 96d));

                DrawingVisual drawingVisual = new DrawingVisual();

                VisualBrush vb = new VisualBrush(visual);

                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    dc.DrawRectangle(backColor, null, new Rect(new System.Windows.Point(), inchSize));
                    dc.DrawRectangle(vb, null, new Rect(new System.Windows.Point(), inchSize));
                }

                RenderTargetBitmap renderTargetBitmap =
                    new RenderTargetBitmap((int)inchSize.Width, (int)inchSize.Height, 96d, 96d, PixelFormats.Default);

                RenderOptions.SetBitmapScalingMode(renderTargetBitmap, BitmapScalingMode.HighQuality);
                RenderOptions.SetEdgeMode(renderTargetBitmap, EdgeMode.Aliased);

                renderTargetBitmap.Render(drawingVisual);

                BitmapEncoder encoder = GetEncoder(format);
                if (encoder == null)
                {
                    encodedStream = null;
                    // Returning here leaves the render above unused; the format is checked only
                    // after rendering.
                    return null;
                }

                encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                MemoryStream stream = new MemoryStream();
                encoder.Save(stream);

                encodedStream = stream;
                // The bitmap is encoded a second time from the same render, separately from
                // encodedStream, so the JPG and GIF cases are lossy or palettised twice over.
                Bitmap newBitmap = NetMisc.GetEncodedBitmap(renderTargetBitmap, format);


                float backSrcWidth = (float)imageSize.Width;
                float backSrcHeight = (float)imageSize.Height;
                // Both ratios divide a value by itself, so ratio is 1 for any non-zero size and
                // the thumbnail is drawn at imageSize in WPF units.
                float ratio1 = backSrcWidth / (float)imageSize.Width;
                float ratio2 = backSrcHeight / (float)imageSize.Height;
                float ratio = Math.Min(ratio1, ratio2);

                // GDI+ can't draw on an indexed format, such as the one a GIF decodes to.
                System.Drawing.Imaging.PixelFormat pixelFormat = (newBitmap.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) != 0
                    ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : newBitmap.PixelFormat;
                System.Drawing.Bitmap thumbnailBitmap = new System.Drawing.Bitmap((int)backSrcWidth, (int)backSrcHeight, pixelFormat);
                System.Drawing.Graphics thumbnailGraph = System.Drawing.Graphics.FromImage(thumbnailBitmap);
                thumbnailGraph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                thumbnailGraph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                thumbnailGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                int sourceWidth = (int)(imageSize.Width * ratio);
                int sourceHeight = (int)(imageSize.Height * ratio);

                // The WPF brush goes to a string and back to a GDI+ colour; this parse works only
                // for brushes whose string form is a colour value, such as a SolidColorBrush.
                System.Drawing.Brush backBrush = new System.Drawing.SolidBrush((System.Drawing.Color)new System.Drawing.ColorConverter().ConvertFromString(new BrushConverter().ConvertToString(backColor)));
                thumbnailGraph.FillRectangle(backBrush, new System.Drawing.RectangleF(0, 0, backSrcWidth, backSrcHeight));
                // The 300 dpi bitmap is squeezed into a rectangle of imageSize pixels. With 96x48
                // the render is 300x150 and the result is 96x48.
                thumbnailGraph.DrawImage(newBitmap, new System.Drawing.Rectangle(0, 0, sourceWidth, sourceHeight));
                thumbnailGraph.Dispose();
                backBrush.Dispose();
                newBitmap.Dispose();

                return thumbnailBitmap;
        }




        public static BitmapEncoder GetEncoder(string format)
        {
            if (string.IsNullOrEmpty(format))
                return null;

            BitmapEncoder encoder = null;
            switch (format)
            {
                // This label and any unmatched format return null, and callers treat null as an
                // unsupported format.
                case "WMForXAML":
                    break;
                case "BMP":
                    encoder = new BmpBitmapEncoder();
                    break;
                case "GIF":
                    encoder = new GifBitmapEncoder();
                    break;
                case "JPG":
                    encoder = new JpegBitmapEncoder();
                    break;
                case "PNG":
                    encoder = new PngBitmapEncoder();
                    break;
            }

            return encoder;
        }

        /// <summary>
        /// gibt die Bytes eines Images wieder
        /// The method takes a type of BitmapImage as a parameter, does some transformations and returns a byte array.
        /// Inside the method, the BitmapImage is copied to the MemoryStream by using the JpegBitmapEncoder object.
        /// The brief outline of the steps involved in getting the BitmapImage in terms of byte is given below:
        /// - Create a MemoryStream object to hold the raw data of the image.
        /// - Create a JpegBitmapEncoder object to encode the image.
        /// - Load the image into the JpegBitmapEncoder object
        /// - Copy the image to the MemoryStream object by using the JpegBitmapEncoder object Save method.
        /// - Get the byte (Buffer) in the MemoryStream.
        /// </summary>
        public static byte[] getImageBytesFromImage(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {


            MemoryStream stream = new MemoryStream();

            // JpegBitmapEncoder may not be best format, but it worked for me.
            JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
            bitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapImage));
            bitmapEncoder.Save(stream);
            return stream.ToArray();
        }


        /// <summary>
        /// gibt die Bytes eines Images wieder
        /// The method takes a type of BitmapImage as a parameter, does some transformations and returns a byte array.
        /// Inside the method, the BitmapImage is copied to the MemoryStream by using the JpegBitmapEncoder object.
        /// The brief outline of the steps involved in getting the BitmapImage in terms of byte is given below:
        /// - Create a MemoryStream object to hold the raw data of the image.
        /// - Create a JpegBitmapEncoder object to encode the image.
        /// - Load the image into the JpegBitmapEncoder object
        /// - Copy the image to the MemoryStream object by using the JpegBitmapEncoder object Save method.
        /// - Get the byte (Buffer) in the MemoryStream.
        /// </summary>
        public static byte[] getImageBytesFromImage(System.Windows.Controls.Image bitmapImage)
        {


            MemoryStream stream = new MemoryStream();

            // JpegBitmapEncoder may not be best format, but it worked for me.
            JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
            bitmapEncoder.Frames.Add(BitmapFrame.Create((BitmapSource)bitmapImage.Source));
            bitmapEncoder.Save(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// gibt die Bytes eines Bitmap
        /// </summary>
        public static byte[] ImageToByte(System.Drawing.Image image)
        {
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo(image, typeof(byte[]));
        }



        // http://support.microsoft.com/kb/867886 konvertiert ein string ins gewünschte format - geht nicht mehr
        /// <summary>
        /// Convert the integer value to the Hex Equivelant based upon length
        /// </summary>
        /// <param name="hexint">integer value to convert</param>
        /// <param name="length">minimum length of return characters</param>
        public static string IntToHex(int hexint, int length)
        {
            string css = IntToHex(hexint);
            string leading = "";
            if (css.Length < length)
            {
                // The padding only adds digits and never cuts them; a value wider than length
                // comes back whole.
                for (int i = 0; i < (length - css.Length); i++)
                    leading = leading + "0";
            }
            return leading + css;
        }

        /// <summary>
        /// Convert an unsigned integer to the Hex Equivelant
        /// </summary>
        /// <param name="hexint">integer value to convert</param>
        public static string IntToHex(int hexint)
        {
            int counter = 1;
            int remainder;
            string css = "";
            // The loop adds one digit per power of 16 until the power exceeds hexint + 15. For 255
            // it yields "FF", and for 0 it yields "0" because 0 + 15 > 1 holds once.
            while ((hexint + 15) > (Math.Pow(16, counter - 1)))
            {
                remainder = (int)(hexint % Math.Pow(16, counter));
                remainder = (int)(remainder / Math.Pow(16, counter - 1));
                if (remainder <= 9)
                    css = css + (Char)(remainder + 48);
                else
                    css = css + (Char)(remainder + 55);
                // Subtracting only the digit value is enough because the next pass takes the
                // modulo of a larger power of 16.
                hexint = hexint - (remainder);
                counter += 1;

            }
            // The digits are built least significant first, so the string is reversed at the end.
            return ReverseString(css);
        }

        /// <summary>
        /// Reversre the character order
        /// </summary>
        /// <param name="inStr">string to be reversed</param>
        public static string ReverseString(string inStr)
        {
            string outStr = "";
            for (int i = inStr.Length - 1; i >= 0; i--)
            {
                outStr = outStr + inStr[i];
            }
            return outStr;
        }

        /// <summary>
        /// Clones a UIElement using XAML serilization.
        /// </summary>
        public static UIElement CloneElement(UIElement element)
        {

            try
            {

                if (element == null)
                    return null;

                // XamlWriter keeps only serialisable properties; bindings and event handlers are
                // not carried into the clone.
                string xaml = XamlWriter.Save(element);
                var xmlReader = XmlReader.Create(new StringReader(xaml),
                                                new XmlReaderSettings());

                return (UIElement)XamlReader.Load(xmlReader);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and turned into null, so callers cannot tell a
                // failure from a null input.
                System.Windows.MessageBox.Show("CloneElement : " + ex.Message);
                return null;
            }
            

        }
        /// <summary>
        /// Zeigt Hilfeseite zum Kontext an
        /// http://www.codeproject.com/KB/cs/MSDN_Style_Help_Viwer.aspx
        /// </summary>
        /// <param name="ContextID">wie in der Map-Datei definiert</param>
        public static void ShowHelp(string ContextID)
        {
            string HelpFile = NetToolKit.NetMisc.GetHelpFileName();
            // A null parent means the help window has no owner form.
            Help.ShowHelp(null, HelpFile, HelpNavigator.TopicId, ContextID);
        }

        public static string GetHelpFileName()
        {
            //returns the current applicaton base directory.
            string currentPath = AppDomain.CurrentDomain.BaseDirectory;

            //need to extract from the above path.
            // it contains "bin"

            int j = currentPath.LastIndexOf("\\");
            // This cuts at the last backslash. BaseDirectory normally ends in a backslash, so only
            // that trailing separator goes and the path stays in the same directory.
            currentPath = currentPath.Substring(0, j);

            //This should be sam directory as Documentation folder.
            //Change the path below as per your requirements.
            currentPath += "\\Help\\Symfac1.chm";

            return currentPath;
        }

        /// <summary>
        /// anti aliasing Methode
        /// http://stackoverflow.com/questions/1922040/resize-an-image-c-sharp
        /// </summary>
        /// <param name="image"></param>
        public static MemoryStream MakeMetafileStream(Bitmap image)
        {
            Graphics gTarget = null;
            System.Drawing.Imaging.Metafile mfTarget = null;

            MemoryStream oMemoryStreamMetafile = new System.IO.MemoryStream();

            try
            {
                using (gTarget = Graphics.FromImage(image))
                {
                    IntPtr hdc = gTarget.GetHdc();
                    // The metafile takes the reference device from the bitmap's device context.
                    // The HDC must be released before that Graphics is disposed.
                    mfTarget = new System.Drawing.Imaging.Metafile(oMemoryStreamMetafile, hdc);
                    gTarget.ReleaseHdc(hdc);
                }

                // gTarget is reassigned, so the finally block disposes only the second Graphics,
                // which the using has already disposed.
                using (gTarget = Graphics.FromImage(mfTarget))
                {
                    gTarget.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    gTarget.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    gTarget.DrawImage(image, 0, 0);
                }
            }
            finally
            {
                if (gTarget != null)
                    gTarget.Dispose();
                // The metafile is disposed before the stream is returned, and this finalises the
                // recording into oMemoryStreamMetafile. The stream position is left at the end of
                // the data.
                if (mfTarget != null)
                    mfTarget.Dispose();
            }

            return oMemoryStreamMetafile;

        }


        /// <summary>
        /// zoomt unter Beibehaltung des Bildseitenverhältnisses auf die maximal mögliche Größe nach unten
        /// </summary>
        public static System.Windows.Size ScaleToSize(System.Windows.Size boundingSize, System.Windows.Size scaledSize)
        {
            System.Windows.Size mSize = boundingSize;  // Voreinstellung
            // If any dimension is zero, the bounding size is returned unchanged.
            if (scaledSize.Width != 0 && scaledSize.Height != 0 && boundingSize.Width != 0 && boundingSize.Height != 0)
            {
                // Ratios are width/height scaled by 1000 and held in long, and the width and
                // height are truncated to whole units first. For 1600x900 this gives 1777.
                long scaledRatio = (long)scaledSize.Width * 1000 / ((long)scaledSize.Height);  // kein Int32-Overflow
                long boundingRatio = (long)boundingSize.Width * 1000 / ((long)boundingSize.Height);

                if (scaledRatio > boundingRatio)  // Bild höher als rahmen, extra breit
                    mSize.Height = mSize.Height - (int)((long)boundingSize.Height - ((long)boundingSize.Width) * 1000 / scaledRatio);
                else
                    mSize.Width = mSize.Width - (int)((long)boundingSize.Width - ((long)boundingSize.Height) * scaledRatio / 1000);
            }
            return mSize;
        }

        /// <summary>
        /// http://stackoverflow.com/questions/2484016/clone-a-control
        /// Mithilfe des BitMaps ist die geometrische Form zu System.Windows.Controls.Image kopierbar
        /// </summary>
        public static System.Windows.Controls.Image CloneImage(System.Windows.Controls.Image image)
        {

            if (image == null)
                return null;
            // Convert image to byte
            var imagedata = getImageBytesFromImage(image);

            // pass it over to method for getting the wpf image from Bytes
            if (imagedata != null)
                return GetImageFromBytes(imagedata);
            else
                return null;
        }
    private static byte[] GetBitmapBytes(ImageSource imageSource)
    {
        var bitmapSource = (BitmapSource)imageSource;

        // The stride rounds bits per pixel up to whole bytes. For 32bpp and 100 pixels this is 400
        // bytes per row, with no extra row padding.
        var stride = bitmapSource.PixelWidth * ((bitmapSource.Format.BitsPerPixel + 7) / 8);
        var bits = new byte[bitmapSource.PixelHeight * stride];

        bitmapSource.CopyPixels(bits, stride, 0);

        return bits;
    }

    }
}
