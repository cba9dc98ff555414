/*
 * A tool strip version of the gate slot: instead of drawing itself, it sets the ToolStripButton's
 * Text, Image, alignment, colour and ToolTipText in ViewUpdate after each change of gate_. Mouse
 * presses are split into click and hold actions by a one-second timer and the mouse_btn_ field.
 * The first of OnMouseUp or OnMouseHold to run resets that field to None, which stops the second
 * one from acting. Handlers on ContGate.Instance refresh the view when the shown gate is updated
 * and empty the slot when it is destroyed, and OnDisposed removes them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Application.Controllers;
using Application.Modules;
using SDK.General;

using Res = Application.Setup.Resource;

namespace Application.Controls
{
    sealed class GateController : ToolStripButton
    {
        const int MOUSE_HOLD_TIME = 1000;

        /// <summary>
        /// Button of the press in progress, or None once a click or hold has been handled.
        /// </summary>
        MouseButtons mouse_btn_;

        MdGate gate_;

        ToolTip tooltip_ = new ToolTip();

        Timer mouse_timer_ = new Timer();

        public GateController() : base()
        {
            // The automatic tooltip, which would repeat Text, is off; ViewUpdate sets ToolTipText
            // explicitly.
            AutoToolTip = false;
            // Keeps the current point size but switches to a monospaced face.
            Font = new Font("Courier New", Font.SizeInPoints);
            ImageAlign = ContentAlignment.MiddleLeft;

            mouse_timer_.Interval = MOUSE_HOLD_TIME;
            mouse_timer_.Tick += OnMouseHold;

            // These are handlers on a shared instance, and OnDisposed removes them.
            ContGate.Instance.Updated += OnGateUpdate;
            ContGate.Instance.Destroyed += OnGateDestroy;

            Disposed += OnDisposed;

            // Run once here so a new control shows the grey Empty state before any gate is
            // assigned.
            ViewUpdate();
        }

        void InitializeToolTip()
        {
            tooltip_.InitialDelay = 2000;
            tooltip_.ReshowDelay = MOUSE_HOLD_TIME;
            tooltip_.AutoPopDelay = 10000;
            tooltip_.ShowAlways = true;
        }

        void OnDisposed(object sender, EventArgs e)
        {
            ContGate.Instance.Updated -= OnGateUpdate;
            ContGate.Instance.Destroyed -= OnGateDestroy;

            mouse_timer_.Dispose();
        }


        /// <summary>
        /// The setter writes gate_ directly and then calls ViewUpdate to refresh text, image and
        /// tooltip.
        /// </summary>
        public MdGate SelectedGate
        {
            get
            {
                return gate_;
            }
            set
            {
                gate_ = value;

                ViewUpdate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouse_btn_ = e.Button;

            // Stop then Start restarts the hold countdown for each new press.
            mouse_timer_.Stop();
            mouse_timer_.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // None means the hold timer already handled this press.
            if (mouse_btn_ == MouseButtons.None)
                return;

            mouse_timer_.Stop();

            switch (mouse_btn_)
            {
            case MouseButtons.Left:
                OnLButtonClick();
                break;

            case MouseButtons.Right:
                OnRButtonClick();
                break;

            case MouseButtons.Middle:
                OnMButtonClick();
                break;
            }

            mouse_btn_ = MouseButtons.None;
        }

        void OnMouseHold(object sender, EventArgs e)
        {
            if (mouse_btn_ == MouseButtons.None)
                return;

            // Stopped so a held button triggers the hold action only once.
            mouse_timer_.Stop();

            switch (mouse_btn_)
            {
            case MouseButtons.Left:
                OnLButtonHold();
                break;

            case MouseButtons.Right:
                OnRButtonHold();
                break;

            case MouseButtons.Middle:
                OnMButtonHold();
                break;
            }

            mouse_btn_ = MouseButtons.None;
        }

        void OnLButtonClick()
        {
            if (gate_ != null)
            {
                gate_.ConnectReq = !gate_.ConnectReq;
            }
            else
            {
                // For an empty slot, the editor's return value becomes the shown gate.
                gate_ = ContChrome.Instance.OpenGateEditor(null);
            }

            ViewUpdate();
        }

        void OnRButtonClick()
        {
            // Replaces gate_ with whatever the editor returns for the current gate, or for a new
            // one when the slot is empty.
            gate_ = ContChrome.Instance.OpenGateEditor(gate_);

            ViewUpdate();
        }

        void OnMButtonClick()
        {
        }

        void OnLButtonHold()
        {
        }

        void OnRButtonHold()
        {
            // gate_ is left as it is here; only OnGateDestroy or the SelectedGate setter set it to
            // null.
            if (gate_ != null && ConfirmGateRemove(gate_))
                gate_.Dispose();
        }

        void OnMButtonHold()
        {
        }

        void OnGateUpdate(MdGate gate)
        {
            if (gate_ == gate)
            {
                ViewUpdate();
            }
        }

        void OnGateDestroy(MdGate gate)
        {
            if (gate_ == gate)
            {
                // Cleared before the refresh so ViewUpdate shows the Empty state.
                gate_ = null;
                
                ViewUpdate();
            }
        }

        /// <summary>
        /// When a gate is set, shows its alias left-aligned in black; when null, shows "Empty"
        /// centred in grey. The image and tooltip are refreshed in both cases.
        /// </summary>
        void ViewUpdate()
        {
            if (gate_ != null)
            {
                Text = gate_.Alias;
                TextAlign = ContentAlignment.MiddleLeft;
                ForeColor = Color.Black;
            }
            else
            {
                Text = "Empty";
                TextAlign = ContentAlignment.MiddleCenter;
                ForeColor = Color.Gray;
            }

            Image = LoadStatusImage(gate_);
            ToolTipText = LoadToolTipText(gate_);
        }

        Image LoadStatusImage(MdGate gate)
        {
            Image image = null;

            // Same three states as GateButton: both flags give connect_on, one flag gives
            // connect_busy, neither gives connect_off.
            if (gate_ != null) 
            {
                if (gate_.ConnectReq && gate_.ConnectState)
                {
                    image = Res.connect_on;
                }
                else if (gate_.ConnectReq || gate_.ConnectState)
                {
                    image = Res.connect_busy;
                }
                else
                {
                    image = Res.connect_off;
                }
            }

            return image;
        }

        string LoadToolTipText(MdGate gate)
        {
            // Driver text, property text and hint go on separate lines, or only the empty-slot
            // hint when there is no gate.
            StringBuilder text = new StringBuilder();

            if (gate != null)
            {
                text.AppendLine(gate_.DeviceDriverText);
                text.AppendLine(gate_.DevicePropertyText);
                text.AppendLine(ContLocale.Instance.Language.TipText_GateC_Exist);
            }
            else
            {
                text.AppendLine(ContLocale.Instance.Language.TipText_GateC_Empty);
            }

            return text.ToString();
        }

        bool ConfirmGateRemove(MdGate gate)
        {
            // Null needs no confirmation; OnRButtonHold checks for null before calling.
            if (gate == null)
                return true;

            StringBuilder text = new StringBuilder();

            text.AppendLine(gate.Alias);
            text.AppendLine(gate.DeviceDriverText);
            text.AppendLine(gate.DevicePropertyText);
            text.AppendLine();
            text.AppendLine(ContLocale.Instance.Language.MsgText_Confirm_GateRemove);

            return ContChrome.Instance.MessageBox_Confirm(text.ToString());
        }
    }
}
