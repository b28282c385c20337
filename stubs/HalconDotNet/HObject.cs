/*
 * Stand-in for HALCON's iconic objects (see HOperatorSet.cs). An HObject is uninitialized, an
 * empty object, an image (one channel of bytes and the set of pixels in its domain), or a region
 * (a list of points sorted by row, then column).
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace HalconDotNet
{
    public class HObject : IDisposable
    {
        internal bool initialized;
        internal int width, height;
        internal byte[] pixels;
        internal bool[] domain;
        internal int[] rows, cols;
        private GCHandle pin;

        public bool IsInitialized()
        {
            return initialized;
        }

        public int CountObj()
        {
            return pixels != null || rows != null ? 1 : 0;
        }

        public void GenEmptyObj()
        {
            Dispose();
            initialized = true;
        }

        public HObject Clone()
        {
            HObject copy = new HObject();
            copy.initialized = initialized;
            copy.width = width;
            copy.height = height;
            copy.pixels = (byte[])pixels?.Clone();
            copy.domain = (bool[])domain?.Clone();
            copy.rows = (int[])rows?.Clone();
            copy.cols = (int[])cols?.Clone();
            return copy;
        }

        /// <summary>The address of the pixels, fixed until the object is disposed.</summary>
        internal IntPtr Pointer()
        {
            if (!pin.IsAllocated)
                pin = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            return pin.AddrOfPinnedObject();
        }

        internal void SetPoints(List<int> rowList, List<int> colList)
        {
            Dispose();
            initialized = true;
            rows = rowList.ToArray();
            cols = colList.ToArray();
        }

        public void Dispose()
        {
            if (pin.IsAllocated)
                pin.Free();
            initialized = false;
            pixels = null;
            domain = null;
            rows = cols = null;
        }
    }

    public class HRegion : HObject
    {
        public void GenEmptyRegion()
        {
            SetPoints(new List<int>(), new List<int>());
        }

        /// <summary>
        /// The pixels whose centres lie in the rectangle centred at (row, column), with half lengths
        /// length1 along the angle phi (radians, counter-clockwise from the column axis) and length2
        /// across it.
        /// </summary>
        public void GenRectangle2(double row, double column, double phi, double length1, double length2)
        {
            double cos = Math.Cos(phi), sin = Math.Sin(phi);
            double rowReach = Math.Abs(length1 * sin) + Math.Abs(length2 * cos);
            double colReach = Math.Abs(length1 * cos) + Math.Abs(length2 * sin);
            List<int> rowList = new List<int>(), colList = new List<int>();
            for (int r = (int)Math.Ceiling(row - rowReach); r <= Math.Floor(row + rowReach); r++)
            {
                for (int c = (int)Math.Ceiling(column - colReach); c <= Math.Floor(column + colReach); c++)
                {
                    double along = (c - column) * cos - (r - row) * sin;
                    double across = (c - column) * sin + (r - row) * cos;
                    if (Math.Abs(along) <= length1 && Math.Abs(across) <= length2)
                    {
                        rowList.Add(r);
                        colList.Add(c);
                    }
                }
            }
            SetPoints(rowList, colList);
        }
    }

    public class HalconException : Exception
    {
        private readonly int code;

        internal HalconException(int code, string message) : base(message)
        {
            this.code = code;
        }

        /// <summary>{error code, message}</summary>
        public void ToHTuple(out HTuple tuple)
        {
            tuple = new HTuple(code, Message);
        }
    }
}
