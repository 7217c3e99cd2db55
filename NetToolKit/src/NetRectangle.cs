/*
 * Provides rectangle arithmetic for layout. It covers subtracting one rectangle from another,
 * normalizing reversed edges, scaling a child rectangle along with its bounds, and centering. It
 * also fits a size into a box while keeping its aspect ratio, picks grid or alignment cells, and
 * pads an inner rectangle toward an edge. Rectangles and sizes are value types, so results are
 * returned, except where a ref parameter is rewritten. NetScaleRect2 creates a fresh NetRectangle
 * only to call NetNormalizeRect. NetBoundObjectInRect relies on NetScaleToSize, and
 * ScaleSizeInRectagle relies on the three-argument GetAspectSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetToolKit
{
    // 矩形运算
    public class NetRectangle
    {
        public NetRectangle()
        {
        }

        // 求两矩形的差集
        public System.Drawing.Rectangle SubtractRect(System.Drawing.Rectangle src1Rect, System.Drawing.Rectangle src2Rect)
        {
            // An empty subtrahend, or one that does not overlap, removes nothing, so the first
            // rectangle comes back unchanged.
            if (src2Rect.IsEmpty || !src1Rect.IntersectsWith(src2Rect))
            {
                return (src1Rect);
            }

            // rcResult starts as the all-zero rectangle, and every branch that leaves nothing
            // returns it as is.
            System.Drawing.Rectangle rcResult = new System.Drawing.Rectangle();
            if (src1Rect == src2Rect)
            {
                return (rcResult);
            }
            // The first rectangle's left, top and right edges lie inside the second, so what can
            // remain is the strip below the second's bottom edge.
            if (src1Rect.Left >= src2Rect.Left && src1Rect.Top >= src2Rect.Top && src1Rect.Right <= src2Rect.Right)
            {
                // When the first rectangle lies wholly inside the second, nothing is left.
                if (src1Rect.Bottom <= src2Rect.Bottom)
                {
                    return (rcResult);
                }
                // Example: first (0,0)-(10,20) and second (0,0)-(10,10) give the strip
                // (0,10)-(10,20).
                rcResult = System.Drawing.Rectangle.FromLTRB(src1Rect.Left, src2Rect.Bottom, src1Rect.Right, src1Rect.Bottom);
            }
            else if (src1Rect.Left <= src2Rect.Left && src1Rect.Top >= src2Rect.Top && src1Rect.Right <= src2Rect.Right && src1Rect.Bottom <= src2Rect.Bottom)
            {
                // The result keeps the part of the first rectangle left of the second's left edge.
                // Example: first (0,0)-(10,10) and second (5,0)-(20,10) give (0,0)-(5,10).
                rcResult = System.Drawing.Rectangle.FromLTRB(src1Rect.Left, src1Rect.Top, src2Rect.Left, src1Rect.Bottom);
            }
            else if (src1Rect.Top < src2Rect.Top && src1Rect.Left >= src2Rect.Left)
            {
                // The first rectangle starts above the second with its left edge inside it; if it
                // also sticks out to the right, the empty rectangle is returned.
                if (src1Rect.Right > src2Rect.Right)
                {
                    return (rcResult);
                }
                // The result keeps the strip of the first rectangle above the second's top edge.
                rcResult = System.Drawing.Rectangle.FromLTRB(src1Rect.Left, src1Rect.Top, src1Rect.Right, src2Rect.Top);
            }
            else if (src1Rect.Top >= src2Rect.Top && src1Rect.Left >= src2Rect.Left)
            {
                // When the first rectangle sticks out past the right and the bottom edge, the
                // leftover is not a single rectangle, so nothing is returned.
                if (src1Rect.Bottom > src2Rect.Bottom)
                {
                    return (rcResult);
                }
                // The result keeps the strip of the first rectangle right of the second's right
                // edge.
                rcResult = System.Drawing.Rectangle.FromLTRB(src2Rect.Right, src1Rect.Top, src1Rect.Right, src1Rect.Bottom);
            }
            // Cases matched by no branch, such as a first rectangle that starts both above and
            // left of the second, return the empty rectangle.
            return (rcResult);
        }

        // 矩形-矩形的规范化运算
        public System.Drawing.Rectangle NetNormalizeRect(System.Drawing.Rectangle rect)
        {
            try
            {
                // IsEmpty is true only when X, Y, Width and Height are all zero.
                if (rect.IsEmpty)
                {
                    return (System.Drawing.Rectangle.FromLTRB(0, 0, 0, 0));
                }

                // Min and Max swap reversed edges, so negative widths or heights come back
                // positive over the same corners. Example: X 10 with Width -4 has Left 10 and
                // Right 6, which becomes Left 6, Right 10, Width 4.
                int left = (System.Math.Min(rect.Left, rect.Right));
                int right = (System.Math.Max(rect.Left, rect.Right));
                int top = (System.Math.Min(rect.Top, rect.Bottom));
                int bottom = (System.Math.Max(rect.Top, rect.Bottom));
                return (System.Drawing.Rectangle.FromLTRB(left, top, right, bottom));
            }
            catch (Exception err)
            {
                // Any exception is reported in a message box, and the zero rectangle is returned
                // instead of the exception propagating.
                MessageBox.Show(err.Message);
                return (System.Drawing.Rectangle.FromLTRB(0, 0, 0, 0));
            }
        }

        // 根据矩形的变化按比例调整内部某个矩形的State
        public System.Drawing.Rectangle NetScaleRect2(System.Drawing.Rectangle rcBoundsOrig, System.Drawing.Rectangle rcChildOrig, System.Drawing.Rectangle rcBoundsNew)
        {
            NetRectangle netRectOP = new NetRectangle();
            // All three rectangles are normalized first, so the widths and heights used as ratios
            // below are non-negative.
            rcBoundsOrig = netRectOP.NetNormalizeRect(rcBoundsOrig);
            rcChildOrig = netRectOP.NetNormalizeRect(rcChildOrig);
            rcBoundsNew = netRectOP.NetNormalizeRect(rcBoundsNew);
            // Unchanged bounds return the normalized child without any arithmetic.
            if (rcBoundsOrig == rcBoundsNew)
            {
                return (rcChildOrig);
            }
            // A zero-width or zero-height original bound is widened to 1, so the divisions below
            // never divide by zero.
            if (rcBoundsOrig.Width == 0)
            {
                rcBoundsOrig = System.Drawing.Rectangle.FromLTRB(rcBoundsOrig.Left, rcBoundsOrig.Top, rcBoundsOrig.Left + 1, rcBoundsOrig.Bottom);
            }
            if (rcBoundsOrig.Height == 0)
            {
                rcBoundsOrig = System.Drawing.Rectangle.FromLTRB(rcBoundsOrig.Left, rcBoundsOrig.Top, rcBoundsOrig.Right, rcBoundsOrig.Top + 1);
            }
            // Each child edge keeps its offset relative to the bounds: the offset is scaled by new
            // size over old size and added to the new origin, with integer division. Example:
            // bounds 0..100 becoming 0..200, child left 25 gives 0 + 25*200/100 = 50.
            int left = rcBoundsNew.Left + ((rcChildOrig.Left - rcBoundsOrig.Left) * rcBoundsNew.Width) / rcBoundsOrig.Width;
            int right = rcBoundsNew.Left + ((rcChildOrig.Right - rcBoundsOrig.Left) * rcBoundsNew.Width) / rcBoundsOrig.Width;
            int top = rcBoundsNew.Top + ((rcChildOrig.Top - rcBoundsOrig.Top) * rcBoundsNew.Height) / rcBoundsOrig.Height;
            int bottom = rcBoundsNew.Top + ((rcChildOrig.Bottom - rcBoundsOrig.Top) * rcBoundsNew.Height) / rcBoundsOrig.Height;
            return (System.Drawing.Rectangle.FromLTRB(left, top, right, bottom));
        }

        // 将某个矩形相对定位（水平或垂直）
        public static System.Drawing.Rectangle CenterRect(System.Drawing.Rectangle rcOrig, System.Drawing.Point ptCenter, bool bCenterH, bool bCenterV)
        {
            int left = rcOrig.Left;
            int right = rcOrig.Right;
            int top = rcOrig.Top;
            int bottom = rcOrig.Bottom;
            // Only the chosen axes move, and the width and height are preserved. Integer halving
            // puts an odd extra pixel on the right or bottom. Example: width 11 centered at X 50
            // gives left 45, right 56.
            if (bCenterH)
            {
                left = ptCenter.X - (rcOrig.Right - rcOrig.Left) / 2;
                right = left + (rcOrig.Right - rcOrig.Left);
            }
            if (bCenterV)
            {
                top = ptCenter.Y - (rcOrig.Bottom - rcOrig.Top) / 2;
                bottom = top + (rcOrig.Bottom - rcOrig.Top);
            }
            return (System.Drawing.Rectangle.FromLTRB(left, top, right, bottom));
        }

        // 求矩形的中心点
        public System.Drawing.Point CenterPoint(System.Drawing.Rectangle rect)
        {
            System.Drawing.Point ptCenter = new System.Drawing.Point(0, 0);
            if (rect.IsEmpty)
            {
                return (ptCenter);
            }
            // Integer halving truncates, so X 0 with Width 5 gives center X 2.
            int x = rect.X + rect.Width / 2;
            int y = rect.Y + rect.Height / 2;
            ptCenter = new System.Drawing.Point(x, y);
            return (ptCenter);
        }

        // 计算一块区域，大小为长nWidth、宽nHeight的比值，以使它能放置在rcBounds之内。
        public static System.Drawing.Rectangle NetBoundObjectInRect(System.Drawing.Rectangle rect, int nWidth, int nHeight, bool bDontGrow)
        {
            System.Drawing.Rectangle rcResult;

            System.Drawing.Size objSize = new System.Drawing.Size(nWidth, nHeight);
            System.Drawing.Size sizeClipping = rect.Size;
            // With bDontGrow false the object is always scaled to fit. With it true, scaling
            // happens only when the object exceeds rect in either dimension, so a smaller object
            // keeps its own size.
            if (!bDontGrow || (objSize.Width > sizeClipping.Width) || (objSize.Height > sizeClipping.Height))
            {
                // NetScaleToSize returns the largest size with objSize's aspect ratio that fits
                // inside rect's size.
                objSize = NetScaleToSize(sizeClipping, objSize);
            }
            // The result is first placed at rect's top-left corner, then shifted below to center
            // it.
            rcResult = new System.Drawing.Rectangle(new System.Drawing.Point(rect.Left, rect.Top), objSize);
            if (objSize.Width < sizeClipping.Width)
            {
                // objSize is reused to hold the offset: half the leftover space, rounded up.
                // Example: rect width 100 and object width 51 give (49 + 1) / 2 = 25.
                objSize.Width = (((sizeClipping.Width - objSize.Width) + 1) / 2);
            }
            else
            {
                objSize.Width = 0;
            }
            if (objSize.Height < sizeClipping.Height)
            {
                objSize.Height = (((sizeClipping.Height - objSize.Height) + 1) / 2);
            }
            else
            {
                objSize.Height = 0;
            }
            rcResult.Offset(objSize.Width, objSize.Height);
            return rcResult;
        }

        // 根据一个矩形的大小获取区域大小，该区域的大小为一个等比的比值。
        public static System.Drawing.Size NetScaleToSize(System.Drawing.Size boundingSize, System.Drawing.Size scaledSize)
        {
            System.Drawing.Size objSize = boundingSize;
            // If any dimension is zero, scaling is skipped and the bounding size is returned
            // unchanged.
            if (scaledSize.Width != 0 && scaledSize.Height != 0 && boundingSize.Width != 0 && boundingSize.Height != 0)
            {
                // Ratios are width over height times 1000 in long arithmetic, keeping three
                // decimal digits without floating point.
                long scaledRatio = (scaledSize.Width * 1000L) / scaledSize.Height;
                long boundingRatio = (boundingSize.Width * 1000L) / boundingSize.Height;
                // An object wider in shape than the box keeps the full width and shrinks its
                // height; otherwise it keeps the full height and shrinks its width. Example:
                // bounding 200x100 and scaled 400x100 give ratios 4000 > 2000, so the height
                // becomes 200*1000/4000 = 50, for a result of 200x50.
                if (scaledRatio > boundingRatio)
                {
                    objSize.Height -= (int)(boundingSize.Height - ((boundingSize.Width * 1000L) / scaledRatio));
                }
                else
                {
                    objSize.Width -= (int)(boundingSize.Width - ((boundingSize.Height * scaledRatio) / 1000));
                }
            }
            return objSize;
        }

        // 根据ContentAlignment获取矩形区域
        public static System.Drawing.Rectangle GetAlignedRect(System.Drawing.Rectangle rcBase, System.Drawing.ContentAlignment enumAlign)
        {
            if (rcBase.IsEmpty)//无效区域
            {
                return (rcBase);
            }
            // The 3x3 grid uses integer division, so leftover pixels beyond 3*h and 3*v at the
            // right and bottom belong to no cell. Example: rcBase (0,0,90,60) with BottomRight
            // gives a 30x20 cell at (60,40).
            int h = rcBase.Width / 3;//将原始矩形等分成9份，取其中一份。
            int v = rcBase.Height / 3;
            System.Drawing.Rectangle rc = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(h, v));
            // An alignment value matching no case leaves the cell at location (0,0), not inside
            // rcBase.
            switch (enumAlign)//获取对应的区域
            {
                case System.Drawing.ContentAlignment.BottomCenter:
                    rc.Location = new System.Drawing.Point(rcBase.Left + h, rcBase.Top + v * 2);
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    rc.Location = new System.Drawing.Point(rcBase.Left, rcBase.Top + v * 2);
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    rc.Location = new System.Drawing.Point(rcBase.Left + h * 2, rcBase.Top + v * 2);
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    rc.Location = new System.Drawing.Point(rcBase.Left + h, rcBase.Top + v);
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    rc.Location = new System.Drawing.Point(rcBase.Left, rcBase.Top + v);
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    rc.Location = new System.Drawing.Point(rcBase.Left + h * 2, rcBase.Top + v);
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    rc.Location = new System.Drawing.Point(rcBase.Left + h, rcBase.Top);
                    break;
                case System.Drawing.ContentAlignment.TopLeft:
                    rc.Location = new System.Drawing.Point(rcBase.Left, rcBase.Top);
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    rc.Location = new System.Drawing.Point(rcBase.Left + h * 2, rcBase.Top);
                    break;
            }
            return (rc);
        }

        // 根据行列数及行列序号获取矩形区域
        public static System.Drawing.Rectangle GetAlignedRect(System.Drawing.Rectangle rcBase, int numberOfHoriz, int numberOfVertical, int nXPos, int nYPos)
        {
            // Zero or negative counts, or negative indices, return rcBase unchanged rather than a
            // cell.
            if (numberOfVertical < 1 || numberOfHoriz < 1 || nXPos < 0 || nYPos < 0)
            {
                return (rcBase);
            }
            // nXPos is checked against numberOfVertical and nYPos against numberOfHoriz, matching
            // their use below. numberOfVertical splits the width into columns, and numberOfHoriz
            // splits the height into rows.
            if (nXPos >= numberOfVertical || nYPos >= numberOfHoriz)
            {
                return (rcBase);
            }
            if (rcBase.IsEmpty)//无效区域
            {
                return (rcBase);
            }
            // Integer division drops remainder pixels. Example: width 100 split into 3 columns
            // gives h 33, and column 2 starts at Left + 66.
            int h = rcBase.Width / numberOfVertical;//将原始矩形等分。
            int v = rcBase.Height / numberOfHoriz;
            System.Drawing.Rectangle rc = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(h, v));
            int newHoriz = rcBase.Left + nXPos * h;
            int newVertical = rcBase.Top + nYPos * v;
            rc.Location = new System.Drawing.Point(newHoriz, newVertical);
            return (rc);
        }

        // 调整内部矩形的位置（同时留有边界大小）
        public static void AdjustPadding(ref System.Drawing.RectangleF refInnerRect, System.Drawing.RectangleF OutterRect,
            int nPadding, System.Drawing.ContentAlignment align)
        {
            // The inner rectangle is moved only when the outer rectangle fully contains it.
            if (!OutterRect.Contains(refInnerRect))
            {
                return;
            }
            float horiz = 0;
            float vertical = 0;
            // Only Location changes; the size stays. Left and top alignments put the inner edge
            // nPadding from the outer edge. Right and bottom alignments shift by the gap between
            // the edges minus nPadding, with the same effect. Center components keep their current
            // coordinate. Example: outer bottom 100, inner bottom 80 and padding 5 give a shift of
            // 15, so the inner bottom becomes 95.
            switch (align)
            {
                case System.Drawing.ContentAlignment.BottomCenter:
                    vertical = OutterRect.Bottom - refInnerRect.Bottom - nPadding;
                    refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left, refInnerRect.Top + vertical);
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    vertical = OutterRect.Bottom - refInnerRect.Bottom - nPadding;
                    refInnerRect.Location = new System.Drawing.PointF(OutterRect.Left + nPadding, refInnerRect.Top + vertical);
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    horiz = OutterRect.Right - refInnerRect.Right - nPadding;
                    vertical = OutterRect.Bottom - refInnerRect.Bottom - nPadding;
                    refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left + horiz, refInnerRect.Top + vertical);
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    refInnerRect.Location = new System.Drawing.PointF(OutterRect.Left + nPadding, refInnerRect.Top);
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    horiz = OutterRect.Right - refInnerRect.Right - nPadding;
                    refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left + horiz, refInnerRect.Top);
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left, OutterRect.Top + nPadding);
                    break;
                case System.Drawing.ContentAlignment.TopLeft:
                    refInnerRect.Location = new System.Drawing.PointF(OutterRect.Left + nPadding, OutterRect.Top + nPadding);
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    horiz = OutterRect.Right - refInnerRect.Right - nPadding;
                    refInnerRect.Location = new System.Drawing.PointF(refInnerRect.Left + horiz, OutterRect.Top + nPadding);
                    break;
                default:
                    break;
            }
        }

        // 根长宽比，按宽（目标大小已知）计算高，以组成目标的图像大小
        public static System.Drawing.Size GetAspectSize(System.Drawing.Size originalSize, System.Drawing.Size targetSize)
        {
            // A zero target dimension or a non-positive original width returns the original size,
            // avoiding division by zero.
            if (targetSize.Width == 0 || targetSize.Height == 0 || originalSize.Width <= 0)
            {
                return (originalSize);
            }
            // The height follows the original aspect ratio at the target width, and the target
            // height is otherwise ignored. Example: 200x100 at target width 50 gives 50x25.
            int nHeight = originalSize.Height * targetSize.Width / originalSize.Width;
            int nWidth = targetSize.Width;
            System.Drawing.Size sz = new System.Drawing.Size(nWidth, nHeight);
            return (sz);
        }

        // 根长宽比，按宽或高计算高或宽，以组成目标的图像大小
        public static System.Drawing.Size GetAspectSize(System.Drawing.Size originalSize, System.Drawing.Size targetSize, bool isBasedOnWidth)
        {
            // The original height is checked only when it is the divisor, that is, when sizing by
            // height.
            if (targetSize.Width == 0 || targetSize.Height == 0 || originalSize.Width <= 0 || (!isBasedOnWidth && originalSize.Height <= 0))
            {
                return (originalSize);
            }
            int nHeight, nWidth;
            if (isBasedOnWidth)//按目标宽度计算之
            {
                nHeight = originalSize.Height * targetSize.Width / originalSize.Width;
                nWidth = targetSize.Width;
            }
            else
            {
                // Example: 200x100 at target height 50 gives 100x50.
                nWidth = originalSize.Width * targetSize.Height / originalSize.Height;
                nHeight = targetSize.Height;
            }
            System.Drawing.Size sz = new System.Drawing.Size(nWidth, nHeight);
            return (sz);
        }

        // 按目标的宽度调整target矩形大小，以返回更改后的大小
        public static void AdjustAspectOfRect(ref System.Drawing.Rectangle rcRect, System.Drawing.Size sizeTarget, System.Drawing.Size oldSize, bool bCenter)
        {
            // The height is recomputed from sizeTarget's height-to-width ratio, while left and
            // right are kept. Example: width 200 and target 4x3 give height 150. A zero
            // sizeTarget.Width throws DivideByZeroException here.
            int nHeight = rcRect.Width * sizeTarget.Height / sizeTarget.Width;
            int top = rcRect.Top;
            // With bCenter the new height is centered on the old vertical middle. Example: old
            // height 100 and new height 150 move the top up by 25.
            if (bCenter)
            {
                top = rcRect.Top + (rcRect.Height - nHeight) / 2;
            }
            int bottom = top + nHeight;
            rcRect = System.Drawing.Rectangle.FromLTRB(rcRect.Left, top, rcRect.Right, bottom);
        }

        // 按目标的宽度调整target矩形大小，以返回更改后的大小
        public static void AdjustAspectOfRect(ref System.Drawing.RectangleF rcRect, System.Drawing.SizeF sizeTarget, System.Drawing.SizeF oldSize, bool bCenter)
        {
            // Same calculation in float without truncation; a zero sizeTarget.Width yields
            // infinity or NaN rather than an exception.
            float nHeight = rcRect.Width * sizeTarget.Height / sizeTarget.Width;
            float top = rcRect.Top;
            if (bCenter)
            {
                top = rcRect.Top + (rcRect.Height - nHeight) / 2;
            }
            float bottom = top + nHeight;
            rcRect = System.Drawing.RectangleF.FromLTRB(rcRect.Left, top, rcRect.Right, bottom);
        }

        // 根据设置区域的大小获取合适的显示区域大小
        public static System.Drawing.Size ScaleSizeInRectagle(System.Drawing.Rectangle rectangle, System.Drawing.Size size)
        {
            System.Drawing.Size scaledSize;
            // A landscape rectangle sizes by size.Height, any other by size.Width; the rectangle
            // supplies the aspect ratio. Example: rectangle 200x100 with size 50x40 gives 80x40.
            if (rectangle.Width > rectangle.Height)
            {
                scaledSize = NetRectangle.GetAspectSize(rectangle.Size, size, false);
            }
            else
            {
                scaledSize = NetRectangle.GetAspectSize(rectangle.Size, size, true);
            }
            return (scaledSize);
        }

        //根据虚拟矩形和要适应的实际大小获取最适合的矩形大小
        public static System.Drawing.Size GetAspectSize(int virtualRectWidth, int virtualRectHeight, int realRectWidth, int realRectHeight)
        {
            // The real size is reduced to 95% so that a margin remains around the result.
            double nPercent = 0.95;//缩放的比值
            // The ratio is height divided by width: widths are multiplied by it to get heights,
            // and heights are divided by it to get widths.
            double nAspect = (double)virtualRectHeight / virtualRectWidth;//虚拟矩形宽高比

            // A difference of zero or less means the virtual size already reaches 95% of the real
            // size on that axis.
            double diffWidth = nPercent * realRectWidth - virtualRectWidth;
            double diffHeight = nPercent * realRectHeight - virtualRectHeight;

            double newWidth = virtualRectWidth, newHeight = virtualRectHeight;
            if (diffWidth <= 0 && diffHeight <= 0)//两个方向都要拉伸
            {
                int nStep = 10;//拉伸步长
                // The axis with the larger overshoot is stepped down by 10 from the 95% limit
                // until the other side also fits. Example: real 1000x500 and virtual 1000x1000
                // give differences -50 and -525, so the height goes to 475 and the width follows
                // at 475.
                if (Math.Abs(diffWidth) > Math.Abs(diffHeight))//确定优先拉伸方向
                {
                    newWidth = nPercent * realRectWidth + nStep;
                    do
                    {
                        newWidth -= nStep;
                        newHeight = newWidth * nAspect;
                    } while (newHeight > nPercent * realRectHeight);
                }
                else
                {
                    newHeight = nPercent * realRectHeight + nStep;
                    do
                    {
                        newHeight -= nStep;
                        newWidth = newHeight / nAspect;
                    } while (newWidth > nPercent * realRectWidth);
                }
            }
            else if (diffWidth <= 0)//宽度方向拉伸
            {
                // Only the width reaches the limit: it is set to 95% and the height follows. If
                // that height also reaches its limit, the height is clamped and the width
                // recomputed.
                newWidth = nPercent * realRectWidth;
                newHeight = newWidth * nAspect;
                if (newHeight >= nPercent * realRectHeight)
                {
                    newHeight = nPercent * realRectHeight;
                    newWidth = newHeight / nAspect;
                }
            }
            else if (diffHeight <= 0)//长度方向拉伸
            {
                newHeight = nPercent * realRectHeight;
                newWidth = newHeight / nAspect;
                if (newWidth >= nPercent * realRectWidth)
                {
                    newWidth = nPercent * realRectWidth;
                    newHeight = newWidth * nAspect;
                }
            }
            else//两个方向都要压缩
            {
                // Both sides already fit. Either branch recomputes one side from the unchanged
                // other, giving back the virtual size apart from floating-point rounding.
                if (diffWidth < diffHeight)//宽度优先确定
                {
                    newHeight = newWidth * nAspect;
                }
                else//高度优先确定
                {
                    newWidth = newHeight / nAspect;
                }
            }
            // The casts truncate toward zero, so the result can be up to one unit smaller than the
            // computed size.
            return (new System.Drawing.Size((int)newWidth, (int)newHeight));
        }
    }
}
