/*
 * Stores (x, y) points in two parallel ArrayLists inside the Stats.Data field and returns a
 * linearly interpolated y for any x. GetY first runs SetupInterpolator, which scans every point
 * for the nearest x at or below and at or above the query and writes them into data.Lo, Hi, YLo
 * and YHi. GetY then interpolates between those two points, or clamps to the nearest end. Points
 * need not be added in x order.
 */
using System.Collections;


namespace SysaVan
{
    public class Interpolator
    {
        Stats.Data data;

        #region "constructors"
        /// <summary>
        /// Both lists must exist before AddValues, Count or GetY touch them.
        /// </summary>
        public Interpolator()
        {
            this.data.X = new ArrayList();
            this.data.Y = new ArrayList();
        }
        #endregion
        /// <summary>
        /// Index i of X pairs with index i of Y. Duplicate x values are accepted.
        /// </summary>
        public void AddValues(double x, double y)
        {
            data.X.Add(x);
            data.Y.Add(y);
        }
        public int Count
        {
            get { return data.X.Count; }
        }

        /// <summary>
        /// Builds a fresh array copy on each call. The cast holds because AddValues only stores
        /// doubles.
        /// </summary>
        public double[] X
        {
            get
            {
                double[] retVal = new double[data.X.Count];
                for (int i = 0; i < data.X.Count; i++)
                {
                    retVal[i] = (double)data.X[i];
                }
                return retVal;

            }
        }

        public double[] Y
        {
            get
            {
                double[] retVal = new double[data.Y.Count];
                for (int i = 0; i < data.Y.Count; i++)
                {
                    retVal[i] = (double)data.Y[i];
                }
                return retVal;
            }
        }

        public void Clear()
        {
            data.X.Clear();
            data.Y.Clear();
            return;
        }

        // Find closest data x vals
        private void SetupInterpolator(double xValue)
        {
            double xData;

            // Sentinels that any real point replaces; a side left at its sentinel means no point
            // was found there, which GetY tests.
            data.Lo = double.MinValue;
            data.Hi = double.MaxValue;
            data.YLo = double.NaN;
            data.YHi = double.NaN;

            for (int i = 0; i < data.X.Count; i++)
            {
                xData = (double)data.X[i];

                if (xData <= xValue)
                {
                    // The strict comparison keeps the first of several points with the same x.
                    if (xData > data.Lo)
                    {
                        data.Lo = xData;
                        data.YLo = (double)data.Y[i];
                    }
                }
                // A point exactly at xValue passes both tests, making Lo equal Hi.
                if (xData >= xValue)
                {
                    if (xData < data.Hi)
                    {
                        data.Hi = xData;
                        data.YHi = (double)data.Y[i];
                    }
                }
            }
        }

        public double GetY(double xValue)
        {
            this.SetupInterpolator(xValue);

            // With no points stored, both sentinels remain.
            if (data.Lo == double.MinValue && data.Hi == double.MaxValue) return double.NaN;

            // A query below every point returns the y of the smallest x, with no extrapolation;
            // the next line does the same above.
            if (data.Lo == double.MinValue) return data.YHi;
            if (data.Hi == double.MaxValue) return data.YLo;
            // An exact match avoids dividing by zero.
            if (data.Lo == data.Hi) return data.YLo;


            // For points (0,10) and (4,30) and xValue 1: 1/4*20+10 = 15.
            return (xValue - data.Lo) / (data.Hi - data.Lo) * (data.YHi - data.YLo) + data.YLo;

        }
    }
}
