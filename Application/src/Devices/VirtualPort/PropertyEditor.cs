/*
 * User control for editing virtual port settings; its constructor only runs the designer setup.
 */
using System.Windows.Forms;
using DDK;

namespace Application.Devices.VirtualPort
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
