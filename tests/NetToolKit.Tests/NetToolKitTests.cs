/*
 * xUnit checks for the NetToolKit helpers, one test class per helper type: rectangle math, point
 * geometry, string and number conversion, misc utilities, the timer callback, and Element
 * serialization. Each test builds its own inputs, and only NetRectangleTests keeps a helper
 * instance, which is recreated for every test. The expected values record the helpers' rounding,
 * such as integer halving and the rounding up of a .5 offset, along with their edge cases for
 * empty, zero, null and out-of-range input.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

namespace NetToolKit.Tests
{
    public class NetRectangleTests
    {
        /// <summary>
        /// Instance methods such as SubtractRect, NetNormalizeRect, NetScaleRect2 and CenterPoint
        /// need this object; the other helpers are static.
        /// </summary>
        private readonly NetRectangle rectangles = new NetRectangle();

        [Fact]
        public void SubtractRect()
        {
            // Spans 10..30 on both axes, which the LTRB values below refer to.
            Rectangle first = new Rectangle(10, 10, 20, 20);
            // Subtracting an empty rectangle changes nothing, and subtracting a rectangle from
            // itself leaves Empty.
            Assert.Equal(first, rectangles.SubtractRect(first, Rectangle.Empty));
            Assert.Equal(Rectangle.Empty, rectangles.SubtractRect(first, first));
            // The second rectangle covers the top of the first: the strip below it is left.
            Assert.Equal(Rectangle.FromLTRB(10, 20, 30, 30), rectangles.SubtractRect(first, Rectangle.FromLTRB(0, 0, 40, 20)));
            // It covers the right part: the strip left of it is left.
            Assert.Equal(Rectangle.FromLTRB(10, 10, 20, 30), rectangles.SubtractRect(first, Rectangle.FromLTRB(20, 0, 40, 40)));
            // It covers the left part: the strip right of it is left.
            Assert.Equal(Rectangle.FromLTRB(20, 10, 30, 30), rectangles.SubtractRect(first, Rectangle.FromLTRB(0, 0, 20, 40)));
            // The first sticks out past the right and the bottom edge: no single rectangle is left.
            Assert.Equal(Rectangle.Empty, rectangles.SubtractRect(first, Rectangle.FromLTRB(0, 0, 20, 20)));
            // No overlap removes nothing, and a rectangle inside the second leaves nothing.
            Assert.Equal(first, rectangles.SubtractRect(first, Rectangle.FromLTRB(0, 0, 40, 5)));
            Assert.Equal(Rectangle.Empty, rectangles.SubtractRect(first, Rectangle.FromLTRB(0, 0, 40, 40)));
        }

        [Fact]
        public void NormalizeAndScaleChild()
        {
            // A width of -4 at x=10 gives left 6 and right 10; a height of -3 at y=5 gives top 2
            // and bottom 5.
            Assert.Equal(Rectangle.FromLTRB(6, 2, 10, 5), rectangles.NetNormalizeRect(new Rectangle(10, 5, -4, -3)));
            Assert.Equal(Rectangle.Empty, rectangles.NetNormalizeRect(Rectangle.Empty));

            Rectangle child = Rectangle.FromLTRB(10, 10, 20, 20);
            // The x scale is 200/100 = 2, so 10..20 becomes 20..40; the y scale is 1 with an
            // offset of 50, so 10..20 becomes 60..70.
            Assert.Equal(Rectangle.FromLTRB(20, 60, 40, 70),
                rectangles.NetScaleRect2(new Rectangle(0, 0, 100, 100), child, Rectangle.FromLTRB(0, 50, 200, 150)));
            // Identical source and target return the child unchanged.
            Assert.Equal(child, rectangles.NetScaleRect2(new Rectangle(0, 0, 100, 100), child, new Rectangle(0, 0, 100, 100)));
        }

        [Fact]
        public void CenterRectAndCenterPoint()
        {
            Rectangle rect = new Rectangle(0, 0, 5, 4);
            // Centring horizontally on x=10 puts the left edge at 10 - 5/2 = 8 by integer division
            // and the right edge at 13; y stays at 0..4.
            Assert.Equal(Rectangle.FromLTRB(8, 0, 13, 4), NetRectangle.CenterRect(rect, new Point(10, 10), true, false));
            Assert.Equal(Rectangle.FromLTRB(8, 8, 13, 12), NetRectangle.CenterRect(rect, new Point(10, 10), true, true));
            // Integer halving: 10 + 5/2 = 12 and 20 + 5/2 = 22.
            Assert.Equal(new Point(12, 22), rectangles.CenterPoint(new Rectangle(10, 20, 5, 5)));
        }

        [Fact]
        public void FitObjectInRectangle()
        {
            // A 2:1 object fitted into the 100x100 box is held to the box width, which gives
            // 100x50.
            Assert.Equal(new Size(100, 50), NetRectangle.NetScaleToSize(new Size(100, 100), new Size(200, 100)));
            Assert.Equal(new Size(50, 100), NetRectangle.NetScaleToSize(new Size(100, 100), new Size(100, 200)));
            // Scaled down to 100x50 and centred vertically in the leftover 50.
            Assert.Equal(new Rectangle(10, 45, 100, 50), NetRectangle.NetBoundObjectInRect(new Rectangle(10, 20, 100, 100), 200, 100, false));
            // A small object keeps its size when it may not grow.
            Assert.Equal(new Rectangle(33, 43, 50, 50), NetRectangle.NetBoundObjectInRect(new Rectangle(10, 20, 95, 95), 50, 50, true));
            // A 2:1 shape in a 200x200 area comes back at 190x95, 5 percent smaller than a full
            // 200x100 fit.
            Assert.Equal(new Size(190, 95), NetRectangle.GetAspectSize(400, 200, 200, 200));
        }

        [Fact]
        public void AlignedCells()
        {
            // A 90x60 area splits into 3x3 cells of 30x20.
            Rectangle bounds = new Rectangle(10, 20, 90, 60);
            // The bottom right cell starts at 10 + 60 = 70 and 20 + 40 = 60.
            Assert.Equal(new Rectangle(70, 60, 30, 20), NetRectangle.GetAlignedRect(bounds, ContentAlignment.BottomRight));
            Assert.Equal(new Rectangle(40, 40, 30, 20), NetRectangle.GetAlignedRect(bounds, ContentAlignment.MiddleCenter));
            // Here 3 and 2 cut the 60 height into 20-pixel rows and the 90 width into 45-pixel
            // columns, so cell (1,1) starts at 55,40.
            Assert.Equal(new Rectangle(55, 40, 45, 20), NetRectangle.GetAlignedRect(bounds, 3, 2, 1, 1));
            // The indices 2 and 0 return the whole bounds instead of a 45x20 cell.
            Assert.Equal(bounds, NetRectangle.GetAlignedRect(bounds, 3, 2, 2, 0));
        }

        [Fact]
        public void AdjustPaddingMeasuresFromTheOuterRectangle()
        {
            RectangleF outer = new RectangleF(100, 200, 100, 100);
            RectangleF inner = new RectangleF(130, 230, 20, 20);
            ContentAlignment[] aligns = { ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight,
                ContentAlignment.MiddleLeft, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight };
            // Outer spans 100..200 and inner is 20x20 with padding 5: left and top give 105, right
            // and bottom give 200 - 5 - 20 = 175 and 275, and the centre and middle alignments
            // keep inner's own 130 and 230.
            PointF[] expected = { new PointF(105, 205), new PointF(130, 205), new PointF(175, 205),
                new PointF(105, 230), new PointF(130, 230), new PointF(175, 230),
                new PointF(105, 275), new PointF(130, 275), new PointF(175, 275) };
            for (int i = 0; i < aligns.Length; i++)
            {
                // RectangleF is a struct, so this copy takes the change and inner keeps its
                // original value for the next pass.
                RectangleF moved = inner;
                NetRectangle.AdjustPadding(ref moved, outer, 5, aligns[i]);
                Assert.Equal(new RectangleF(expected[i], inner.Size), moved);
            }
            // An inner rectangle that is not inside the outer one stays where it is.
            RectangleF outside = new RectangleF(0, 0, 20, 20);
            NetRectangle.AdjustPadding(ref outside, outer, 5, ContentAlignment.TopLeft);
            Assert.Equal(new RectangleF(0, 0, 20, 20), outside);
        }

        [Fact]
        public void AspectOfRectKeepsTheTargetRatio()
        {
            Rectangle rect = new Rectangle(0, 10, 100, 100);
            // The 2:1 target shrinks the 100-high square to 50 high, centred at y = 10 + (100 -
            // 50)/2 = 35.
            NetRectangle.AdjustAspectOfRect(ref rect, new Size(200, 100), Size.Empty, true);
            Assert.Equal(new Rectangle(0, 35, 100, 50), rect);

            RectangleF rectF = new RectangleF(0, 10, 100, 100);
            NetRectangle.AdjustAspectOfRect(ref rectF, new SizeF(200, 100), SizeF.Empty, true);
            Assert.Equal(new RectangleF(0, 35, 100, 50), rectF);

            // 4:3 capped by a width of 200 gives a height of 150; on the next line, capped by a
            // height of 30, it gives a width of 40.
            Assert.Equal(new Size(200, 150), NetRectangle.GetAspectSize(new Size(400, 300), new Size(200, 999)));
            Assert.Equal(new Size(40, 30), NetRectangle.GetAspectSize(new Size(400, 300), new Size(999, 30), false));
            // A wide area of zero height can't set a width from its height.
            Assert.Equal(new Size(100, 0), NetRectangle.ScaleSizeInRectagle(new Rectangle(0, 0, 100, 0), new Size(50, 30)));
        }
    }

    public class NetGeometryTests
    {
        [Fact]
        public void StretchPoints()
        {
            Point[] points = { new Point(0, 0), new Point(10, 10), new Point(5, 5) };
            // The far corner (10,10) lands at 119,139, one pixel inside the target's right and
            // bottom edges, and (5,5) lands at 110,120.
            new NetGeometry().StretchPoints(new Rectangle(0, 0, 10, 10), new Rectangle(100, 100, 20, 40), ref points);
            Assert.Equal(new[] { new Point(100, 100), new Point(119, 139), new Point(110, 120) }, points);
        }

        [Fact]
        public void RotatePointsAroundCenter()
        {
            Point[] points = { new Point(20, 10), new Point(10, 10) };
            // Around (10,10), the offset (10,0) turns into (0,10), which gives (10,20); the centre
            // point itself stays put.
            NetGeometry.RotatePoints(90, new Point(10, 10), ref points);
            Assert.Equal(new[] { new Point(10, 20), new Point(10, 10) }, points);
        }
    }

    public class NetStringTests
    {
        [Fact]
        public void AsciiAndBase64Conversions()
        {
            // One byte per character, with the non-ASCII é becoming 63, which is '?'.
            byte[] bytes = NetString.StringToByteArray("Hi\u00e9");
            Assert.Equal(new byte[] { 72, 105, 63 }, bytes);
            Assert.Equal("Hi?", NetString.ByteArrayToString(bytes));
            // Null input gives null, not an empty string.
            Assert.Null(NetString.ByteArrayToString(null));
            Assert.Equal("SGk/", NetString.ByteArrayTo64String(bytes));
            Assert.Equal(bytes, NetString.String64ToByteArray("SGk/"));
            // Text that is not Base64 throws FormatException.
            Assert.Throws<FormatException>(() => NetString.String64ToByteArray("not base64!"));
            Assert.Equal("cba", NetString.Reverse("abc"));
        }

        [Fact]
        public void PathHelpers()
        {
            // A backslash is added only when one is missing, and an empty string stays empty.
            Assert.Equal("a\\b\\", NetString.AppendBackslash("a\\b"));
            Assert.Equal("a\\b\\", NetString.AppendBackslash("a\\b\\"));
            Assert.Equal("", NetString.AppendBackslash(""));
            // The C# literal is a\b\\, and the trailing backslashes are skipped before the last
            // name is taken.
            Assert.Equal("b", NetString.GetLastDirectoryName("a\\b\\\\"));
            Assert.Equal("plain", NetString.GetLastDirectoryName("plain"));
        }

        [Fact]
        public void NumberParsing()
        {
            // Comma group separators are accepted in both doubles and integers.
            Assert.True(NetString.IsDoubleString("1,234.5"));
            Assert.False(NetString.IsDoubleString("abc"));
            Assert.True(NetString.IsIntegerString("1,234"));
            Assert.False(NetString.IsIntegerString("1.5"));
            double d = 0;
            Assert.True(NetString.GetDoubleValue("2.25", ref d));
            Assert.Equal(2.25, d);
            int n = 7;
            // -3.9 becomes -3, truncated toward zero.
            Assert.True(NetString.GetIntegerValue("-3.9", ref n));
            Assert.Equal(-3, n);
            // On failure the ref value is reset to 0, overwriting the earlier -3.
            Assert.False(NetString.GetIntegerValue("x", ref n));
            Assert.Equal(0, n);
        }

        [Fact]
        public void MemoryStreamToString()
        {
            MemoryStream stream = new MemoryStream(NetString.StringToByteArray("stream text"));
            // The text is still read in full from a non-zero Position.
            stream.Position = 5;
            Assert.Equal("stream text", NetString.MemoryStreamToString(stream));
            // A null stream yields an empty string.
            Assert.Equal(string.Empty, NetString.MemoryStreamToString(null));
        }
    }

    public class NetMiscTests
    {
        [Fact]
        public void HexClampAndReverse()
        {
            Assert.Equal("0", NetMisc.IntToHex(0));
            Assert.Equal("1A2B", NetMisc.IntToHex(0x1A2B));
            Assert.Equal("000F", NetMisc.IntToHex(15, 4));
            // The minimum width pads short values but does not cut off a longer one.
            Assert.Equal("12345", NetMisc.IntToHex(0x12345, 2));
            // The result is a short, hence the casts on the expected values.
            Assert.Equal((short)10, NetMisc.NetClamp(5, 10, 20));
            Assert.Equal((short)20, NetMisc.NetClamp(25, 10, 20));
            Assert.Equal("cba", NetMisc.ReverseString("abc"));
        }

        [Fact]
        public void ScaleToSize()
        {
            // The WPF System.Windows.Size overload fits the object the same way as NetScaleToSize
            // does.
            Assert.Equal(new System.Windows.Size(100, 50), NetMisc.ScaleToSize(new System.Windows.Size(100, 100), new System.Windows.Size(200, 100)));
            Assert.Equal(new System.Windows.Size(50, 100), NetMisc.ScaleToSize(new System.Windows.Size(100, 100), new System.Windows.Size(100, 200)));
            // An object with a width of zero returns the full 100x100 box.
            Assert.Equal(new System.Windows.Size(100, 100), NetMisc.ScaleToSize(new System.Windows.Size(100, 100), new System.Windows.Size(0, 200)));
        }

        [Fact]
        public void ImageToByte()
        {
            using (Bitmap bitmap = new Bitmap(3, 2))
            {
                bitmap.SetPixel(1, 1, Color.Red);
                // The bytes must load back through Bitmap's stream constructor with the size and
                // the red pixel intact.
                byte[] bytes = NetMisc.ImageToByte(bitmap);
                using (Bitmap back = new Bitmap(new MemoryStream(bytes)))
                {
                    Assert.Equal(new Size(3, 2), back.Size);
                    Assert.Equal(Color.Red.ToArgb(), back.GetPixel(1, 1).ToArgb());
                }
            }
        }
    }

    public class NetTimerDelegateTests
    {
        [Fact]
        public void CallsItsCallbackOnTick()
        {
            int ticks = 0;
            using (NetTimerDelegate timer = new NetTimerDelegate())
            {
                // The callback is a public field that receives a lambda counting the ticks.
                timer.callbackNotifyTimer = () => ticks++;
                timer.StartTimer(10);
                DateTime end = DateTime.Now.AddSeconds(10);
                // DoEvents pumps this thread's message queue while the test waits, and the
                // 10-second limit stops the test from hanging if no tick arrives.
                while (ticks < 2 && DateTime.Now < end)
                    Application.DoEvents();
                timer.StopTimer();
            }
            Assert.True(ticks >= 2);
        }
    }

    public class ElementTests
    {
        [Fact]
        public void GoesThroughBinaryFormatterAndBack()
        {
            // IsStrokeColorUsed is left unset, so it must still be false after the round trip.
            Element element = new Element { type = 3, fillColor = Color.Blue, stroke = Color.Black, strokeThickness = 2,
                IsFillColorUsed = true, points = new ArrayList { new Point(1, 2), new Point(3, 4) } };
            // BinaryFormatter accepts only a serializable Element.
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, element);
            // The stream is rewound, otherwise Deserialize would start reading at the end.
            stream.Position = 0;
            Element back = (Element)formatter.Deserialize(stream);
            Assert.Equal(3, back.type);
            Assert.Equal(Color.Blue, back.fillColor);
            Assert.Equal(2, back.strokeThickness);
            Assert.True(back.IsFillColorUsed);
            Assert.False(back.IsStrokeColorUsed);
            // Compares the two lists element by element, Point against Point.
            Assert.Equal(new ArrayList { new Point(1, 2), new Point(3, 4) }, back.points);
        }
    }
}
