/*
 * Plain stand-in for the vendor's SciVisionLib image window, which draws an image and ROIs into a
 * window handle. It paints the image, scaled to fit, and the rotated-rectangle ROIs over it into
 * the control that owns the handle. Drawing ROIs with the mouse and the toolbar are not rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SciVisionLib
{
    public class SciImageWndX
    {
        private Control window;
        private SciImageX image;
        private readonly List<SciROIX> rois = new List<SciROIX>();
        private readonly List<Color> roiColors = new List<Color>();
        private Color penColor = Color.Blue;

        public void SciCreateImageWnd(int hwnd)
        {
            window = Control.FromHandle(new IntPtr(hwnd));
            window.Paint += Draw;
            SciRefresh();
        }

        public void SciDestoryImageWnd()
        {
            if (window != null)
                window.Paint -= Draw;
            window = null;
        }

        public void SciSetToolbarVisible(int tool, bool visible)
        {
        }

        public void SciEnableMoveOverlay(bool enable)
        {
        }

        public void SciDisplayImage(SciImageX image)
        {
            this.image = image;
            SciRefresh();
        }

        public void SciSetPen(int r, int g, int b, int width)
        {
            penColor = Color.FromArgb(r, g, b);
        }

        /// <summary>Keeps the ROI under the next id, 0 for the first after SciClearAllROI.</summary>
        public void SciDrawROI(SciROIX roi)
        {
            rois.Add(roi);
            roiColors.Add(penColor);
            SciRefresh();
        }

        public void SciGetROI(int id, ref SciROIX roi)
        {
            if (id >= 0 && id < rois.Count)
                roi = rois[id];
        }

        public void SciClearAllROI()
        {
            rois.Clear();
            roiColors.Clear();
            SciRefresh();
        }

        public void SciClearAllOverlay()
        {
            SciRefresh();
        }

        public void SciRefresh()
        {
            window?.Invalidate();
        }

        private void Draw(object sender, PaintEventArgs e)
        {
            if (image == null || image.bitmap == null)
                return;
            float scale = Math.Min((float)window.Width / image.bitmap.Width, (float)window.Height / image.bitmap.Height);
            e.Graphics.ScaleTransform(scale, scale);
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(image.bitmap, 0, 0, image.bitmap.Width, image.bitmap.Height);
            for (int i = 0; i < rois.Count; i++)
            {
                if (rois[i].ROIType() == 6)
                {
                    using (Pen pen = new Pen(roiColors[i], 1 / scale))
                        e.Graphics.DrawPolygon(pen, rois[i].Corners());
                }
            }
        }
    }

    public class SciImageX
    {
        internal Bitmap bitmap;
    }

    public class SciImageOperationX
    {
        /// <summary>Copies an 8-bit, one-channel image of height rows of width bytes from pointer.</summary>
        public void ImageConvert(long pointer, ref SciImageX image, int height, int width, int bits, int channels)
        {
            byte[] gray = new byte[width * height];
            Marshal.Copy(new IntPtr(pointer), gray, 0, gray.Length);
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] rgb = new byte[data.Stride * height];
            for (int r = 0; r < height; r++)
                for (int c = 0; c < width; c++)
                    for (int k = 0; k < 3; k++)
                        rgb[r * data.Stride + 3 * c + k] = gray[r * width + c];
            Marshal.Copy(rgb, 0, data.Scan0, rgb.Length);
            bitmap.UnlockBits(data);
            image.bitmap?.Dispose();
            image.bitmap = bitmap;
        }
    }

    public class SciPointX
    {
        public double x;

        public double y;
    }

    public class SciROIX
    {
        private int type;
        private double x, y, size1, size2, angle;

        public void Reset()
        {
            type = 0;
        }

        /// <summary>
        /// A rectangle centred at centre (x column, y row), size1 long along the angle (radians,
        /// counter-clockwise) and size2 across it.
        /// </summary>
        public void GenRect2(SciPointX centre, double size1, double size2, double angle)
        {
            type = 6;
            x = centre.x;
            y = centre.y;
            this.size1 = size1;
            this.size2 = size2;
            this.angle = angle;
        }

        public void GetRect2(ref SciPointX centre, out double size1, out double size2, out double angle)
        {
            centre.x = x;
            centre.y = y;
            size1 = this.size1;
            size2 = this.size2;
            angle = this.angle;
        }

        /// <summary>6 for a rotated rectangle.</summary>
        public int ROIType()
        {
            return type;
        }

        /// <summary>The corners in image coordinates, pixel centres at half values.</summary>
        internal PointF[] Corners()
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            PointF[] corners = new PointF[4];
            int[,] signs = { { -1, -1 }, { 1, -1 }, { 1, 1 }, { -1, 1 } };
            for (int i = 0; i < 4; i++)
            {
                double along = signs[i, 0] * size1 / 2, across = signs[i, 1] * size2 / 2;
                corners[i] = new PointF((float)(x + 0.5 + along * cos + across * sin), (float)(y + 0.5 - along * sin + across * cos));
            }
            return corners;
        }
    }

    /// <summary>Overlays other than ROIs are not drawn here, so the pen is only accepted.</summary>
    public class SciOverlayX
    {
        public void SetPen(int r, int g, int b, int width)
        {
        }
    }

    public class SciOverlayPathX
    {
    }
}
