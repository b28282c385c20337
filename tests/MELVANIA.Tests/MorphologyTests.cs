/*
 * These tests build small gray images by saving PNG files and reading them back, then run Execute
 * through a dialog configured with setParams and never shown. They check gray values around single
 * dots for each method, mask shape, mask size, iteration count and ROI. They also check the error
 * log, the -2 result for an empty image, and the header and size rollover of Tools.Log. Parallel
 * runs are disabled for the assembly because one test changes the process-wide current directory.
 */
using System;
using System.Drawing;
using System.IO;
using HalconDotNet;
using MELVANIA;
using Mytools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELVANIA.Tests
{
    public class MorphologyTests
    {
        /// <summary>A width x height image of gray 100 with the given {row, column, gray} pixels, read from a PNG file.</summary>
        internal static HObject MakeImage(int width, int height, params int[] pixels)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.FromArgb(100, 100, 100));
                // Pixels come in {row, column, gray} triples, while SetPixel takes column first,
                // hence pixels[i + 1] before pixels[i].
                for (int i = 0; i < pixels.Length; i += 3)
                    bitmap.SetPixel(pixels[i + 1], pixels[i], Color.FromArgb(pixels[i + 2], pixels[i + 2], pixels[i + 2]));
                bitmap.Save(path);
            }
            HOperatorSet.ReadImage(out HObject image, path);
            // The file can be deleted at once, because ReadImage has already copied the gray
            // values into the image.
            File.Delete(path);
            return image;
        }

        internal static int Gray(HObject image, int row, int column)
        {
            HOperatorSet.GetGrayval(image, row, column, out HTuple gray);
            return gray.I;
        }

        /// <summary>
        /// The flag 1 comes first, followed by column, row, width, height and angle. Passing -1
        /// instead means the whole image is processed.
        /// </summary>
        internal static HTuple Rectangle(double column, double row, double width, double height, double angle)
        {
            HTuple roi = new HTuple();
            roi[0] = 1;
            roi[1] = column;
            roi[2] = row;
            roi[3] = width;
            roi[4] = height;
            roi[5] = angle;
            return roi;
        }

        private static HObject Run(HObject image, HTuple roi, int method, int shape, int width, int height, int iterations)
        {
            using (SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg())
            {
                dialog.setParams(roi, method, shape, width, height, iterations);
                // Execute returns 0 on success; errors give -1, and an empty input gives -2, as
                // the last two tests show.
                Assert.Equal(0L, dialog.Execute(image, out HObject result));
                return result;
            }
        }

        /// <summary>A bright dot at (3, 3) and a dark one at (8, 8), 3x3 rectangle, methods as the dialog lists them.</summary>
        private static HObject RunOnDots(int method)
        {
            // The image is 12 x 12 with no ROI, a rectangle mask of width and height 3, and one
            // pass.
            return Run(MakeImage(12, 12, 3, 3, 200, 8, 8, 0), -1, method, 0, 3, 3, 1);
        }

        [Fact]
        public void MethodsFollowTheDialogsList()
        {
            HObject original = RunOnDots(0);
            Assert.Equal(new[] { 200, 100, 0, 100 }, new[] { Gray(original, 3, 3), Gray(original, 3, 4), Gray(original, 8, 8), Gray(original, 8, 9) });
            // Dilation spreads the bright dot to the diagonal neighbour (4, 4), since a 3 x 3
            // rectangle includes corners. The dark dot is lifted to 100, the maximum of its
            // neighbours.
            HObject dilation = RunOnDots(1);
            Assert.Equal(new[] { 200, 200, 100, 100 }, new[] { Gray(dilation, 3, 3), Gray(dilation, 4, 4), Gray(dilation, 8, 8), Gray(dilation, 8, 9) });
            // Erosion is the mirror case: the bright dot drops to 100 and the dark dot spreads
            // diagonally to (9, 9).
            HObject erosion = RunOnDots(2);
            Assert.Equal(new[] { 100, 100, 0, 0 }, new[] { Gray(erosion, 3, 3), Gray(erosion, 4, 4), Gray(erosion, 8, 8), Gray(erosion, 9, 9) });
            // Opening erodes and then dilates. The bright dot is lost, while the dark dot shrinks
            // back to the single pixel at (8, 8). Closing does the reverse and keeps the bright
            // dot but fills the dark one.
            HObject opening = RunOnDots(3);
            Assert.Equal(new[] { 100, 0, 100 }, new[] { Gray(opening, 3, 3), Gray(opening, 8, 8), Gray(opening, 8, 9) });
            HObject closing = RunOnDots(4);
            Assert.Equal(new[] { 200, 100, 100 }, new[] { Gray(closing, 3, 3), Gray(closing, 3, 4), Gray(closing, 8, 8) });
        }

        [Fact]
        public void KernelShapesNest()
        {
            // A dilated dot takes the mask's shape: corner (7, 7), edge (7, 6), tip (7, 5) of a 5x5 mask.
            int[][] expected = { new[] { 200, 200, 200 }, new[] { 100, 200, 200 }, new[] { 100, 100, 200 } };
            for (int shape = 0; shape < 3; shape++)
            {
                // The mask is 5 x 5, so the offset reach is 2 both ways, and the dot is at (5, 5).
                // The corner offset (2, 2) lies only in shape 0, the rectangle. The edge offset
                // (2, 1) is also in shape 1, the octagon. The tip (2, 0) is in all three shapes,
                // including shape 2, the rhombus.
                HObject result = Run(MakeImage(11, 11, 5, 5, 200), -1, 1, shape, 5, 5, 1);
                Assert.Equal(expected[shape], new[] { Gray(result, 7, 7), Gray(result, 7, 6), Gray(result, 7, 5) });
            }
        }

        [Fact]
        public void WidthSpansColumnsHeightRowsAndIterationsGrowBoth()
        {
            // Width 3 and height 1 give a mask one row high and three columns wide. After one
            // pass, (5, 6) turns bright while (6, 5) below the dot stays 100.
            HObject once = Run(MakeImage(11, 11, 5, 5, 200), -1, 1, 0, 3, 1, 1);
            Assert.Equal(new[] { 200, 100 }, new[] { Gray(once, 5, 6), Gray(once, 6, 5) });
            // These assertions fix what the dialog does with two iterations: the bright area
            // reaches two columns, to (5, 7), and one row, to (6, 5), but not (5, 8) or (7, 5).
            HObject twice = Run(MakeImage(11, 11, 5, 5, 200), -1, 1, 0, 3, 1, 2);
            Assert.Equal(new[] { 200, 100, 200, 100 }, new[] { Gray(twice, 5, 7), Gray(twice, 5, 8), Gray(twice, 6, 5), Gray(twice, 7, 5) });
        }

        [Fact]
        public void OnlyPixelsInsideTheRoiChange()
        {
            // Dots at row 5, column 14 and at row 14, column 5; the ROI is centred on the first.
            HObject result = Run(MakeImage(20, 20, 5, 14, 200, 14, 5, 200), Rectangle(14, 5, 6, 6, 0.3), 1, 0, 3, 3, 1);
            Assert.Equal(new[] { 200, 100 }, new[] { Gray(result, 5, 15), Gray(result, 14, 6) });
        }

        [Fact]
        public void ErrorsAreLoggedAndEmptyImagesRefused()
        {
            string previous = Directory.GetCurrentDirectory();
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // The error log is written under Log in the current directory, so the test switches to
            // an empty temporary folder and restores the old directory in finally.
            Directory.SetCurrentDirectory(folder);
            try
            {
                using (SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg())
                {
                    // Erosion with a width of 0 fails, so Execute returns -1 and writes one entry
                    // under the 时间 header, which makes two lines.
                    dialog.setParams(-1, 2, 0, 0, 3, 1);
                    Assert.Equal(-1L, dialog.Execute(MakeImage(5, 5), out HObject _));
                    string[] lines = File.ReadAllLines(Directory.GetCurrentDirectory() + "\\Log\\MorphologicalErrorLog.csv");
                    Assert.Equal(2, lines.Length);
                    Assert.StartsWith("时间,", lines[0]);

                    HOperatorSet.GenEmptyObj(out HObject empty);
                    // An empty object that is initialized but holds no image is refused with -2.
                    Assert.Equal(-2L, dialog.Execute(empty, out HObject _));
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
        }

        [Fact]
        public void LogWritesTheHeaderOnceAndRenamesPastTwoMebibytes()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Err.csv");
            Tools tools = new Tools();
            // Two calls write the 时间,title header once and then one line per call, each ending in
            // ",message", so the file has three lines.
            tools.Log(path, "first", "title");
            tools.Log(path, "second", "title");
            string[] lines = File.ReadAllLines(path);
            Assert.Equal("时间,title", lines[0]);
            Assert.Equal(3, lines.Length);
            Assert.EndsWith(",second", lines[2]);

            // A 2 MiB message pushes the file over the size limit. The log is then renamed to a
            // name matching Err_*.csv, and no file is left at the original path.
            tools.Log(path, new string('x', 2 * 1024 * 1024), "title");
            Assert.False(File.Exists(path));
            Assert.Single(Directory.GetFiles(folder, "Err_*.csv"));
        }
    }
}
