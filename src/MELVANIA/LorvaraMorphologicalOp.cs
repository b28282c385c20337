/*
 * Applies HALCON gray-value erosion, dilation, opening or closing to an image. Each public
 * grayXShape method turns the ROI tuple into a rotated rectangle with Roi2Region and widens both
 * mask sides by 2*(iterNum-1). It then calls the matching grayXInRegion method, which restricts
 * the image domain to that rectangle, or its grayXOnImage twin, which works on the whole image
 * when no rectangle was built. Both twins map maskShape to a HALCON shape name and return a new
 * image that the caller owns and must dispose. CropInImg copies gray values inside a region from
 * one image into another.
 */
using HalconDotNet;
using Mytools;

namespace MELVANIA
{
    public class LorvaraMorphologicalOp
    {
        /// <summary>
        /// The values 0, 1 and 2 are the maskShape codes for rectangle, octagon and rhombus;
        /// callers pass them as plain ints.
        /// </summary>
        private enum morphologicName
        {
            rectangle,
            octagon,
            rhombus,
        }

        public void grayErosionShape(HTuple ROI, HObject hoImage, out HObject hoImageOut, int maskWidth, int maskHeight,int maskShape, int iterNum = 1)
        {
            HRegion tempROI = new HRegion();
            tempROI.GenEmptyRegion();
            tempROI.Dispose();
            // Roi2Region assigns tempROI anew, replacing the region built above. It returns 1 for
            // a rectangle, 0 for any other type code and -2 for an empty tuple.
            int result = Roi2Region(ROI, out tempROI);      
            // The growth is always even, so mask parity is kept: iterNum 1 adds 0 and iterNum 3
            // adds 4, so a 5x5 mask becomes 9x9 and stays odd.
            int distance = (iterNum - 1) * 2;    //后续count层加大移动向量

            // Only the rectangle code is positive, so both 0 and -2 fall back to processing the
            // whole image.
            if (result>0){
                grayErosionInRegion(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            else
            {
                grayErosionOnImage(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// ho_roi becomes the image domain, so the gray-value minimum over the mask is computed
        /// only for pixels inside the rectangle.
        /// </summary>
        public void grayErosionInRegion(HObject ho_image, HObject ho_roi, out HObject ho_ImageMin, HTuple hv_maskWidth, HTuple hv_maskHeight, int maskShape)
        {

            // ho_ImageMin must be assigned on every path; this empty object is disposed just
            // before the operator assigns the real result.
            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            // A code outside 0..2 matches no case and leaves the shape tuple empty.
            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            HObject temp;
            HOperatorSet.GenEmptyObj(out temp);
            temp.Dispose();
            // temp holds the image restricted to ho_roi; it is disposed only after the operator
            // has produced its own output object.
            HOperatorSet.ReduceDomain(ho_image, ho_roi, out temp);

            ho_ImageMin.Dispose();
            // The mask sizes arrive as HTuple through implicit int conversion, so the grown sizes
            // from grayErosionShape pass through unchanged.
            HOperatorSet.GrayErosionShape(temp, out ho_ImageMin, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Uses the same shape mapping as grayErosionInRegion, but the operator runs on ho_image
        /// with the domain it already has.
        /// </summary>
        public void grayErosionOnImage(HObject ho_image, 
                                    out HObject ho_ImageMin, 
                                    HTuple hv_maskWidth, 
                                    HTuple hv_maskHeight, 
                                    int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            ho_ImageMin.Dispose();

            // There is no ReduceDomain here, so the operator uses whatever domain ho_image already
            // carries.
            HOperatorSet.GrayErosionShape(ho_image, out ho_ImageMin, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
        }

        /// <summary>
        /// ROI conversion, mask growth and branching are the same as in grayErosionShape, but this
        /// path ends in a gray-value maximum filter.
        /// </summary>
        public void grayDilationShape(HTuple ROI, HObject hoImage, out HObject hoImageOut, 
                                        int maskWidth, int maskHeight, 
                                        int maskShape, int iterNum = 1)
                                        
        {
            HRegion tempROI = new HRegion();
            tempROI.GenEmptyRegion();
            tempROI.Dispose();
            int result = Roi2Region(ROI, out tempROI);
            // This is the same growth as in grayErosionShape; iterNum 0 or below shrinks the mask
            // instead, e.g. iterNum 0 turns a 5x5 mask into 3x3.
            int distance = 2 * (iterNum - 1);    //后续count层加大移动向量                          

            if (result > 0)
            {
                grayDilationInRegion(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            else
            {
                grayDilationOnImage(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// Opening is erosion followed by dilation with the same mask, so bright details smaller
        /// than the mask are removed while larger shapes keep their size; ROI and mask handling
        /// match grayErosionShape.
        /// </summary>
        public void grayOpeningShape(HTuple ROI, HObject hoImage, out HObject hoImageOut, int maskWidth, int maskHeight, 
                                     int maskShape, int iterNum = 1)
        {
            HRegion tempROI = new HRegion();
            tempROI.GenEmptyRegion();
            tempROI.Dispose();
            int result = Roi2Region(ROI, out tempROI);
            int distance = 2 * (iterNum - 1);    //后续count层加大移动向量                          

            if (result > 0)
            {
                grayOpeningInRegion(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            else
            {
                grayOpeningOnImage(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// Runs the opening on the image restricted to ho_roi, as grayErosionInRegion does for erosion.
        /// </summary>
        public void grayOpeningInRegion(HObject ho_image, HObject ho_roi, out HObject ho_ImageOpening, HTuple hv_maskWidth, HTuple hv_maskHeight, int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageOpening);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            HObject temp;
            HOperatorSet.GenEmptyObj(out temp);
            temp.Dispose();
            HOperatorSet.ReduceDomain(ho_image, ho_roi, out temp);

            ho_ImageOpening.Dispose();
            // Erosion and dilation use the same mask size and shape, so the result never exceeds
            // the input gray value at any pixel of the domain.
            HOperatorSet.GrayOpeningShape(temp, out ho_ImageOpening, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Whole-image opening, used when Roi2Region built no rectangle.
        /// </summary>
        public void grayOpeningOnImage(HObject ho_image,
                                    out HObject ho_ImageOpening,
                                    HTuple hv_maskWidth,
                                    HTuple hv_maskHeight,
                                    int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageOpening);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            ho_ImageOpening.Dispose();

            HOperatorSet.GrayOpeningShape(ho_image, out ho_ImageOpening, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
        }

        /// <summary>
        /// Closing is dilation followed by erosion, filling dark details smaller than the mask; ROI
        /// and mask handling match grayErosionShape.
        /// </summary>
        public void grayClosingShape(HTuple ROI, HObject hoImage, out HObject hoImageOut, int maskWidth, int maskHeight, 
                                     int maskShape, int iterNum = 1)
        {
            HRegion tempROI = new HRegion();
            tempROI.GenEmptyRegion();
            tempROI.Dispose();
            int result = Roi2Region(ROI, out tempROI);
            int distance = 2 * (iterNum - 1);    //后续count层加大移动向量                          

            if (result > 0)
            {
                grayClosingInRegion(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            else
            {
                grayClosingOnImage(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// Runs the closing only on the pixels inside ho_roi.
        /// </summary>
        public void grayClosingInRegion(HObject ho_image, HObject ho_roi, out HObject ho_ImageClosing, HTuple hv_maskWidth, HTuple hv_maskHeight, int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageClosing);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            HObject temp;
            HOperatorSet.GenEmptyObj(out temp);
            temp.Dispose();
            HOperatorSet.ReduceDomain(ho_image, ho_roi, out temp);

            ho_ImageClosing.Dispose();
            // Closing never lowers a gray value: every output pixel in the domain is at least its
            // input value.
            HOperatorSet.GrayClosingShape(temp, out ho_ImageClosing, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Whole-image closing, used when no rectangle was built.
        /// </summary>
        public void grayClosingOnImage(HObject ho_image,
                                    out HObject ho_ImageClosing,
                                    HTuple hv_maskWidth,
                                    HTuple hv_maskHeight,
                                    int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageClosing);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            ho_ImageClosing.Dispose();

            HOperatorSet.GrayClosingShape(ho_image, out ho_ImageClosing, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
        }

        /// <summary>
        /// Maximum filter restricted to ho_roi, called by grayDilationShape when Roi2Region
        /// returns 1.
        /// </summary>
        public void grayDilationInRegion(HObject ho_image, HObject ho_roi, out HObject ho_ImageMax, HTuple hv_maskWidth, HTuple hv_maskHeight, int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMax);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            HObject temp;
            HOperatorSet.GenEmptyObj(out temp);
            temp.Dispose();
            HOperatorSet.ReduceDomain(ho_image, ho_roi, out temp);

            ho_ImageMax.Dispose();
            // Each output pixel takes the maximum gray value under the mask, so bright areas grow
            // by about half the mask size on each side.
            HOperatorSet.GrayDilationShape(temp, out ho_ImageMax, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Whole-image maximum filter, the fallback when the ROI is empty or not a rectangle.
        /// </summary>
        public void grayDilationOnImage(HObject ho_image,
                            out HObject ho_ImageMax,
                            HTuple hv_maskWidth,
                            HTuple hv_maskHeight,
                            int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMax);

            HTuple hv_shapeName = new HTuple(); //初始化指定形状
            hv_shapeName.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_shapeName = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_shapeName = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_shapeName = "rhombus";
                    break;
                default:
                    break;
            }

            //************************实际操作***********************************

            HObject backGround;
            HOperatorSet.GenEmptyObj(out backGround);
            backGround.Dispose();
            HOperatorSet.GetDomain(ho_image, out backGround);

            ho_ImageMax.Dispose();

            HOperatorSet.GrayDilationShape(ho_image, out ho_ImageMax, hv_maskHeight, hv_maskWidth, hv_shapeName);

            backGround.Dispose();
        }

        /// <summary>
        /// roi[0] is read as a type code, and only 1 (rectangle) is converted. That case needs at
        /// least six elements in the order type, column, row, width, height, angle; the /2 turns
        /// the side lengths into the half-lengths that GenRectangle2 takes.
        /// </summary>
        private int Roi2Region(HTuple roi,out HRegion tempRegion)
        {
            // tempRegion is assigned before any check, so even the error returns hand back an
            // HRegion, just one in which no region was generated.
            tempRegion = new HRegion();
            if (roi.Length < 1)
            {
                // An empty tuple returns -2, which callers treat the same as 0: no ROI.
                return -2;
            }
            if ((int)roi[0] == 1) //1为矩形
            {
                // Example: roi = {1, 320, 240, 100, 50, 0} gives a rectangle centred at row 240,
                // column 320, with half-lengths 51 and 26 and phi 0 radians; the +1 makes each
                // side about two pixels longer than the given size.
                tempRegion.GenRectangle2((double)roi[2], (double)roi[1], (double)roi[5], (double)roi[3] / 2 + 1, (double)roi[4] / 2 + 1);
                return 1;
            }
            // Any other type code returns 0, and no region is generated.
            return 0;//错误 
        }


        // Procedures 
        private void CropInImg(HRegion region, HObject hoImage, ref HObject reHoImg)
        {
            // Pastes reHoImg's gray values at every point of region into hoImage, changing
            // hoImage in place, then replaces reHoImg with a fresh copy of the result; both images
            // must contain every point of the region.
            HTuple rows = new HTuple(), columns = new HTuple(), grayval = new HTuple();
            rows.Dispose();
            columns.Dispose();
            HOperatorSet.GetRegionPoints(region, out rows, out columns);
            grayval.Dispose();
            HOperatorSet.GetGrayval(reHoImg, rows, columns, out grayval);
            HOperatorSet.SetGrayval(hoImage, rows, columns, grayval);
            // The caller's reHoImg is disposed before it is reassigned through ref, so any other
            // reference to that object can no longer be used.
            reHoImg.Dispose();
            HOperatorSet.CopyImage(hoImage, out reHoImg);
            grayval.Dispose();
            rows.Dispose();
            columns.Dispose();
        }
    }
}
