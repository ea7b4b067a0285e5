using UnityEngine;
using UnityEngine.UI;

namespace Selvevo.UI
{
    /// <summary>
    /// 
    /// UIEmptyGraphic class - an empty UI graphic component that does not draw a mesh.
    /// 
    /// Useful in making non-paintable UI graphics interactive and / or give the ability
    /// to hold other Unity UI.Image references inside via its 'material' field.
    /// 
    /// <xref cref="https://forum.unity.com/threads/is-there-a-blank-ui-image-to-use-as-a-container.690710/#post-4854857">https://forum.unity.com/threads/is-there-a-blank-ui-image-to-use-as-a-container.690710/#post-4854857</xref>
    /// 
    /// </summary>
    public sealed class UIEmptyGraphic : Graphic
    {
        /// <summary>
        /// An empty mesh draws nothing, but the Graphic can still be a raycast target for UI input.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
