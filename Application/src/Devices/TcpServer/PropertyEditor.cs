/*
 * User control for editing TCP server settings; its constructor only runs the designer setup.
 */
using System.Windows.Forms;
using DDK;

namespace Application.Devices.TcpServer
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
