/*
 * These tests run the modal dialog without a user: each test hooks the Shown event and clicks
 * buttons found by their caption, so ShowDialog returns as soon as 确定 or 取消 is pressed. They check
 * that 执行 previews the result inside the ROI, that a failed 执行 leaves the original image shown,
 * that cancelling resets the ROI, and that TestHRead loads a file as one gray channel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HalconDotNet;
using Xunit;
using static MELVANIA.Tests.MorphologyTests;

namespace MELVANIA.Tests
{
    public class DialogTests
    {
        private static void Press(Form form, string text)
        {
            // Single throws unless exactly one button carries the caption, so a renamed or
            // duplicated button fails the test here.
            form.Controls.OfType<Button>().Single(button => button.Text == text).PerformClick();
        }

        [Fact]
        public void ExecuteThenOkKeepsTheRoiAndShowsTheResult()
        {
            using (SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg())
            {
                // The ROI is centred at column 20, row 10, 10 x 8, at angle 0.3. Method 1 is
                // dilation, with a 3 x 3 rectangle and one pass.
                dialog.setParams(Rectangle(20, 10, 10, 8, 0.3), 1, 0, 3, 3, 1);
                int[] shown = null;
                dialog.Shown += (sender, e) =>
                {
                    Press(dialog, "执行");
                    // The 40 x 30 image has bright dots at (10, 20) and (25, 5). Pixel (10, 21)
                    // lies in the ROI beside the first dot and is expected dilated to 200. Pixel
                    // (25, 6) neighbours the second dot but lies outside the ROI, so it is
                    // expected to stay 100.
                    shown = new[] { Gray(dialog.hoImage, 10, 21), Gray(dialog.hoImage, 25, 6) };
                    Press(dialog, "确定");
                };
                Assert.Equal(0L, dialog.ShowDialog(MakeImage(40, 30, 10, 20, 200, 25, 5, 200)));
                Assert.Equal(new[] { 200, 100 }, shown);
                dialog.getParams(out HTuple roi, out int method, out int kernel, out int width, out int height, out int iterations);
                // After 确定, getParams returns the ROI exactly as it was set, flag 1 first.
                Assert.Equal(new[] { 1, 20, 10, 10, 8, 0.3 }, Enumerable.Range(0, roi.Length).Select(i => (double)roi[i]));
            }
        }

        [Fact]
        public void AFailedExecuteShowsTheOriginalImage()
        {
            using (SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg())
            {
                // A width of 0 makes the dilation fail. The pixel beside the dot at (5, 5) must
                // then show the original 100 rather than a dilated 200.
                dialog.setParams(-1, 1, 0, 0, 3, 1);
                int shown = -1;
                dialog.Shown += (sender, e) =>
                {
                    try
                    {
                        Press(dialog, "执行");
                        shown = Gray(dialog.hoImage, 5, 6);
                    }
                    catch (HalconException)
                    {
                    }
                    Press(dialog, "确定");
                };
                Assert.Equal(0L, dialog.ShowDialog(MakeImage(10, 10, 5, 5, 200)));
                Assert.Equal(100, shown);
            }
        }

        [Fact]
        public void CancelReturnsMinusOneAndDropsTheRoi()
        {
            using (SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg())
            {
                dialog.setParams(Rectangle(20, 10, 10, 8, 0), 1, 0, 3, 3, 1);
                dialog.Shown += (sender, e) => Press(dialog, "取消");
                // Cancelling returns -1 and resets the ROI flag to -1, even though it was set to 1
                // before the dialog opened.
                Assert.Equal(-1L, dialog.ShowDialog(MakeImage(40, 30)));
                dialog.getParams(out HTuple roi, out int method, out int kernel, out int width, out int height, out int iterations);
                Assert.Equal(-1, (int)roi[0]);
            }
        }

        [Fact]
        public void TestHReadLoadsAFileAsGray()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(3, 2))
            {
                // SetPixel takes x before y, so this is row 1, column 2. Pure red gives (299 * 255
                // + 500) / 1000 = 76 in the stub's gray conversion.
                bitmap.SetPixel(2, 1, Color.FromArgb(255, 0, 0));
                bitmap.Save(path);
            }
            using (SciMorphologicalOpDlg dialog = new SciMorphologicalOpDlg())
            {
                dialog.TestHRead(path);
                HOperatorSet.GetImagePointer1(dialog.hoImage, out HTuple pointer, out HTuple type, out HTuple width, out HTuple height);
                Assert.Equal(new[] { 3, 2, 76 }, new[] { (int)width, (int)height, Gray(dialog.hoImage, 1, 2) });
            }
        }
    }
}
