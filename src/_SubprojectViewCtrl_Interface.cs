using System.Windows.Forms;
using System.Runtime.Remoting;

namespace CLUViz.NET
{
    public class ObjectMoniker
    {
        public ObjectMode eMode;
        public int iCount;
        unsafe public SObjectElement* pxData;
        public bool bUseVertex;
        public bool bUseTexture;
        public bool bUseNormal;
        public bool bUseColor;
        public bool bUseFogZ;
        public bool bUseEdge;
    }
}
