/*
 * Splits strings into a string array held by the instance and returns how many pieces were
 * written, so callers read Results only up to that count. The Split overloads never grow the array
 * and need it sized for the most pieces expected; the SafeSplit overloads double it whenever it is
 * full and keep the larger array for later calls. Only Split(string, char) swaps in a fresh array
 * first; the others overwrite in place, so slots past the returned count can hold pieces from an
 * earlier call. Overloads take a char, a string or a char set, with or without StringSplitOptions.
 */
using System;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    class StringSplitter
    {
        /// <summary>
        /// Public, and replaced by SetBuffer and by every SafeSplit resize, so a reference taken
        /// earlier can point at an old array.
        /// </summary>
        public string[] buffer;

        /// <summary>
        /// Size used by SetBuffer; SafeSplit growth does not change it, so the next SetBuffer goes
        /// back to this size.
        /// </summary>
        int _bufferSize = 0;

        /// <summary>
        /// bufferSize is the number of slots the Split overloads can fill; a negative value makes
        /// the array allocation throw.
        /// </summary>
        public StringSplitter(int bufferSize)
        {
            _bufferSize = bufferSize;
            SetBuffer();
        }

        /// <summary>
        /// Discards the current array, including any growth made by SafeSplit.
        /// </summary>
        public void SetBuffer()
        {
            buffer = new string[_bufferSize];
        }

        /// <summary>
        /// Returns the array itself, not a copy; later calls overwrite it in place or replace it,
        /// so read it again after each split.
        /// </summary>
        public string[] Results
        {
            get { return buffer; }
        }

        /// <summary>
        /// Like the other overloads, the text after the last separator is stored too, so "a,b,c"
        /// gives 3 and a value with no separator gives 1.
        /// </summary>
        public int Split(string value, char separator)
        {
            int bufferIndex = 0, index = 0, end = 0;

            // A fresh array per call means no leftovers from earlier calls, but more than
            // _bufferSize pieces makes a store throw IndexOutOfRangeException.
            SetBuffer();
            while ((end = value.IndexOf(separator, index)) >= 0)
            {
                buffer[bufferIndex] = value.Substring(index, end - index);
                ++bufferIndex;
                index = end + 1;
            }

            // The remainder is stored even when empty: "a," gives "a" and "" for a count of 2, and
            // an empty value gives one empty piece.
            buffer[bufferIndex] = value.Substring(index, value.Length - index);
            ++bufferIndex;

            return bufferIndex; //(highest index)'0' + 1
        }

        //force split check bufferSize
        public int SafeSplit(string value, char separator)
        {
            // Unlike Split(string, char) this keeps the current array, so growth persists;
            // doubling needs a buffer of at least one slot to grow.
            int bufferIndex = 0, index = 0;

            for (int i = 0; i < value.Length; ++i)
            {
                if (value[i] == separator)
                {
                    if (buffer.Length == bufferIndex)
                    {
                        Array.Resize(ref buffer, buffer.Length * 2);
                    }

                    buffer[bufferIndex] = value.Substring(index, i - index);
                    ++bufferIndex;
                    index = i + 1;
                }

            }
            // The final piece needs a slot too: with 2 slots, "a,b,c" fills both in the loop and
            // doubles here to 4 before "c" is written.
            if (buffer.Length == bufferIndex)
            {
                Array.Resize(ref buffer, buffer.Length * 2);
            }

            buffer[bufferIndex] = value.Substring(index, value.Length - index);

            return bufferIndex + 1; //it include last split
        }



        public int Split(string value, string separator)
        {
            int bufferIndex = 0, index = 0;


            // Compares separator char by char at each position; after a match the scan resumes
            // just past it, so matches never overlap: "aaa" split on "aa" gives "" and "a". The
            // separator must be non-empty, since an empty one matches without moving the scan
            // forward.
            for (int sIndex = 0, sLen = value.Length - separator.Length; sIndex <= sLen; ++sIndex)
            {
                bool isMatch = true;
                for (int sepIdx = 0; sepIdx < separator.Length && (sepIdx + sIndex) < value.Length; ++sepIdx)
                {
                    if (value[sIndex + sepIdx] != separator[sepIdx]) { isMatch = false; break; }
                }

                if (isMatch)
                {
                    // The length expression reduces to sIndex - index, the text between the end of
                    // the previous match and this one.
                    buffer[bufferIndex] = value.Substring(index, sIndex + separator.Length - index - separator.Length);

                    ++bufferIndex;
                    index = sIndex + separator.Length;
                    // Set to the separator's last char so that the loop's ++sIndex lands on the
                    // first char after it.
                    sIndex = sIndex + separator.Length - 1;

                }
            }


            // Text after the last match, or the whole value when nothing matched, is always
            // stored, so the count is at least 1.
            buffer[bufferIndex] = value.Substring(index, value.Length - index);

            return bufferIndex + 1;
        }

        //force split check bufferSize
        public int SafeSplit(string value, string separator)
        {
            int bufferIndex = 0, index = 0;


            for (int sIndex = 0, sLen = value.Length - separator.Length; sIndex <= sLen; ++sIndex)
            {
                bool isMatch = true;
                for (int sepIdx = 0; sepIdx < separator.Length && (sepIdx + sIndex) < value.Length; ++sepIdx)
                {
                    if (value[sIndex + sepIdx] != separator[sepIdx]) { isMatch = false; break; }
                }

                if (isMatch)
                {
                    // Grows only when a piece is about to be stored into a full array.
                    if (buffer.Length == bufferIndex)
                    {
                        Array.Resize(ref buffer, buffer.Length * 2);
                    }

                    buffer[bufferIndex] = value.Substring(index, sIndex + separator.Length - index - separator.Length);

                    ++bufferIndex;
                    index = sIndex + separator.Length;
                    sIndex = sIndex + separator.Length - 1;

                }
            }

            // Text after the last match still needs a slot, so a full array doubles here before it
            // is written.
            if (buffer.Length == bufferIndex)
            {
                Array.Resize(ref buffer, buffer.Length * 2);
            }

            buffer[bufferIndex] = value.Substring(index, value.Length - index);

            return bufferIndex + 1;
        }


        public int Split(string value, char[] separators)
        {
            int bufferIndex = 0, index = 0;

            // Any char in separators ends a piece and each one counts alone, so "a;,b" with ';'
            // and ',' gives "a", "" and "b"; an empty separators array leaves the whole value as
            // one piece.
            for (int i = 0; i < value.Length; ++i)
            {
                bool isMatch = false;
                for (int j = 0; j < separators.Length; ++j)
                {
                    if (value[i] == separators[j]) { isMatch = true; break; }
                }
                if (isMatch)
                {
                    buffer[bufferIndex] = value.Substring(index, i - index);
                    ++bufferIndex;
                    index = i + 1;
                }

            }

            buffer[bufferIndex] = value.Substring(index, value.Length - index);
            ++bufferIndex;

            return bufferIndex;
        }

        //force split check bufferSize
        public int SafeSplit(string value, char[] separators)
        {
            int bufferIndex = 0, index = 0;

            for (int i = 0; i < value.Length; ++i)
            {
                bool isMatch = false;
                for (int j = 0; j < separators.Length; ++j)
                {
                    if (value[i] == separators[j]) { isMatch = true; break; }
                }
                if (isMatch)
                {
                    // With 1 slot, "a,b,c" grows to 2 here before "b" and to 4 at the tail check
                    // before "c".
                    if (buffer.Length == bufferIndex)
                    {
                        Array.Resize(ref buffer, buffer.Length * 2);
                    }

                    buffer[bufferIndex] = value.Substring(index, i - index);
                    ++bufferIndex;
                    index = i + 1;
                }

            }

            if (buffer.Length == bufferIndex)
            {
                Array.Resize(ref buffer, buffer.Length * 2);
            }

            buffer[bufferIndex] = value.Substring(index, value.Length - index);
            ++bufferIndex;

            return bufferIndex;
        }





        public int Split(string value, char separator, StringSplitOptions options)
        {
            int bufferIndex = 0, index = 0;

            for (int i = 0; i < value.Length; ++i)
            {
                if (value[i] == separator)
                {
                    // i - index is the length of the piece ending here; with RemoveEmptyEntries a
                    // zero length is skipped but index still moves past the separator, so "a,,b"
                    // gives "a" and "b" for 2 instead of 3.
                    if (options == StringSplitOptions.RemoveEmptyEntries && i - index <= 0)
                    {
                        //discord
                    }
                    else
                    {
                        buffer[bufferIndex] = value.Substring(index, i - index);
                        ++bufferIndex;
                    }
                    index = i + 1;
                }
            }

            // With RemoveEmptyEntries an empty tail is dropped, so "a," gives 1, and "," or an
            // empty value gives 0; with None the result matches the plain overload.
            if (options == StringSplitOptions.RemoveEmptyEntries && value.Length - index <= 0)
            {
                //discord
            }
            else
            {
                buffer[bufferIndex] = value.Substring(index, value.Length - index);
                ++bufferIndex;
            }

            return bufferIndex;
        }

        //force split check bufferSize
        public int SafeSplit(string value, char separator, StringSplitOptions options)
        {
            int bufferIndex = 0, index = 0;

            for (int i = 0; i < value.Length; ++i)
            {
                if (value[i] == separator)
                {
                    if (options == StringSplitOptions.RemoveEmptyEntries && i - index <= 0)
                    {
                        //discord
                    }
                    else
                    {
                        // Growth happens only for pieces that are kept, so skipped empty entries
                        // never enlarge the array.
                        if (buffer.Length == bufferIndex)
                        {
                            Array.Resize(ref buffer, buffer.Length * 2);
                        }

                        buffer[bufferIndex] = value.Substring(index, i - index);
                        ++bufferIndex;
                    }
                    index = i + 1;
                }

            }

            if (options == StringSplitOptions.RemoveEmptyEntries && value.Length - index <= 0)
            {
                //discord
            }
            else
            {
                if (buffer.Length == bufferIndex)
                {
                    Array.Resize(ref buffer, buffer.Length * 2);
                }

                buffer[bufferIndex] = value.Substring(index, value.Length - index);
                ++bufferIndex;
            }

            return bufferIndex;
        }


        public int Split(string value, string separator, StringSplitOptions options)
        {
            int bufferIndex = 0, index = 0;

            for (int sIndex = 0, sLen = value.Length - separator.Length; sIndex <= sLen; ++sIndex)
            {
                bool isMatch = true;
                for (int sepIdx = 0; sepIdx < separator.Length && (sepIdx + sIndex) < value.Length; ++sepIdx)
                {
                    if (value[sIndex + sepIdx] != separator[sepIdx]) { isMatch = false; break; }
                }

                if (isMatch)
                {
                    // The length test is sIndex - index, so a separator at the start or right
                    // after another match yields nothing: "--a----b" split on "--" gives "a" and
                    // "b".
                    if (options == StringSplitOptions.RemoveEmptyEntries && sIndex + separator.Length - index - separator.Length <= 0)
                    {
                        //discord
                    }
                    else
                    {
                        buffer[bufferIndex] = value.Substring(index, sIndex + separator.Length - index - separator.Length);
                        ++bufferIndex;
                    }

                    index = sIndex + separator.Length;
                    sIndex = sIndex + separator.Length - 1;

                }
            }

            // Same tail rule as the char overloads: a value ending in the separator adds no empty
            // last piece.
            if (options == StringSplitOptions.RemoveEmptyEntries && value.Length - index <= 0)
            {
                //discord
            }
            else
            {
                buffer[bufferIndex] = value.Substring(index, value.Length - index);
                ++bufferIndex;
            }

            return bufferIndex;
        }

        //force split check bufferSize
        public int SafeSplit(string value, string separator, StringSplitOptions options)
        {
            int bufferIndex = 0, index = 0;

            for (int sIndex = 0, sLen = value.Length - separator.Length; sIndex <= sLen; ++sIndex)
            {
                bool isMatch = true;
                for (int sepIdx = 0; sepIdx < separator.Length && (sepIdx + sIndex) < value.Length; ++sepIdx)
                {
                    if (value[sIndex + sepIdx] != separator[sepIdx]) { isMatch = false; break; }
                }

                if (isMatch)
                {
                    if (options == StringSplitOptions.RemoveEmptyEntries && sIndex + separator.Length - index - separator.Length <= 0)
                    {
                        //discord
                    }
                    else
                    {
                        // Checked only for kept pieces, as in the char version.
                        if (buffer.Length == bufferIndex)
                        {
                            Array.Resize(ref buffer, buffer.Length * 2);
                        }

                        buffer[bufferIndex] = value.Substring(index, sIndex + separator.Length - index - separator.Length);
                        ++bufferIndex;
                    }

                    index = sIndex + separator.Length;
                    sIndex = sIndex + separator.Length - 1;

                }
            }

            if (options == StringSplitOptions.RemoveEmptyEntries && value.Length - index <= 0)
            {
                //discord
            }
            else
            {
                if (buffer.Length == bufferIndex)
                {
                    Array.Resize(ref buffer, buffer.Length * 2);
                }

                buffer[bufferIndex] = value.Substring(index, value.Length - index);
                ++bufferIndex;
            }


            return bufferIndex;
        }



        public int Split(string value, char[] separators, StringSplitOptions options)
        {
            int bufferIndex = 0, index = 0;

            for (int i = 0; i < value.Length; ++i)
            {
                bool isMatch = false;
                for (int j = 0; j < separators.Length; ++j)
                {
                    if (value[i] == separators[j]) { isMatch = true; break; }
                }
                if (isMatch)
                {
                    // Runs of mixed separators collapse: "a,;b" with ',' and ';' gives "a" and
                    // "b".
                    if (options == StringSplitOptions.RemoveEmptyEntries && i - index <= 0)
                    {
                        //discord
                    }
                    else
                    {
                        buffer[bufferIndex] = value.Substring(index, i - index);
                        ++bufferIndex;
                    }

                    index = i + 1;
                }

            }

            // An empty tail is dropped here too, so a value ending in any listed separator adds no
            // empty last piece.
            if (options == StringSplitOptions.RemoveEmptyEntries && value.Length - index <= 0)
            {
                //discord
            }
            else
            {
                buffer[bufferIndex] = value.Substring(index, value.Length - index);
                ++bufferIndex;
            }

            return bufferIndex;
        }

        //force split check bufferSize
        public int SafeSplit(string value, char[] separators, StringSplitOptions options)
        {
            int bufferIndex = 0, index = 0;

            for (int i = 0; i < value.Length; ++i)
            {
                bool isMatch = false;
                for (int j = 0; j < separators.Length; ++j)
                {
                    if (value[i] == separators[j]) { isMatch = true; break; }
                }
                if (isMatch)
                {
                    if (options == StringSplitOptions.RemoveEmptyEntries && i - index <= 0)
                    {
                        //discord
                    }
                    else
                    {
                        if (buffer.Length == bufferIndex)
                        {
                            Array.Resize(ref buffer, buffer.Length * 2);
                        }

                        buffer[bufferIndex] = value.Substring(index, i - index);
                        ++bufferIndex;
                    }

                    index = i + 1;
                }

            }

            if (options == StringSplitOptions.RemoveEmptyEntries && value.Length - index <= 0)
            {
                //discord
            }
            else
            {
                // Covers a tail that arrives when every slot is taken, for example "a,b,c" with 2
                // slots.
                if (buffer.Length == bufferIndex)
                {
                    Array.Resize(ref buffer, buffer.Length * 2);
                }

                buffer[bufferIndex] = value.Substring(index, value.Length - index);
                ++bufferIndex;
            }

            return bufferIndex;
        }



    }
}
