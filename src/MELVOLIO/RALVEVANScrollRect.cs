/*
 * The scroll rect of UIListHorizontalLayout.
 */
using UnityEngine.UI;

namespace MELVOLIO
{
    public class RALVEVANScrollRect : ScrollRect
    {
    }
}
