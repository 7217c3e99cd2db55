/*
 * Maps arrays of points from one rectangle to another by linear scaling, and rotates arrays of
 * points about a center. Both methods rewrite the caller's array in place rather than returning
 * new points. Neither method keeps any state between calls, so they can be called in any order.
 */
namespace NetToolKit
{
    // 实现点的几何变换操作
    public class NetGeometry
    {
        public NetGeometry()
        {
        }

        // 按一定的缩放比，将区域1的点映射到区域2中的相应位置
        public void StretchPoints(System.Drawing.Rectangle sourceRectangle,
            System.Drawing.Rectangle destinationRectangle,
            ref System.Drawing.Point[] points)
        {
            // A null or empty array is returned untouched, before any size is read.
            if (points == null || points.Length == 0)
            {
                return;
            }

            int source_width = sourceRectangle.Width;
            int source_height = sourceRectangle.Height;

            int destination_width = destinationRectangle.Width;
            int destination_height = destinationRectangle.Height;

            // Each axis is mapped on its own. A point on the source's left or top edge lands on
            // the destination's left or top. A point on the right or bottom edge lands one pixel
            // inside the destination's right or bottom. Any other point scales linearly with
            // integer division. Example: source X 0..100, destination X 0..50, point X 30 gives 0
            // + 50*30/100 = 15.
            for (int i = 0; i < points.Length; i++)
            {
                // calculate new X coordinate
                if (points[i].X == sourceRectangle.Left)
                {
                    points[i].X = destinationRectangle.Left;
                }
                else if (points[i].X == sourceRectangle.Right)
                {
                    points[i].X = destinationRectangle.Right - 1;
                }
                else
                {
                    points[i].X = destinationRectangle.Left
                        + (destination_width * (points[i].X - sourceRectangle.Left)) / source_width;
                }

                // calculate new Y coordinate
                if (points[i].Y == sourceRectangle.Top)
                {
                    points[i].Y = destinationRectangle.Top;
                }
                else if (points[i].Y == sourceRectangle.Bottom)
                {
                    points[i].Y = destinationRectangle.Bottom - 1;
                }
                else
                {
                    points[i].Y = destinationRectangle.Top
                        + (destination_height * (points[i].Y - sourceRectangle.Top)) / source_height;
                }
            }
        }

        // 按指定的中点和角度，将指定的点进行旋转
        public static void RotatePoints(int angle, System.Drawing.Point center,
            ref System.Drawing.Point[] points)
        {
            System.Drawing.Drawing2D.Matrix angleMatrix = new System.Drawing.Drawing2D.Matrix();
            // Transforms apply in reverse order of these calls, so each point is moved by -center,
            // rotated about the origin and moved back by center: a rotation around center.
            angleMatrix.Translate(center.X, center.Y);
            // Matrix.Rotate takes the angle in degrees, clockwise in screen coordinates where Y
            // grows downward.
            angleMatrix.Rotate(angle);
            angleMatrix.Translate(-center.X, -center.Y);
            angleMatrix.TransformPoints(points);
            // Disposing the matrix releases its native GDI+ handle as soon as the points have been
            // transformed.
            angleMatrix.Dispose();
        }
    }
}
