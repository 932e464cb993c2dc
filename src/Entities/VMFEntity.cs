using System;
using System.Drawing;
using System.Windows.Forms;

namespace NMRObjective.Entities
{
    /// <summary>
    /// The 70 by 70 box that stands for one map entity on the workspace panel. Its mouse events go
    /// to the form, and a left drag moves it, and the other selected boxes, within the panel.
    /// </summary>
    public partial class VMFEntity : UserControl
    {
        private ObjectiveForm m_Form;
        private string m_szName;
        private int m_iEntityId;
        private bool m_bIsSelected;
        private bool m_bDragging;
        /// <summary>
        /// Pointer at the press, relative to the pressed box, and this box's position then.
        /// </summary>
        private Point m_DragStartPoint;
        private Point m_DragStartPosition;
        /// <summary>
        /// The pressed box's position at the first move of the drag, before anything moved.
        /// </summary>
        private Point? m_DragSourcePosition;

        public VMFEntity(ObjectiveForm form)
        {
            InitializeComponent();
            m_Form = form;
        }

        public string getName()
        {
            return m_szName;
        }

        public void setName(string name)
        {
            m_szName = name;
            nameLabel.Text = name;
        }

        public int getEntityId()
        {
            return m_iEntityId;
        }

        public void setEntityId(int id)
        {
            m_iEntityId = id;
        }

        public Point getPosition()
        {
            return Location;
        }

        public void setPosition(int x, int y)
        {
            Location = new Point(x, y);
        }

        public bool isSelected()
        {
            return m_bIsSelected;
        }

        public void setIsSelected(bool selected)
        {
            m_bIsSelected = selected;
            Invalidate();
        }

        public void BeginDrag(MouseEventArgs e)
        {
            m_bDragging = true;
            m_DragStartPoint = e.Location;
            m_DragStartPosition = Location;
            m_DragSourcePosition = null;
        }

        public void EndDrag()
        {
            m_bDragging = false;
        }

        /// <summary>
        /// e is relative to the pressed box (sender), which may itself have moved since the drag
        /// began, so the pointer's movement is taken in the panel's coordinates.
        /// </summary>
        public void Objective_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_bDragging)
                return;

            Control source = sender as Control;
            if (m_DragSourcePosition == null)
                m_DragSourcePosition = source.Location;

            int x = m_DragStartPosition.X + e.X + source.Left - m_DragSourcePosition.Value.X - m_DragStartPoint.X;
            int y = m_DragStartPosition.Y + e.Y + source.Top - m_DragSourcePosition.Value.Y - m_DragStartPoint.Y;
            x = Math.Max(0, Math.Min(x, Parent.ClientSize.Width - Width));
            y = Math.Max(0, Math.Min(y, Parent.ClientSize.Height - Height));

            Point oldPosition = Location;
            if (oldPosition.X != x || oldPosition.Y != y)
            {
                setPosition(x, y);
                m_Form.EntityPostMove(this, oldPosition);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_bIsSelected)
            {
                using (Pen pen = new Pen(Color.Black, 3))
                {
                    e.Graphics.DrawRectangle(pen, 1, 1, ClientSize.Width - 3, ClientSize.Height - 3);
                }
            }
        }

        internal void VMFEntity_MouseDown(object sender, MouseEventArgs e)
        {
            m_Form.Objective_MouseDown(this, e);
            if (e.Button == MouseButtons.Left)
                BeginDrag(e);
        }

        internal void VMFEntity_MouseMove(object sender, MouseEventArgs e)
        {
            m_Form.Objective_MouseMove(this, e);
            Objective_MouseMove(this, e);
        }

        internal void VMFEntity_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                EndDrag();
            m_Form.Objective_MouseUp(this, e);
        }

        /// <summary>
        /// A label on the box passes its mouse events on as the box's own, in box coordinates.
        /// </summary>
        private static MouseEventArgs ToBox(object label, MouseEventArgs e)
        {
            Control control = (Control)label;
            return new MouseEventArgs(e.Button, e.Clicks, e.X + control.Left, e.Y + control.Top, e.Delta);
        }

        private void Label_MouseDown(object sender, MouseEventArgs e)
        {
            VMFEntity_MouseDown(this, ToBox(sender, e));
        }

        private void Label_MouseMove(object sender, MouseEventArgs e)
        {
            VMFEntity_MouseMove(this, ToBox(sender, e));
        }

        private void Label_MouseUp(object sender, MouseEventArgs e)
        {
            VMFEntity_MouseUp(this, ToBox(sender, e));
        }
    }
}
