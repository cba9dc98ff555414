/*
 * A Windows Forms button that shows one gate (MdGate) slot: it draws the gate's connection icon
 * and alias itself, or a grey "Empty" label when no gate is set, and turns mouse presses into
 * click or hold actions. OnMouseDown records the pressed button and starts a one-second timer. If
 * OnMouseUp comes first the press is a click; otherwise OnMouseHold runs the hold action.
 * Whichever runs first resets mouse_btn_, so the other does nothing. Every change of the shown
 * gate goes through GateUpdate, which stores it, rebuilds the tooltip and repaints, and handlers
 * on the shared ContGate instance keep the button in step when gates are updated or destroyed
 * elsewhere.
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
    sealed class GateButton : Button
    {
        /// <summary>
        /// Milliseconds a button must stay down before the press counts as a hold instead of a
        /// click; also reused as the tooltip reshow delay.
        /// </summary>
        const int MOUSE_HOLD_TIME = 1000;

        /// <summary>
        /// Button of the press in progress, or None once a click or hold has been handled; both the
        /// up handler and the timer check it so one press triggers one action.
        /// </summary>
        MouseButtons mouse_btn_;

        /// <summary>
        /// Gate shown by this button, null for an empty slot; it is assigned only in GateUpdate.
        /// </summary>
        MdGate gate_;

        /// <summary>
        /// These GDI objects are created per button and disposed in OnDisposed.
        /// </summary>
        readonly Font DRAW_FONT = new Font("Courier New", 9);
        readonly Brush DRAW_BRUSH_EXIST = new SolidBrush(Color.Black);
        readonly Brush DRAW_BRUSH_EMPTY = new SolidBrush(Color.Gray);

        /// <summary>
        /// Pixel gap around the status icon and between the icon and the text in GateButton_Paint.
        /// </summary>
        readonly int DRAW_IMAGE_SPACE = 5;

        ToolTip tooltip_ = new ToolTip();

        /// <summary>
        /// A Windows Forms timer, so OnMouseHold runs on the UI thread and can call Invalidate and
        /// the dialogs directly.
        /// </summary>
        Timer mouse_timer_ = new Timer();

        public GateButton()
            : base()
        {
            // The icon and alias are drawn in this Paint handler; the button's own Text is never
            // set here.
            Paint += GateButton_Paint;

            mouse_timer_.Interval = MOUSE_HOLD_TIME;
            mouse_timer_.Tick += OnMouseHold;

            // The shared instance keeps a reference to this button through these handlers until
            // OnDisposed removes them.
            ContGate.Instance.Updated += OnGateUpdate;
            ContGate.Instance.Destroyed += OnGateDestroy;

            Disposed += OnDisposed;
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
            // Without these removals ContGate.Instance would keep calling OnGateUpdate and
            // OnGateDestroy on the disposed button.
            ContGate.Instance.Updated -= OnGateUpdate;
            ContGate.Instance.Destroyed -= OnGateDestroy;

            mouse_timer_.Dispose();
            tooltip_.Dispose();
            DRAW_FONT.Dispose();
            DRAW_BRUSH_EXIST.Dispose();
            DRAW_BRUSH_EMPTY.Dispose();
        }


        /// <summary>
        /// The setter goes through GateUpdate, so assigning a gate or null also refreshes the
        /// tooltip and repaints.
        /// </summary>
        public MdGate SelectedGate
        {
            get
            {
                return gate_;
            }
            set
            {
                GateUpdate(value);
            }
        }

        void GateButton_Paint(object sender, PaintEventArgs e)
        {
            // Both helpers handle null: the image is then null and the text is "Empty", and the
            // else branch below draws only that text, centred and grey.
            Image image = LoadStatusImage(gate_);
            string text = LoadStatusText(gate_);

            if (gate_ != null) 
            {
                Rectangle img_rect = new Rectangle();
                Rectangle str_rect = new Rectangle();
                StringFormat alignment = new StringFormat();

                // The icon is a square inset 5 px from the client rectangle; for a button 30 px
                // high the side is 30-2*5=20.
                img_rect.X = ClientRectangle.X + DRAW_IMAGE_SPACE;
                img_rect.Y = ClientRectangle.Y + DRAW_IMAGE_SPACE;
                img_rect.Width = ClientRectangle.Height - DRAW_IMAGE_SPACE * 2;
                img_rect.Height = img_rect.Width;

                str_rect.X = img_rect.Right + DRAW_IMAGE_SPACE;
                str_rect.Y = ClientRectangle.Y;
                // The text area starts right of the icon; for a 120x30 button the icon is 20 px at
                // x=5, so the text starts at 25+5=30 with width 120-20-5=95.
                str_rect.Width = ClientRectangle.Width - img_rect.Width - DRAW_IMAGE_SPACE;
                str_rect.Height = ClientRectangle.Height;

                alignment.Alignment = StringAlignment.Near;
                alignment.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawImage(image, img_rect);
                e.Graphics.DrawString(text, DRAW_FONT, DRAW_BRUSH_EXIST, str_rect, alignment);
                alignment.Dispose();
            }
            else
            {
                StringFormat alignment = new StringFormat();

                alignment.Alignment = StringAlignment.Center;
                alignment.LineAlignment = StringAlignment.Center;

                e.Graphics.DrawString(text, DRAW_FONT, DRAW_BRUSH_EMPTY, ClientRectangle, alignment);
                alignment.Dispose();
            }
        }

        string LoadStatusText(MdGate gate)
        {
            string ret = "";

            if (gate != null)
            {
                ret = gate.Alias;
            }
            else
            {
                ret = "Empty";
            }

            return ret;
        }

        Image LoadStatusImage(MdGate gate)
        {
            Image image = null;

            if (gate != null)
            {
                // Three states: requested and connected gives connect_on; exactly one of the two,
                // such as requested but not yet connected, gives connect_busy; neither gives
                // connect_off.
                if (gate.ConnectReq && gate.ConnectState)
                {
                    image = Res.connect_on;
                }
                else if (gate.ConnectReq || gate.ConnectState)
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

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouse_btn_ = e.Button;

            // Stop then Start restarts the hold countdown from zero for every new press.
            mouse_timer_.Stop();
            mouse_timer_.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // None here means the timer already handled this press as a hold, so the release does
            // nothing more.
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

            // Stopped so the hold action runs once per press instead of on every tick.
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
                // With a gate present, a left click flips the connect request, and the icon then
                // follows ConnectReq and ConnectState.
                gate_.ConnectReq = !gate_.ConnectReq;
            }
            else
            {
                // For an empty slot, the editor is opened for a new gate and its return value
                // becomes the shown gate.
                GateUpdate(ContChrome.Instance.OpenGateEditor(null));
            }

            Invalidate();
        }

        void OnRButtonClick()
        {
            // Opens the editor on the current gate, or on null when the slot is empty, and shows
            // whatever it returns.
            GateUpdate(ContChrome.Instance.OpenGateEditor(gate_));
        }

        void OnMButtonClick()
        {
        }

        void OnLButtonHold()
        {
        }

        void OnRButtonHold()
        {
            // The && skips the dialog when the slot is empty; the gate is disposed only if the
            // user confirms.
            if (gate_ != null && ConfirmGateRemove(gate_))
            {
                gate_.Dispose();

                GateUpdate(null);
            }
        }

        void OnMButtonHold()
        {
        }

        void OnGateUpdate(MdGate gate)
        {
            // ContGate events arrive for every gate, so only the one this button shows is acted
            // on.
            if (gate_ == gate)
            {
                GateUpdate(gate);
            }
        }

        void OnGateDestroy(MdGate gate)
        {
            if (gate_ == gate)
            {
                GateUpdate(null);
            }
        }

        void GateUpdate(MdGate gate)
        {
            gate_ = gate;

            // The tooltip is rebuilt on each change because it contains the gate's driver and
            // property text.
            tooltip_.SetToolTip(this, LoadToolTipText(gate_));

            Invalidate();
        }

        string LoadToolTipText(MdGate gate)
        {
            // Gives the driver text, the property text and the localized hint on separate lines,
            // or only the empty-slot hint when gate is null.
            StringBuilder text = new StringBuilder();

            if (gate != null)
            {
                text.AppendLine(gate.DeviceDriverText);
                text.AppendLine(gate.DevicePropertyText);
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
            // Null needs no confirmation; the one caller here already checks for null first.
            if (gate == null)
                return true;

            StringBuilder text = new StringBuilder();

            text.AppendLine(gate.Alias);
            text.AppendLine(gate.DeviceDriverText);
            text.AppendLine(gate.DevicePropertyText);
            text.AppendLine();
            text.AppendLine(ContLocale.Instance.Language.MsgText_Confirm_GateRemove);

            // The dialog lists alias, driver and property text, then a blank line and the
            // localized question, and its answer decides the removal.
            return ContChrome.Instance.MessageBox_Confirm(text.ToString());
        }
    }
}
