/*
 * User control for editing UDP settings; its constructor only runs the designer setup.
 */
using System.Windows.Forms;
using DDK;

namespace Application.Devices.Udp
{
    public partial class PropertyEditor : UserControl
    {
        public PropertyEditor(DeviceProperty devp)
            : base()
        {
            InitializeComponent();
        }
    }
}
