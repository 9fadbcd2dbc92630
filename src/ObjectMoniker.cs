using System.Runtime.InteropServices;

namespace CLUViz.NET
{
    //! The primitive kinds an object is drawn as.
    public enum ObjectMode
    {
        Points,
        Lines,
        LineStrip,
        LineLoop,
        Triangles,
        TriangleStrip,
        TriangleFan,
        Quads,
        QuadStrip,
        Polygon
    }

    //! One element of an object; the bUse... flags of its ObjectMoniker tell which parts are used.
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct SObjectElement
    {
        /// <summary>
        /// Fixed buffers inline the arrays, so with sequential layout one element is 14 floats plus
        /// an int, which is 60 bytes with no padding.
        /// </summary>
        public fixed float pfVertex[3];
        public fixed float pfTexture[3];
        public fixed float pfNormal[3];
        public fixed float pfColor[4];
        public float fFogZ;
        public int iEdge;
    }

    public class ObjectMoniker
    {
        public ObjectMode eMode;
        /// <summary>
        /// iCount is the number of elements that pxData points to.
        /// </summary>
        public int iCount;
        /// <summary>
        /// This class neither allocates nor frees the memory behind pxData.
        /// </summary>
        unsafe public SObjectElement* pxData;
        public bool bUseVertex;
        public bool bUseTexture;
        public bool bUseNormal;
        public bool bUseColor;
        public bool bUseFogZ;
        public bool bUseEdge;
    }
}
