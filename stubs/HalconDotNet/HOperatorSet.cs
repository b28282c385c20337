/*
 * Stand-in for MVTec HALCON's .NET interface (assembly halcondotnet), whose native runtime needs a
 * licence. It holds only the operators this project calls, with HALCON's documented parameter
 * order, working on 8-bit gray images in managed memory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace HalconDotNet
{
    public static class HOperatorSet
    {
        public static void GenEmptyObj(out HObject emptyObject)
        {
            emptyObject = new HObject();
            emptyObject.GenEmptyObj();
        }

        public static void GetDomain(HObject image, out HObject domain)
        {
            CheckImage(image);
            List<int> rows = new List<int>(), cols = new List<int>();
            for (int i = 0; i < image.pixels.Length; i++)
            {
                if (image.domain[i])
                {
                    rows.Add(i / image.width);
                    cols.Add(i % image.width);
                }
            }
            domain = new HRegion();
            domain.SetPoints(rows, cols);
        }

        /// <summary>The new domain is the old one intersected with the region.</summary>
        public static void ReduceDomain(HObject image, HObject region, out HObject imageReduced)
        {
            CheckImage(image);
            imageReduced = image.Clone();
            imageReduced.domain = new bool[image.pixels.Length];
            for (int i = 0; i < region.rows.Length; i++)
            {
                int r = region.rows[i], c = region.cols[i];
                if (r >= 0 && r < image.height && c >= 0 && c < image.width)
                    imageReduced.domain[r * image.width + c] = image.domain[r * image.width + c];
            }
        }

        public static void GrayErosionShape(HObject image, out HObject imageMin, HTuple maskHeight, HTuple maskWidth, HTuple maskShape)
        {
            imageMin = Morphology(image, maskHeight, maskWidth, maskShape, false);
        }

        public static void GrayDilationShape(HObject image, out HObject imageMax, HTuple maskHeight, HTuple maskWidth, HTuple maskShape)
        {
            imageMax = Morphology(image, maskHeight, maskWidth, maskShape, true);
        }

        public static void GrayOpeningShape(HObject image, out HObject imageOpening, HTuple maskHeight, HTuple maskWidth, HTuple maskShape)
        {
            imageOpening = Morphology(image, maskHeight, maskWidth, maskShape, false, true);
        }

        public static void GrayClosingShape(HObject image, out HObject imageClosing, HTuple maskHeight, HTuple maskWidth, HTuple maskShape)
        {
            imageClosing = Morphology(image, maskHeight, maskWidth, maskShape, true, false);
        }

        public static void GetRegionPoints(HObject region, out HTuple rows, out HTuple columns)
        {
            rows = new HTuple();
            columns = new HTuple();
            for (int i = 0; i < region.rows.Length; i++)
            {
                rows[i] = region.rows[i];
                columns[i] = region.cols[i];
            }
        }

        public static void GetGrayval(HObject image, HTuple row, HTuple column, out HTuple grayval)
        {
            CheckImage(image);
            grayval = new HTuple();
            for (int i = 0; i < row.Length; i++)
                grayval[i] = (int)image.pixels[PixelIndex(image, row[i], column[i])];
        }

        /// <summary>One gray value sets every point; otherwise one a point.</summary>
        public static void SetGrayval(HObject image, HTuple row, HTuple column, HTuple grayval)
        {
            CheckImage(image);
            for (int i = 0; i < row.Length; i++)
                image.pixels[PixelIndex(image, row[i], column[i])] = (byte)(int)grayval[grayval.Length == 1 ? 0 : i];
        }

        /// <summary>The copy's domain is the whole image.</summary>
        public static void CopyImage(HObject image, out HObject dupImage)
        {
            CheckImage(image);
            dupImage = NewImage(image.width, image.height);
            Array.Copy(image.pixels, dupImage.pixels, image.pixels.Length);
        }

        /// <summary>Reads what System.Drawing reads; colour becomes gray (0.299 R + 0.587 G + 0.114 B).</summary>
        public static void ReadImage(out HObject image, HTuple fileName)
        {
            Bitmap bitmap;
            try
            {
                // The name is opened exactly as given. HALCON's read_image also tries known file
                // extensions and its image_dir search path when the name alone is not found.
                bitmap = new Bitmap(fileName.S);
            }
            catch (Exception e)
            {
                throw new HalconException(5200, "Cannot read image file " + fileName.S + ": " + e.Message);
            }
            using (bitmap)
            {
                image = NewImage(bitmap.Width, bitmap.Height);
                for (int r = 0; r < bitmap.Height; r++)
                {
                    for (int c = 0; c < bitmap.Width; c++)
                    {
                        Color color = bitmap.GetPixel(c, r);
                        // Colour files become one gray channel here. HALCON's read_image returns a
                        // three-channel image for a colour file, so code that counts channels sees
                        // one here where HALCON would give three.
                        image.pixels[r * bitmap.Width + c] = (byte)((299 * color.R + 587 * color.G + 114 * color.B + 500) / 1000);
                    }
                }
            }
        }

        /// <summary>The pointer stays valid while the image lives; rows are width bytes each.</summary>
        public static void GetImagePointer1(HObject image, out HTuple pointer, out HTuple type, out HTuple width, out HTuple height)
        {
            CheckImage(image);
            pointer = new HTuple((long)image.Pointer());
            type = "byte";
            width = image.width;
            height = image.height;
        }

        private static HObject NewImage(int width, int height)
        {
            HObject image = new HObject();
            image.GenEmptyObj();
            image.width = width;
            image.height = height;
            image.pixels = new byte[width * height];
            image.domain = new bool[width * height];
            for (int i = 0; i < image.domain.Length; i++)
                image.domain[i] = true;
            return image;
        }

        private static void CheckImage(HObject image)
        {
            if (!image.IsInitialized())
                throw new HalconException(4056, "Object not initialized");
            if (image.pixels == null)
                throw new HalconException(4057, "Input object is not an image");
        }

        private static int PixelIndex(HObject image, HTuple row, HTuple column)
        {
            int r = (int)row, c = (int)column;
            if (r < 0 || r >= image.height || c < 0 || c >= image.width)
                throw new HalconException(1402, "Point outside the image");
            return r * image.width + c;
        }

        /// <summary>
        /// Runs one pass a step, each the maximum (true) or minimum (false) of the previous pass over
        /// the mask, for the pixels of the domain; neighbours come from the whole image and are
        /// clipped at its border, and pixels outside the domain keep their values.
        /// </summary>
        private static HObject Morphology(HObject image, HTuple maskHeight, HTuple maskWidth, HTuple maskShape, params bool[] steps)
        {
            CheckImage(image);
            List<int[]> mask = Mask(MaskSize(maskHeight, 3), MaskSize(maskWidth, 4), maskShape);
            HObject result = image.Clone();
            foreach (bool maximum in steps)
            {
                byte[] input = (byte[])result.pixels.Clone();
                for (int r = 0; r < image.height; r++)
                {
                    for (int c = 0; c < image.width; c++)
                    {
                        if (!image.domain[r * image.width + c])
                            continue;
                        int value = maximum ? 0 : 255;
                        foreach (int[] offset in mask)
                        {
                            int rr = r + offset[0], cc = c + offset[1];
                            if (rr < 0 || rr >= image.height || cc < 0 || cc >= image.width)
                                continue;
                            int neighbour = input[rr * image.width + cc];
                            value = maximum ? Math.Max(value, neighbour) : Math.Min(value, neighbour);
                        }
                        result.pixels[r * image.width + c] = (byte)value;
                    }
                }
            }
            return result;
        }

        /// <summary>An even size is taken as the next odd one.</summary>
        private static int MaskSize(HTuple size, int parameter)
        {
            if (size.Length != 1 || (int)size < 1)
                throw new HalconException(1300 + parameter, "Wrong value of control parameter " + parameter);
            return (int)size | 1;
        }

        /// <summary>
        /// The offsets of a height x width mask: "rectangle" all of it, "rhombus" the inscribed
        /// diamond, "octagon" the rectangle with its corners cut halfway to the diamond.
        /// </summary>
        private static List<int[]> Mask(int height, int width, HTuple shape)
        {
            int a = height / 2, b = width / 2;
            string name = shape.Length == 1 ? shape.Value(0) as string : null;
            if (name != "rectangle" && name != "octagon" && name != "rhombus")
                throw new HalconException(1305, "Wrong value of control parameter 5");
            List<int[]> mask = new List<int[]>();
            for (int dr = -a; dr <= a; dr++)
            {
                for (int dc = -b; dc <= b; dc++)
                {
                    int diamond = Math.Abs(dr) * b + Math.Abs(dc) * a;
                    if (name == "rectangle" || (name == "rhombus" && diamond <= a * b) || (name == "octagon" && 2 * diamond <= 3 * a * b))
                        mask.Add(new[] { dr, dc });
                }
            }
            return mask;
        }
    }
}
