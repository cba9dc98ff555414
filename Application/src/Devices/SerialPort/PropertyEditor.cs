/*
 * User control for editing serial port settings; its constructor only runs the designer setup.
 */
using System.IO.Ports;
using System.Windows.Forms;
using DDK;

namespace Application.Devices.SerialPort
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
