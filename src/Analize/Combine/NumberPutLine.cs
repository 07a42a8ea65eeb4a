using System;

namespace Analize.Combine {
    public class CombineArray<T> {
        protected T[][] m_array;

        protected CombineArray() {
            m_array = new T[2][];
        }

        public CombineArray(int length)
            : this() {
            m_array[0] = new T[length];
            m_array[1] = new T[length];
        }

        public CombineArray(int length, T value)
            : this(length) {
            Clear(value);
        }

        public CombineArray(T[][] orgLines)
            : this(orgLines[0].Length) {
            Array.Copy(orgLines[0], m_array[0], LineLength);
            Array.Copy(orgLines[1], m_array[1], LineLength);
        }

        public int LineLength {
            get { return m_array[0].Length; }
        }

        public T[] this[int AB] {
            get { return m_array[AB]; }
            set { m_array[AB] = value; }
        }

        public T[] A {
            get { return m_array[0]; }
            set { m_array[0] = value; }
        }
        public T[] B {
            get { return m_array[1]; }
            set { m_array[1] = value; }
        }

        public T[][] ToArrays() {
            return m_array;
        }

        public void Clear(T value) {
            Clear(0, value);
            Clear(1, value);
        }

        public void Clear(int lineI, T value) {
            int length = LineLength;
            for (int n = 0; n < length; n++) {
                m_array[lineI][n] = value;
            }
        }

        public static implicit operator T[][](CombineArray<T> array) {
            return array.m_array;
        }
    }

    public class BoolLines : CombineArray<bool> {
        public BoolLines(int length) : base(length) { }

        public BoolLines(int length, bool value) : base(length, value) { }

        public int CountValue(bool value) {
            return CountValue(0, value) + CountValue(1, value);
        }

        public int CountValue(int lineI, bool value) {
            int counter = 0;
            int length = LineLength;

            for (int n = 0; n < length; n++) {
                if (m_array[lineI][n] == value) {
                    counter++;
                }
            }

            return counter;
        }
    }

    public class IntLines : CombineArray<int> {
        public IntLines(int length) : base(length) { }

        public IntLines(int length, int value) : base(length, value) { }

        /// <summary>
        /// Leaves both lines null until they are assigned through the indexer or A and B.
        /// </summary>
        public IntLines() { }
    }

    public class AnalizeStateLines : CombineArray<eAnalizeState> {
        public AnalizeStateLines(int length) : base(length) { }

        public AnalizeStateLines(int length, eAnalizeState value) : base(length, value) { }

        public AnalizeStateLines(eAnalizeState[][] orgLines) : base(orgLines) { }
    }
}
