/*
 * Supplies a vertex struct's fixed-function format and its declaration elements to the line
 * buffers.
 */
using Microsoft.DirectX.Direct3D;

namespace vttImportMorph
{
    public interface IVartexForm
    {
        VertexFormats Format { get; }
        VertexElement[] Elem { get; }
    }
}
