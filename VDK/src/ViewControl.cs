using System.Collections.Generic;
using SDK.Packets;

namespace VDK
{
    /// <summary>
    /// The control of one view; it draws the packets handed to it with the settings of its
    /// ViewProperty.
    /// </summary>
    public class ViewControl : System.Windows.Forms.UserControl
    {
        private ViewProperty viewp_;

        public ViewControl(ViewProperty viewp)
        {
            this.viewp_ = viewp;
        }

        /// <summary>
        /// Null when the property is not of the asked type.
        /// </summary>
        public T GetProperty<T>() where T : ViewProperty
        {
            return this.viewp_ as T;
        }

        /// <summary>
        /// The byte budget of the packets this view shows on a redraw.
        /// </summary>
        public virtual ulong PacketCapacitySize
        {
            get
            {
                return 0;
            }
        }

        public virtual void OnPacketInput(IEnumerable<PacketObject> packets)
        {
        }

        public virtual void OnScreenClear()
        {
        }
    }
}
