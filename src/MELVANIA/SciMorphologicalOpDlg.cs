/*
 * A modal Windows Forms dialog that lets a user choose a gray-value morphology operation, kernel
 * shape, kernel size and iteration count, and preview the result on a HALCON image in a SciVision
 * image window. ShowDialog keeps the caller's image and a clone as a backup, and converts the
 * image into a SciImageX for display. Each press of the run button reads the drawn ROI, restores
 * the image from the backup and passes a copy to Execute. Execute applies the chosen
 * LorvaraMorphologicalOp method inside the stored ROI. A host can also call setParams and Execute
 * directly, without showing the form.
 */
using Mytools;
using HalconDotNet;
using SciVisionLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MELVANIA
{
    public class SciMorphologicalOpDlg : Form
    {
        /// <summary>
        /// Operation index: 1 to 4 select dilation, erosion, opening or closing in Execute, and any
        /// other value makes Execute copy the image unchanged.
        /// </summary>
        private int selectMorphologicN;

        private int KernelTypeN;

        /// <summary>
        /// ROI tuple: element 0 is the flag (1 means a rectangle is stored, -1 means none), then
        /// center x, center y, the two sizes and the angle, as written by sciRoiGet.
        /// </summary>
        private HTuple mROIArray;
         
        private Dictionary<int, string> KernelTypeD = new Dictionary<int, string>();

        private int KernelW = 5;

        private int KernelH = 5;

        private int IterNum = 1;

        /// <summary>
        /// Static, so every instance of this dialog shares one image window; Load creates it and
        /// FormClosing destroys it.
        /// </summary>
        private static SciImageWndX axSciImageWndX1 = new SciImageWndX();

        private SciImageX sciImage = new SciImageX();

        private SciPictureBox m_pictureBox = new SciPictureBox();

        private SciOverlayPathX m_overlaypath = new SciOverlayPathX();

        private SciOverlayX m_greenOverlay = new SciOverlayX();

        private SciOverlayX m_blueOverlay = new SciOverlayX();

        private SciROIX m_ROI = new SciROIX();

        /// <summary>
        /// Working image shown in the window; after ShowDialog it is the caller's own object until
        /// a run replaces it, and FormClosing disposes it.
        /// </summary>
        public HObject hoImage;

        /// <summary>
        /// Clean copy of the input image, used so that each run starts from the original instead of
        /// the previous result.
        /// </summary>
        public HObject hoImageBackup;

        private IContainer components;

        private ComboBox selectMorhFunction;

        private Label label1;

        private Label label2;

        private ComboBox morpKernelType;

        private Label label3;

        private Label label4;

        private NumericUpDown numericUpDownW;

        private NumericUpDown numericUpDownH;

        private Label label5;

        private NumericUpDown numericUpDown1;

        private Button button2;

        private PictureBox pictureBox1;

        private GroupBox groupBox1;

        private Button button1;

        private Button button3;

        private const int WM_MOUSEMOVE = 512;

        public SciMorphologicalOpDlg()
        {
            this.InitializeComponent();
            this.initSelectMorp();
            this.initKernelType();
            this.KernelTypeD.Add(0, "rectangle");
            this.KernelTypeD.Add(1, "octagon");
            this.KernelTypeD.Add(2, "rhombus");
            this.numericUpDownW.Value = this.KernelW;
            this.numericUpDownH.Value = this.KernelH;
            this.numericUpDown1.Value = this.IterNum;
            HOperatorSet.GenEmptyObj(out this.hoImage);
            HOperatorSet.GenEmptyObj(out this.hoImageBackup);
            this.mROIArray = new HTuple();
            // The implicit conversion leaves a one-element tuple holding -1, so Load, which needs
            // more than five elements, draws no ROI.
            this.mROIArray = -1;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
        }

        private void initSelectMorp()
        {
            this.selectMorhFunction.Items.Add("原图");
            this.selectMorhFunction.Items.Add("膨胀");
            this.selectMorhFunction.Items.Add("腐蚀");
            this.selectMorhFunction.Items.Add("开运算");
            this.selectMorhFunction.Items.Add("闭运算");
            // Setting SelectedIndex raises SelectedIndexChanged, which writes the same index back
            // into selectMorphologicN.
            this.selectMorhFunction.SelectedIndex = this.selectMorphologicN;
        }

        private void initKernelType()
        {
            this.morpKernelType.Items.Add("矩形");
            this.morpKernelType.Items.Add("椭圆");
            this.morpKernelType.Items.Add("十字交叉");
            this.morpKernelType.SelectedIndex = this.KernelTypeN;
        }

        /// <summary>
        /// Returns 0 on success, -2 when Image is uninitialized or holds no objects, and -1 when
        /// HALCON throws; the error text is logged. On success and on a HALCON error it disposes
        /// Image, so callers pass a copy they no longer need. Example: with operation 3, a 5x5
        /// kernel, type 0 and 1 iteration, it calls grayOpeningShape with the ROI tuple and those
        /// values.
        /// </summary>
        public long Execute(HObject Image, out HObject reImage)
        {
            HOperatorSet.GenEmptyObj(out reImage);
            // reImage starts as a disposed empty object, which is what the caller gets back on the
            // -2 path.
            reImage.Dispose();
            LorvaraMorphologicalOp sciMorphologicalOp = new LorvaraMorphologicalOp();
            if (!this.ObjectValided(Image))
            {
                return -2L;
            }
            Tools tools = new Tools();
            HTuple errorTuple;
            long result = 0L;
            try
            {
                switch (this.selectMorphologicN)
                {
                    case 1:
                        sciMorphologicalOp.grayDilationShape(this.mROIArray, Image, out reImage, this.KernelW, this.KernelH, this.KernelTypeN, this.IterNum);
                        break;
                    case 2:
                        sciMorphologicalOp.grayErosionShape(this.mROIArray, Image, out reImage, this.KernelW, this.KernelH, this.KernelTypeN, this.IterNum);
                        break;
                    case 3:
                        sciMorphologicalOp.grayOpeningShape(this.mROIArray, Image, out reImage, this.KernelW, this.KernelH, this.KernelTypeN, this.IterNum);
                        break;
                    case 4:
                        sciMorphologicalOp.grayClosingShape(this.mROIArray, Image, out reImage, this.KernelW, this.KernelH, this.KernelTypeN, this.IterNum);
                        break;
                    default:
                        HOperatorSet.CopyImage(Image, out reImage);
                        break;
                }
            }
            catch (HalconException halconException)
            {
                halconException.ToHTuple(out errorTuple);
                // Element 1 of the exception tuple is read as the message string.
                tools.ErrorLog(errorTuple[1].S);
                result = -1L;
            }
            Image.Dispose();
            return result;
        }

        /// <summary>
        /// Only the fields change here; the combo boxes and spin boxes keep showing their values
        /// from construction, and a later change in a control overwrites the matching field.
        /// </summary>
        public long setParams(HTuple mROIArrayIn, int MorphologicFuncN, int MorphologicKernelType, int MorphologicKernelW, int MorphologicKernelH, int iterNum)
        {
            this.selectMorphologicN = MorphologicFuncN;
            this.KernelTypeN = MorphologicKernelType;
            this.KernelW = MorphologicKernelW;
            this.KernelH = MorphologicKernelH;
            this.IterNum = iterNum;
            this.mROIArray = mROIArrayIn;
            return 0L;
        }

        public long getParams(out HTuple mROIArrayOut, out int MorphologicFuncN, out int MorphologicKernelType, out int MorphologicKernelW, out int MorphologicKernelH, out int iterNum)
        {
            MorphologicFuncN = this.selectMorphologicN;
            MorphologicKernelType = this.KernelTypeN;
            MorphologicKernelW = this.KernelW;
            MorphologicKernelH = this.KernelH;
            iterNum = this.IterNum;
            mROIArrayOut = this.mROIArray;
            return 0L;
        }

        /// <summary>
        /// Returns 0 when the user confirms and -1 on cancel or any other result. The image is
        /// converted for display before the form shows, and Load then puts it in the window.
        /// </summary>
        public long ShowDialog(HObject Image)
        {
            long num = -1L;
            // The caller's object is stored by reference, not copied; the backup below is a clone.
            this.hoImage = Image;
            this.hoImageBackup.Dispose();
            this.hoImageBackup = this.hoImage.Clone();
            this.showImg();
            DialogResult dialogResult = base.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                num = 0L;
            }
            if (dialogResult == DialogResult.Cancel)
            {
                num = -1L;
            }
            return num;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        /// <summary>
        /// Runs each time the form loads: hosts the message-intercepting picture box inside
        /// pictureBox1, creates the shared window on its handle, sets toolbar visibility and shows
        /// the converted image. The stored rectangle is redrawn only if the tuple has at least six
        /// elements and its flag is 1.
        /// </summary>
        private void SciMorphologicalOpDlg_Load(object sender, EventArgs e)
        {
            this.pictureBox1.Controls.Add(this.m_pictureBox);
            this.m_pictureBox.Width = this.pictureBox1.Width;
            this.m_pictureBox.Height = this.pictureBox1.Height;
            axSciImageWndX1.SciCreateImageWnd((int)this.m_pictureBox.Handle);
            axSciImageWndX1.SciSetToolbarVisible(1, false);
            axSciImageWndX1.SciSetToolbarVisible(1073741824, true);
            axSciImageWndX1.SciSetToolbarVisible(536870912, true);
            axSciImageWndX1.SciSetToolbarVisible(268435456, true);
            axSciImageWndX1.SciSetToolbarVisible(262144, true);
            axSciImageWndX1.SciEnableMoveOverlay(false);
            axSciImageWndX1.SciDisplayImage(this.sciImage);
            axSciImageWndX1.SciClearAllROI();
            this.m_greenOverlay.SetPen(0, 255, 0, 1);
            this.m_blueOverlay.SetPen(0, 0, 255, 1);
            this.m_ROI.Reset();
            if (this.mROIArray.Length > 5 && (int)this.mROIArray[0] == 1)
            {
                SciPointX sciPointXClass = new SciPointX();
                sciPointXClass.x = (double)this.mROIArray[1];
                sciPointXClass.y = (double)this.mROIArray[2];
                this.m_ROI.GenRect2(sciPointXClass, (double)this.mROIArray[3], (double)this.mROIArray[4], (double)this.mROIArray[5]);
            }
            axSciImageWndX1.SciSetPen(0, 0, 255, 1);
            axSciImageWndX1.SciDrawROI(this.m_ROI);
        }

        /// <summary>
        /// Takes the ROI whose id the picture box recorded from window messages and clears the
        /// window's overlays and ROIs. When the ROI type is 6, the rectangle center, sizes and
        /// angle are written into the ROI tuple with flag 1. For any other type the tuple keeps its
        /// previous contents.
        /// </summary>
        private void sciRoiGet()
        {
            axSciImageWndX1.SciGetROI(SciMorphologicalOpDlg.publicValue.m_roiID, ref this.m_ROI);
            axSciImageWndX1.SciClearAllOverlay();
            axSciImageWndX1.SciClearAllROI();
            if (this.m_ROI.ROIType() == 6)
            {
                this.mROIArray.Dispose();
                double sizeY;
                double sizeX;
                double angle;
                SciPointX sciPointXClass = new SciPointX();
                this.m_ROI.GetRect2(ref sciPointXClass, out sizeY, out sizeX, out angle);
                this.mROIArray[0] = 1;
                this.mROIArray[1] = sciPointXClass.x;
                this.mROIArray[2] = sciPointXClass.y;
                this.mROIArray[3] = sizeY;
                this.mROIArray[4] = sizeX;
                this.mROIArray[5] = angle;
            }
            this.sciDrawROi();
        }

        private void sciDrawROi()
        {
            axSciImageWndX1.SciSetPen(0, 0, 255, 1);
            axSciImageWndX1.SciDrawROI(this.m_ROI);
            axSciImageWndX1.SciRefresh();
        }

        public void TestHRead(string path)
        {
            HOperatorSet.GenEmptyObj(out this.hoImage);
            this.hoImage.Dispose();
            HOperatorSet.ReadImage(out this.hoImage, path);
            this.hoImageBackup.Dispose();
            this.hoImageBackup = this.hoImage.Clone();
        }

        /// <summary>
        /// Gets the pointer of the first channel only and passes 8 and 1 to ImageConvert, along
        /// with the height and width. It fills sciImage but does not refresh the window, so callers
        /// follow it with SciDisplayImage when the window already exists.
        /// </summary>
        private void showImg()
        {
            HTuple pointer, type, width, height;
            HOperatorSet.GetImagePointer1(this.hoImage, out pointer, out type, out width, out height);
            SciImageOperationX sciImageOperationXClass = new SciImageOperationX();
            SciImageX image = this.sciImage;
            sciImageOperationXClass.ImageConvert((long)pointer, ref image, (int)height, (int)width, 8, 1);
        }

        private void selectMorhFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.selectMorphologicN = this.selectMorhFunction.SelectedIndex;
        }

        private void morpKernelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.KernelTypeN = this.morpKernelType.SelectedIndex;
        }

        /// <summary>
        /// False for an uninitialized object or one holding zero objects; Execute returns -2 in
        /// either case.
        /// </summary>
        private bool ObjectValided(HObject Obj)
        {
            if (!Obj.IsInitialized())
            {
                return false;
            }
            if (Obj.CountObj() < 1)
            {
                return false;
            }
            return true;
        }

        private void numericUpDownW_ValueChanged(object sender, EventArgs e)
        {
            this.KernelW = (int)this.numericUpDownW.Value;
        }

        private void numericUpDownH_ValueChanged(object sender, EventArgs e)
        {
            this.KernelH = (int)this.numericUpDownH.Value;
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            this.IterNum = (int)this.numericUpDown1.Value;
        }

        /// <summary>
        /// Run button. The working image is rebuilt from the backup so operations never stack.
        /// Execute gets a clone because it disposes its input, and if it fails the backup is copied
        /// back so the preview still shows the original. The ROI is read before running, so the
        /// newest drawn rectangle takes effect.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.sciRoiGet();
            this.hoImage.Dispose();
            HOperatorSet.CopyImage(this.hoImageBackup, out this.hoImage);
            HObject inputImage = this.hoImage.Clone();
            this.hoImage.Dispose();
            if (this.Execute(inputImage, out this.hoImage) != 0L)
            {
                HOperatorSet.CopyImage(this.hoImageBackup, out this.hoImage);
            }
            inputImage.Dispose();
            this.showImg();
            axSciImageWndX1.SciDisplayImage(this.sciImage);
            this.sciDrawROi();
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// Cancel also clears the ROI flag, so a later Load or Execute treats the dialog as having
        /// no rectangle.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            this.mROIArray[0] = -1;
            base.Close();
        }

        /// <summary>
        /// Destroys the shared image window and releases both HALCON images, then leaves each as an
        /// empty object so later Dispose calls or ShowDialog find a valid object.
        /// </summary>
        private void SciMorphologicalOpDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            axSciImageWndX1.SciDestoryImageWnd();
            this.hoImageBackup.Dispose();
            this.hoImageBackup.GenEmptyObj();
            this.hoImage.Dispose();
            this.hoImage.GenEmptyObj();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: image area on the left, and the parameter group with the run, confirm
        /// and cancel buttons on the right. It also wires the change handlers that copy control
        /// values into the fields, plus Load and FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.selectMorhFunction = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.morpKernelType = new ComboBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.numericUpDownW = new NumericUpDown();
            this.numericUpDownH = new NumericUpDown();
            this.label5 = new Label();
            this.numericUpDown1 = new NumericUpDown();
            this.button2 = new Button();
            this.pictureBox1 = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.button1 = new Button();
            this.button3 = new Button();
            ((ISupportInitialize)this.numericUpDownW).BeginInit();
            ((ISupportInitialize)this.numericUpDownH).BeginInit();
            ((ISupportInitialize)this.numericUpDown1).BeginInit();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.selectMorhFunction.FormattingEnabled = true;
            this.selectMorhFunction.Location = new Point(151, 39);
            this.selectMorhFunction.Name = "selectMorhFunction";
            this.selectMorhFunction.Size = new Size(121, 23);
            this.selectMorhFunction.TabIndex = 2;
            this.selectMorhFunction.SelectedIndexChanged += new EventHandler(selectMorhFunction_SelectedIndexChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(38, 44);
            this.label1.Name = "label1";
            this.label1.Size = new Size(97, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "形态学方法：";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(38, 114);
            this.label2.Name = "label2";
            this.label2.Size = new Size(97, 15);
            this.label2.TabIndex = 5;
            this.label2.Text = "形态核形状：";
            this.morpKernelType.FormattingEnabled = true;
            this.morpKernelType.Location = new Point(152, 109);
            this.morpKernelType.Name = "morpKernelType";
            this.morpKernelType.Size = new Size(121, 23);
            this.morpKernelType.TabIndex = 4;
            this.morpKernelType.SelectedIndexChanged += new EventHandler(morpKernelType_SelectedIndexChanged);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(38, 184);
            this.label3.Name = "label3";
            this.label3.Size = new Size(97, 15);
            this.label3.TabIndex = 7;
            this.label3.Text = "形态核宽度：";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(38, 254);
            this.label4.Name = "label4";
            this.label4.Size = new Size(97, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "形态核高度：";
            this.numericUpDownW.Location = new Point(153, 179);
            this.numericUpDownW.Name = "numericUpDownW";
            this.numericUpDownW.Size = new Size(120, 25);
            this.numericUpDownW.TabIndex = 9;
            this.numericUpDownW.ValueChanged += new EventHandler(numericUpDownW_ValueChanged);
            this.numericUpDownH.Location = new Point(153, 251);
            this.numericUpDownH.Name = "numericUpDownH";
            this.numericUpDownH.Size = new Size(120, 25);
            this.numericUpDownH.TabIndex = 10;
            this.numericUpDownH.ValueChanged += new EventHandler(numericUpDownH_ValueChanged);
            this.label5.AutoSize = true;
            this.label5.Location = new Point(53, 324);
            this.label5.Name = "label5";
            this.label5.Size = new Size(75, 15);
            this.label5.TabIndex = 11;
            this.label5.Text = "迭代次数:";
            this.numericUpDown1.Location = new Point(153, 323);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(120, 25);
            this.numericUpDown1.TabIndex = 12;
            this.numericUpDown1.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);
            this.button2.Location = new Point(797, 504);
            this.button2.Name = "button2";
            this.button2.Size = new Size(73, 65);
            this.button2.TabIndex = 15;
            this.button2.Text = "执行";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(button2_Click);
            this.pictureBox1.Location = new Point(29, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(676, 557);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            this.groupBox1.Controls.Add(this.numericUpDown1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.numericUpDownH);
            this.groupBox1.Controls.Add(this.numericUpDownW);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.morpKernelType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.selectMorhFunction);
            this.groupBox1.Location = new Point(735, 30);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(322, 441);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "参数设置";
            this.button1.Location = new Point(932, 504);
            this.button1.Name = "button1";
            this.button1.Size = new Size(76, 26);
            this.button1.TabIndex = 18;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(button1_Click_1);
            this.button3.Location = new Point(932, 543);
            this.button3.Name = "button3";
            this.button3.Size = new Size(76, 26);
            this.button3.TabIndex = 19;
            this.button3.Text = "取消";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(button3_Click);
            base.AutoScaleDimensions = new SizeF(8f, 15f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.ClientSize = new Size(1083, 595);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.button2);
            base.MaximizeBox = false;
            base.Name = "SciMorphologicalOpDlg";
            this.Text = "SciMorphologicalOpDlg";
            base.FormClosing += new FormClosingEventHandler(SciMorphologicalOpDlg_FormClosing);
            base.Load += new EventHandler(SciMorphologicalOpDlg_Load);
            ((ISupportInitialize)this.numericUpDownW).EndInit();
            ((ISupportInitialize)this.numericUpDownH).EndInit();
            ((ISupportInitialize)this.numericUpDown1).EndInit();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Host control for the image window. It swallows messages 513 and 516 without passing them
        /// to the base class. It stores the WParam of message 1124 as the current ROI id, and the
        /// WParam and LParam of message 1132 as press coordinates, all in publicValue.
        /// </summary>
        private class SciPictureBox : PictureBox
        {
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case 513:
                        m.Result = (IntPtr)0;
                        return;
                    case 516:
                        m.Result = (IntPtr)0;
                        return;
                    case 1124:
                        m.Result = (IntPtr)0;
                        SciMorphologicalOpDlg.publicValue.m_roiID = (int)m.WParam;
                        return;
                    case 1132:
                        m.Result = (IntPtr)0;
                        SciMorphologicalOpDlg.publicValue.mousepressX = (int)m.WParam;
                        SciMorphologicalOpDlg.publicValue.mousepressY = (int)m.LParam;
                        return;
                    default:
                        base.WndProc(ref m);
                        return;
                }
            }
        }

        /// <summary>
        /// Static fields shared by all dialog instances: written by the picture box's message
        /// handler and read by sciRoiGet.
        /// </summary>
        public class publicValue
        {
            public static int m_roiID;

            public static int mousepressX;

            public static int mousepressY;
        }
    }
}
