/*
 * Base type for per-view settings, copied through a utility clone.
 */
namespace VDK
{
    public class ViewProperty
    {
        public ViewProperty()
        {
        }

        public virtual ViewProperty Clone()
        {
            return SDK.General.ClassUtil.Clone<ViewProperty>(this);
        }
    }
}
