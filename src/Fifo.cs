/*
 * A fixed-length delay line of doubles backed by an ArrayList, with index 0 holding the oldest
 * value. Shift appends a value and returns the one dropped from the front, so the length stays the
 * same. Setting Count pads or trims at the front.
 */
using System;

namespace SysaVan
{
    public class Fifo
    {
        private System.Collections.ArrayList sequence;

        public Fifo(int capacity, double initVal)
        {
            sequence = new System.Collections.ArrayList();
            for (int i = 0; i < capacity; ++i) sequence.Add(initVal);
        }
        public Fifo(int capacity)
        {
            sequence = new System.Collections.ArrayList();
            for (int i = 0; i < capacity; ++i) sequence.Add(0.0);
        }

        public double Shift(double nextIn)
        {
            double retVal;
            // With zero length, the input passes straight through as a delay of nothing.
            if (Count == 0)
            {
                return nextIn;
            }

            retVal = this[0];
            sequence.RemoveAt(0);
            sequence.Add(nextIn);

            return retVal;
        }

        public double ReadNextValue()
        {
            // Peeks at the value the next Shift would return, without removing it.
            return (this[0]);
        }

        public void Fill(double fillVal)
        {
            for (int i=0; i<Count; ++i)
            {
                this[i] = fillVal;
            }
        }

        public double this[int index]
        {
            get
            {
                return (double)sequence[index];
            }
            set
            {
                sequence[index] = value;
            }
        }
        
        public int Count
        {
            get
            {
                return (sequence.Count);
            }

            set
            {
                if (value < 0) throw new Exception("Index must greater than zero!");
                // Growing pads the front with copies of the oldest value, or NaN when empty; [3,5]
                // set to 4 becomes [3,3,3,5].
                while (value > Count)
                {
                    sequence.Insert(0, (Count > 0) ? (double)sequence[0] : double.NaN);
                }
                while (value < Count) sequence.RemoveAt(0);
            }
        }
    }
}
