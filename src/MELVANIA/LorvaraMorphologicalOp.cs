/*
 * Applies HALCON gray-value erosion, dilation, opening or closing to an image. Each public
 * grayXShape method turns the ROI tuple into a rotated rectangle with Roi2Region and widens both
 * mask sides by 2*(iterNum-1). It then calls the matching aaaTest method, which restricts the
 * image domain to that rectangle, or its "1" twin, which works on the whole image when no
 * rectangle was built. Both twins map maskShape to a HALCON shape name and return a new image that
 * the caller owns and must dispose. CropInImg copies gray values inside a region from one image
 * into another.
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
                aaaTestErosion(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            else
            {
                aaaTestErosion1(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// ho_roi1 becomes the image domain, so the gray-value minimum over the mask is computed
        /// only for pixels inside the rectangle.
        /// </summary>
        public void aaaTestErosion(HObject ho_image, HObject ho_roi1, out HObject ho_ImageMin, HTuple hv_maskWidthx, HTuple hv_maskwithy, int maskShape)
        {

            // ho_ImageMin must be assigned on every path; this empty object is disposed just
            // before the operator assigns the real result.
            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            // A code outside 0..2 matches no case and leaves the shape tuple empty.
            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            // temp holds the image restricted to ho_roi1; it is disposed only after the operator
            // has produced its own output object.
            HOperatorSet.ReduceDomain(ho_image, ho_roi1, out temp);

            ho_ImageMin.Dispose();
            // The mask sizes arrive as HTuple through implicit int conversion, so the grown sizes
            // from grayErosionShape pass through unchanged.
            HOperatorSet.GrayErosionShape(temp, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Uses the same shape mapping as aaaTestErosion, but the operator runs on ho_image with
        /// the domain it already has.
        /// </summary>
        public void aaaTestErosion1(HObject ho_image, 
                                    out HObject ho_ImageMin, 
                                    HTuple hv_maskWidthx, 
                                    HTuple hv_maskwithy, 
                                    int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            ho_ImageMin.Dispose();

            // There is no ReduceDomain here, so the operator uses whatever domain ho_image already
            // carries.
            HOperatorSet.GrayErosionShape(ho_image, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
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
                aaaTestDilation(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            else
            {
                aaaTestDilation1(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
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
                aaaTestOpening(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            else
            {
                aaaTestOpening1(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// Runs the opening on the image restricted to ho_roi1, as aaaTestErosion does for erosion.
        /// </summary>
        public void aaaTestOpening(HObject ho_image, HObject ho_roi1, out HObject ho_ImageMin, HTuple hv_maskWidthx, HTuple hv_maskwithy, int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            HOperatorSet.ReduceDomain(ho_image, ho_roi1, out temp);

            ho_ImageMin.Dispose();
            // Erosion and dilation use the same mask size and shape, so the result never exceeds
            // the input gray value at any pixel of the domain.
            HOperatorSet.GrayOpeningShape(temp, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Whole-image opening, used when Roi2Region built no rectangle.
        /// </summary>
        public void aaaTestOpening1(HObject ho_image,
                                    out HObject ho_ImageMin,
                                    HTuple hv_maskWidthx,
                                    HTuple hv_maskwithy,
                                    int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            ho_ImageMin.Dispose();

            HOperatorSet.GrayOpeningShape(ho_image, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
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
                aaaTestClosing(hoImage, tempROI, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            else
            {
                aaaTestClosing1(hoImage, out hoImageOut, maskWidth + distance, maskHeight + distance, (int)maskShape);
            }
            tempROI.Dispose();
        }

        /// <summary>
        /// Runs the closing only on the pixels inside ho_roi1.
        /// </summary>
        public void aaaTestClosing(HObject ho_image, HObject ho_roi1, out HObject ho_ImageMin, HTuple hv_maskWidthx, HTuple hv_maskwithy, int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            HOperatorSet.ReduceDomain(ho_image, ho_roi1, out temp);

            ho_ImageMin.Dispose();
            // Closing never lowers a gray value: every output pixel in the domain is at least its
            // input value.
            HOperatorSet.GrayClosingShape(temp, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Whole-image closing, used when no rectangle was built.
        /// </summary>
        public void aaaTestClosing1(HObject ho_image,
                                    out HObject ho_ImageMin,
                                    HTuple hv_maskWidthx,
                                    HTuple hv_maskwithy,
                                    int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            ho_ImageMin.Dispose();

            HOperatorSet.GrayClosingShape(ho_image, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Maximum filter restricted to ho_roi1, called by grayDilationShape when Roi2Region
        /// returns 1.
        /// </summary>
        public void aaaTestDilation(HObject ho_image, HObject ho_roi1, out HObject ho_ImageMin, HTuple hv_maskWidthx, HTuple hv_maskwithy, int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            HOperatorSet.ReduceDomain(ho_image, ho_roi1, out temp);

            ho_ImageMin.Dispose();
            // Each output pixel takes the maximum gray value under the mask, so bright areas grow
            // by about half the mask size on each side.
            HOperatorSet.GrayDilationShape(temp, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// Whole-image maximum filter, the fallback when the ROI is empty or not a rectangle.
        /// </summary>
        public void aaaTestDilation1(HObject ho_image,
                            out HObject ho_ImageMin,
                            HTuple hv_maskWidthx,
                            HTuple hv_maskwithy,
                            int maskShape)
        {

            HOperatorSet.GenEmptyObj(out ho_ImageMin);

            HTuple hv_morphooooo = new HTuple(); //初始化指定形状
            hv_morphooooo.Dispose();

            switch (maskShape)
            {
                case (int)morphologicName.octagon:
                    hv_morphooooo = "octagon";
                    break;
                case (int)morphologicName.rectangle:
                    hv_morphooooo = "rectangle";
                    break;
                case (int)morphologicName.rhombus:
                    hv_morphooooo = "rhombus";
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
            ho_ImageMin.Dispose();

            HOperatorSet.GrayDilationShape(ho_image, out ho_ImageMin, hv_maskwithy, hv_maskWidthx, hv_morphooooo);

            backGround.Dispose();
            temp.Dispose();
        }

        /// <summary>
        /// roi[0] is read as a type code, and only 1 (rectangle) is converted. That case needs at
        /// least six elements in the order type, column, row, width, height, angle; the /2 turns
        /// the side lengths into the half-lengths that GenRectangle2 takes.
        /// </summary>
        private int Roi2Region(HTuple roi,out HRegion tempRegion)
        {
            HRegion t = new HRegion();
            // tempRegion is assigned before any check, so even the error returns hand back an
            // HRegion, just one in which no region was generated.
            tempRegion = t;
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
        private void CropInImg(HRegion tetregion, HObject hoImage, ref HObject reHoImg)
        {
            // Pastes reHoImg's gray values at every point of tetregion into hoImage, changing
            // hoImage in place, then replaces reHoImg with a fresh copy of the result; both images
            // must contain every point of the region.
            HTuple r = new HTuple(), o = new HTuple(), grd = new HTuple();
            r.Dispose();
            o.Dispose();
            HOperatorSet.GetRegionPoints(tetregion, out r, out o);
            grd.Dispose();
            HOperatorSet.GetGrayval(reHoImg, r, o, out grd);
            HOperatorSet.SetGrayval(hoImage, r, o, grd);
            // The caller's reHoImg is disposed before it is reassigned through ref, so any other
            // reference to that object can no longer be used.
            reHoImg.Dispose();
            HOperatorSet.CopyImage(hoImage, out reHoImg);
            grd.Dispose();
            r.Dispose();
            o.Dispose();
        }
    }
}
