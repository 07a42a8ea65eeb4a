/*
 * Stores four integers given at construction: a width, a height, and two maximum number counts for
 * the H and V directions. They are exposed through read-only properties, with no validation.
 */
using Analize.Combine;
using Analize.Single;

namespace Analize {
    public class QuizSize {
        private int m_sizeX;
        private int m_sizeY;
        private int m_maxNumberNumH;
        private int m_maxNumberNumV;

        public QuizSize(int sizeX, int sizeY, int maxNumberNumH, int maxNumberNumV) {
            m_sizeX = sizeX;
            m_sizeY = sizeY;
            m_maxNumberNumH = maxNumberNumH;
            m_maxNumberNumV = maxNumberNumV;
        }

        public int Width {
            get { return m_sizeX; }
        }

        public int Height {
            get { return m_sizeY; }
        }

        public int maxNumberNumV {
            get { return m_maxNumberNumV; }
        }

        public int maxNumberNumH {
            get { return m_maxNumberNumH; }
        }
    }
}
