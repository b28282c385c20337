/*
 * Does a host program's part: MorphologyExample IMAGE [COLUMN ROW WIDTH HEIGHT ANGLE]
 * loads the image into the dialog, with a rotated-rectangle ROI when the five numbers are given,
 * shows it, and after 确定 runs Execute with the chosen settings on the image read again.
 */
using System;
using System.Globalization;
using HalconDotNet;
using MELVANIA;

namespace MorphologyExample
{
    /// <summary>
    /// Arguments are either the image path alone or the path plus five numbers. Any other count
    /// prints the usage line and exits with 1.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 6)
            {
                Console.Error.WriteLine("usage: MorphologyExample IMAGE [COLUMN ROW WIDTH HEIGHT ANGLE]");
                return 1;
            }
            // A single -1 means no ROI. With six arguments the flag becomes 1, and indexes 1 to 5
            // are appended in turn, because writing at Length appends. For example, "img 10 20 8 6
            // 0.5" gives {1, 10, 20, 8, 6, 0.5}, in the same column, row, width, height, angle
            // order that the tests' Rectangle builds.
            HTuple roi = -1;
            if (args.Length == 6)
            {
                roi[0] = 1;
                for (int i = 1; i < 6; i++)
                    roi[i] = double.Parse(args[i], CultureInfo.InvariantCulture);
            }
            SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg();
            dialog.TestHRead(args[0]);
            // The starting settings follow the order roi, method, shape, width, height,
            // iterations. Method 0 is the entry that MorphologyTests shows leaving pixels
            // unchanged, shape 0 is the full rectangle mask, and the mask is 5 x 5 with one pass.
            dialog.setParams(roi, 0, 0, 5, 5, 1);
            // ShowDialog returns 0 for 确定 and -1 for 取消, as DialogTests checks, so any non-zero
            // result is treated as a cancel.
            if (dialog.ShowDialog(dialog.hoImage) != 0)
            {
                Console.WriteLine("cancelled");
                return 0;
            }
            dialog.getParams(out roi, out int method, out int kernel, out int width, out int height, out int iterations);
            Console.Write("ROI:");
            for (int i = 0; i < roi.Length; i++)
                Console.Write(" " + ((double)roi[i]).ToString(CultureInfo.InvariantCulture));
            Console.WriteLine();
            Console.WriteLine("method {0}, kernel {1}, width {2}, height {3}, iterations {4}", method, kernel, width, height, iterations);

            // The file is read again instead of using dialog.hoImage, because pressing 执行 puts the
            // processed image into hoImage. Reading it fresh makes the "before" value the original
            // gray.
            HOperatorSet.ReadImage(out HObject image, args[0]);
            HOperatorSet.GetImagePointer1(image, out HTuple pointer, out HTuple type, out HTuple imageWidth, out HTuple imageHeight);
            // This is the centre pixel, found by integer division: a 40 x 30 image gives row 15,
            // column 20.
            HTuple row = (int)imageHeight / 2, column = (int)imageWidth / 2;
            HOperatorSet.GetGrayval(image, row, column, out HTuple before);
            long result = dialog.Execute(image, out HObject processed);
            Console.WriteLine("Execute returned {0}", result);
            // GetGrayval throws on an uninitialized object, so the after value is read only when
            // Execute produced one.
            if (processed.IsInitialized())
            {
                HOperatorSet.GetGrayval(processed, row, column, out HTuple after);
                Console.WriteLine("gray value at row {0}, column {1}: {2} before, {3} after", row.I, column.I, before.I, after.I);
            }
            return 0;
        }
    }
}
