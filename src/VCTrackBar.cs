/*
 * A vertical slider whose round thumb springs back to the middle. A left-button drag that starts
 * on the thumb maps the pointer's height to a value from MaxValue at the top to MinValue at the
 * bottom and raises SelectedValueChanged with the value and a -1 to 1 form of it. Releasing the
 * button returns the value to the midpoint, raising the event again. UpdateElements recomputes the
 * thumb and track rectangles from size, limits and _selectedValue, so every change to those is
 * followed by a call to it and a repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace VmsCommandline
{
    public class VCTrackBar : Control
    {
        /// <summary>
        /// Backing delegate for the SelectedValueChanged event.
        /// </summary>
        private event EventHandler<SelectedValueEventArgs> onSelectedValueChanged;
        /// <summary>
        /// True while a drag that began on the thumb is under way; the thumb is then drawn white
        /// with a blue outline.
        /// </summary>
        private bool _zooming;
        /// <summary>
        /// Starts at 0, the midpoint of the default limits.
        /// </summary>
        private int _selectedValue;
        private Rectangle _thumbRectangle;
        private Rectangle _trackRectangle;

        [Browsable(true)]
        [Category("Data")]
        [DefaultValue(100)]
        public int MaxValue
        {
            get
            {
                return _maxValue;
            }

            set
            {
                if (value != _maxValue)
                {
                    _maxValue = value;
                    UpdateElements();
                    Invalidate();
                }
            }
        }

        [Browsable(true)]
        [Category("Data")]
        [DefaultValue(-100)]
        public int MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                if (value != _minValue)
                {
                    _minValue = value;
                    UpdateElements();
                    Invalidate();
                }
            }
        }

        private int _maxValue = 100;
        private int _minValue = -100;

        public VCTrackBar()
        {
            DoubleBuffered = true;

            Resize += new EventHandler(VCTrackBar_Resize);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.White, _trackRectangle);
            if (_zooming == true)
            {
                e.Graphics.FillEllipse(Brushes.White, _thumbRectangle);
                e.Graphics.DrawEllipse(Pens.Blue, _thumbRectangle);
            }
            else
            {
                e.Graphics.FillEllipse(Enabled == true ? Brushes.Blue : Brushes.Gray, _thumbRectangle);
            }
        }

        private void VCTrackBar_Resize(object sender, EventArgs e)
        {
            UpdateElements();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The test uses the thumb's bounding square, so its corners outside the circle also
            // start a drag.
            if (e.Button == MouseButtons.Left && _thumbRectangle.Contains(e.Location))
            {
                _zooming = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_zooming == true && e.Button == MouseButtons.Left)
            {
                // Snaps to the integer midpoint: -100 to 100 gives 0, and 0 to 9 gives 4.
                UpdateSelectedValue((_maxValue + _minValue) / 2, true);
                UpdateElements();

                _zooming = false;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_zooming == true && e.Button == MouseButtons.Left)
            {
                var selectedValue = _selectedValue;
                // The thumb is Width pixels tall, so the top and bottom half-thumb zones pin the
                // value to a limit and the Height - Width pixels between them scale linearly.
                // Example: Width 20, Height 220 and limits -100 to 100 give 50 at Y = 60. When
                // Height equals Width the value is kept, which avoids dividing by zero.
                if (e.Location.Y <= Width / 2)
                {
                    selectedValue = _maxValue;
                }
                else if (e.Location.Y >= Height - Width / 2)
                {
                    selectedValue = _minValue;
                }
                else
                {
                    if (Height != Width)
                    {
                        selectedValue = _maxValue - (e.Location.Y - Width / 2) * (_maxValue - _minValue) / (Height - Width);
                    }
                }

                UpdateSelectedValue(selectedValue, false);
                UpdateElements();

                Invalidate();
            }
        }

        private void UpdateSelectedValue(int selectedValue, bool forceEvent)
        {
            // The event is raised only when the value actually changes.
            if (_selectedValue != selectedValue)
            {
                _selectedValue = selectedValue;

                // send notification
                SelectedValueEventArgs args = new SelectedValueEventArgs();
                // Example: a value of 50 with limits -100 to 100 gives 2 * 50 / 200 = 0.5.
                args.Value = selectedValue;
                // Equal limits give 0 instead of dividing by zero. The value is taken from the
                // midpoint that the thumb rests on, so the rest gives 0.
                args.NormalisedValue = (_maxValue - _minValue == 0) ? 0 : 2f * (selectedValue - (_maxValue + _minValue) / 2) / (_maxValue - _minValue);

                OnSelectedValueChanged(args);
            }
        }

        /// <summary>
        /// The thumb is a square of side Width whose top runs from 0 at MaxValue to Height - Width
        /// at MinValue; with Width 20, Height 220 and value 50 it sits at Y = 50. Equal limits
        /// leave Y where it was. The track is a fifth of the width and centred, so width 20 gives a
        /// 4-pixel bar at X = 8.
        /// </summary>
        private void UpdateElements()
        {
            // Update thumb rectangle

            _thumbRectangle.Width = Width;
            _thumbRectangle.Height = _thumbRectangle.Width;
            _thumbRectangle.X = 0;

            if (_maxValue != _minValue)
            {
                _thumbRectangle.Y = (Height - Width) * (_maxValue - _selectedValue) /
                    (_maxValue - _minValue);
            }

            // Update track rectangle

            _trackRectangle.Width = Width / 5;
            _trackRectangle.Height = Height;
            _trackRectangle.X = Width * 4 / 10;
            _trackRectangle.Y = 0;
        }

        protected virtual void OnSelectedValueChanged(SelectedValueEventArgs e)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave a null to invoke.
            var handler = onSelectedValueChanged;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Explicit accessors store handlers in the private delegate that OnSelectedValueChanged
        /// invokes.
        /// </summary>
        public event EventHandler<SelectedValueEventArgs> SelectedValueChanged
        {
            add
            {
                onSelectedValueChanged += value;
            }

            remove
            {
                onSelectedValueChanged -= value;
            }
        }
    }
}
