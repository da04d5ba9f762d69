/*
 * Two fixed-size containers each wrap a plain array: CellArray holds 28 Cells and BallCordArray
 * holds 10 BallCords. Both call Init on every slot when constructed, copy themselves with Clone,
 * compare element by element with == and !=, and enumerate the backing array directly. Their
 * indexers shift the index by a constant in opposite directions, so callers address the two types
 * with different ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using System.Windows.Forms;

using GraphABC;
using PABCSystem;
using System.Numerics;

namespace Game
{
    public sealed partial class CellArray : IEnumerable<Cells>
    {
        /// <summary>
        /// Builds a fresh instance, whose constructor has already initialised every slot, and then
        /// overwrites all 28 slots with this array's elements.
        /// </summary>
        public CellArray Clone()
        {
            var res = new CellArray();
            Array.Copy(NullBasedArray, res.NullBasedArray, LENGTH);
		    return res;
        }

        public CellArray()
        {
            NullBasedArray = new Cells[LENGTH];
            for (int i = 0; i < LENGTH; i++)
                NullBasedArray[i].Init();
        }

        /// <summary>
        /// foreach over a CellArray binds to this public method, so its elements come out as
        /// object; the typed enumerator is reached only through IEnumerable&lt;Cells&gt;.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return NullBasedArray.GetEnumerator();
        }

        /// <summary>
        /// IndexerName gives this indexer the compiled name val. Index i reads slot i+1, so the
        /// valid range is -1 to 26: index -1 is slot 0 and index 26 is slot 27.
        /// </summary>
        [IndexerName("val")]
        internal Cells this[int index]
        {
            get { return NullBasedArray[index + 1]; }
            set { NullBasedArray[index + 1] = value; }
        }

        const int LENGTH = 28;

        public Cells[] NullBasedArray;

        IEnumerator<Cells> IEnumerable<Cells>.GetEnumerator()
        {
            return ((IEnumerable<Cells>)NullBasedArray).GetEnumerator();
        }

        /// <summary>
        /// Two arrays are equal when all 28 slot pairs pass the element type's != check; the first
        /// differing pair ends the scan.
        /// </summary>
        public static bool operator==(CellArray a, CellArray b)
        {
            for (int i = 0; i < LENGTH; i++)
			    if (a.NullBasedArray[i] != b.NullBasedArray[i])
				    return false;
            return true;
        }

        public static bool operator!=(CellArray a, CellArray b)
        {
            for (int i = 0; i < LENGTH; i++)
			    if (a.NullBasedArray[i] != b.NullBasedArray[i])
				    return true;
            return false;
        }
    }

    public sealed partial class BallCordArray : IEnumerable<BallCords>
    {
        public const int UpperIndex = 10;

        public BallCords[] NullBasedArray;

        public BallCordArray Clone()
        {
            var res = new BallCordArray();
            Array.Copy(NullBasedArray, res.NullBasedArray, UpperIndex);
		    return res;
        }

        public BallCordArray()
        {
            NullBasedArray = new BallCords[UpperIndex];
            for (int i = 0; i < UpperIndex; i++)
                NullBasedArray[i].Init();
        }

        public IEnumerator GetEnumerator()
        {
            return NullBasedArray.GetEnumerator();
        }

        /// <summary>
        /// Index i maps to slot i-1, so the valid range is 1 to 10, matching UpperIndex; index 0 or
        /// 11 falls outside the array.
        /// </summary>
        [IndexerName("val")]
        internal BallCords this[int index]
        {
            get { return NullBasedArray[index - 1]; }
            set { NullBasedArray[index - 1] = value; }
        }

        IEnumerator<BallCords> IEnumerable<BallCords>.GetEnumerator()
        {
            return ((IEnumerable<BallCords>)NullBasedArray).GetEnumerator();
        }

        public static bool operator==(BallCordArray a, BallCordArray b)
        {
            for (int i = 0; i < UpperIndex; i++)
			    if (a.NullBasedArray[i] != b.NullBasedArray[i])
				    return false;
            return true;
        }

        public static bool operator!=(BallCordArray a, BallCordArray b)
        {
            for (int i = 0; i < UpperIndex; i++)
			    if (a.NullBasedArray[i] != b.NullBasedArray[i])
				    return true;
            return false;
        }
    }
}
