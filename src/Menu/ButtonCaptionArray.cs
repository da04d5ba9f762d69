/*
 * A fixed array of six strings holds the menu button captions and starts with an empty string in
 * each slot, so no slot is null. It offers a one-based indexer, Clone, element-wise equality, and
 * enumeration over the backing array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using System.Windows.Forms;

using GraphABC;
using PABCSystem;
using Game;
using System.Numerics;

namespace Menu
{
    public sealed partial class ButtonCaptionArray : IEnumerable<string>
    {
        /// <summary>
        /// Clone copies the string references; strings are immutable, so changing a caption in the
        /// copy leaves the original unchanged.
        /// </summary>
        public ButtonCaptionArray Clone()
        {
            var res = new ButtonCaptionArray();
            Array.Copy(NullBasedArray, res.NullBasedArray, LENGTH);
		    return res;
        }
        
        public ButtonCaptionArray()
        {
            NullBasedArray = new string[LENGTH];
            for (int i = 0; i < LENGTH; i++)
                NullBasedArray[i] = "";
        }

        /// <summary>
        /// Index i reads slot i-1, so buttons are numbered 1 to 6 and index 6 is the last slot.
        /// </summary>
        [IndexerName("index")]
        internal string this[int index]
        {
            get { return NullBasedArray[index - 1]; }
            set { NullBasedArray[index - 1] = value; }
        }

        public IEnumerator GetEnumerator()
        {
            return NullBasedArray.GetEnumerator();
        }

        const int LENGTH = 6;

        public string[] NullBasedArray;

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return ((IEnumerable<string>)NullBasedArray).GetEnumerator();
        }

        /// <summary>
        /// String != compares contents, so two arrays whose captions match in every slot are equal
        /// even when they are different objects.
        /// </summary>
        public static bool operator==(ButtonCaptionArray a, ButtonCaptionArray b)
        {
            for (int i = 0; i < LENGTH; i++)
                if (a.NullBasedArray[i] != b.NullBasedArray[i])
                    return false;
            return true;
        }

        public static bool operator!=(ButtonCaptionArray a, ButtonCaptionArray b)
        {
            for (int i = 0; i < LENGTH; i++)
                if (a.NullBasedArray[i] != b.NullBasedArray[i])
                    return true;
            return false;
        }
    }
}
