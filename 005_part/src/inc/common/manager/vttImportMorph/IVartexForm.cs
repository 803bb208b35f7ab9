using Microsoft.DirectX.Direct3D;

namespace vttImportMorph
{
    public interface IVartexForm
    {
        VertexFormats Fromat { get; }
        VertexElement[] Elem { get; }
    }
}
