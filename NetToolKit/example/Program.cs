/*
 * Console demo that makes a single pass over NetToolKit's rectangle, geometry, string and misc
 * helpers with fixed values, printing each result on its own line.
 */
using System;
using System.Drawing;
using NetToolKit;

namespace NetToolKit.Example
{
    // Calls the NetToolKit helpers on a few inputs and prints what they return.
    class Program
    {
        static void Main(string[] args)
        {
            // An instance is needed because CenterPoint and NetNormalizeRect are instance members,
            // while NetBoundObjectInRect and GetAlignedRect are static.
            NetRectangle rectangles = new NetRectangle();
            Rectangle bounds = new Rectangle(10, 20, 200, 100);
            Console.WriteLine("Center of {0}: {1}", bounds, rectangles.CenterPoint(bounds));
            // A width of -20 and a height of -10 flip to (30, 40, 20, 10), as in the tests'
            // normalize case.
            Console.WriteLine("Normalized {0}: {1}", new Rectangle(50, 50, -20, -10), rectangles.NetNormalizeRect(new Rectangle(50, 50, -20, -10)));
            Console.WriteLine("400x300 fitted in {0}: {1}", bounds, NetRectangle.NetBoundObjectInRect(bounds, 400, 300, false));
            Console.WriteLine("Bottom right cell of {0}: {1}", bounds, NetRectangle.GetAlignedRect(bounds, ContentAlignment.BottomRight));

            Point[] points = { new Point(20, 10) };
            // The array is rewritten in place; the tests show (20,10) turning into (10,20).
            NetGeometry.RotatePoints(90, new Point(10, 10), ref points);
            Console.WriteLine("(20,10) rotated by 90 degrees around (10,10): {0}", points[0]);

            Console.WriteLine("Base64 of \"NetToolKit\": {0}", NetString.ByteArrayTo64String(NetString.StringToByteArray("NetToolKit")));
            Console.WriteLine("Last directory of C:\\Tools\\Bin\\: {0}", NetString.GetLastDirectoryName("C:\\Tools\\Bin\\"));
            // Padded to four digits: 00FF.
            Console.WriteLine("255 in hex: {0}", NetMisc.IntToHex(255, 4));
            // NetClamp returns a short; here it is 100.
            Console.WriteLine("500 clamped to 0..100: {0}", NetMisc.NetClamp(500, 0, 100));
        }
    }
}
