/*
 * Edits the link graph of a VMF map's objectives in a Windows Forms window. OpenMap parses the
 * file through VMFParser, fills the objective, anti-objective and extraction-zone dictionaries,
 * and places objective and extraction-zone controls on workspacePanel. It then loads saved links
 * from a .nmos file beside the map. Entities report their mouse events back through the public
 * handlers: left clicks select and drag, and right drags from an objective create directed links
 * in m_EntityLinks, refusing any that would close a cycle. Links are drawn onto a fresh
 * panel-sized bitmap that is copied onto the panel, and they are erased by drawing them again in
 * the panel's background colour; saving writes the .nmos settings first and then the objectives
 * into the map directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using NMRObjective.Entities;
using NMRObjective.MapLoading;

namespace NMRObjective
{
    public partial class ObjectiveForm : Form
    {
        #region Private Member Variables
        /// <summary>
        /// File name without its folder, shown in the title and passed to SaveObjectives together
        /// with the map directory.
        /// </summary>
        private string m_szFileName;
        /// <summary>
        /// Path of the .nmos settings file beside the open map; it stays null until a map has
        /// opened.
        /// </summary>
        private string m_szSettingsFile;
        /// <summary>
        /// Whether Ctrl is held, kept by the form's key handlers; Ctrl-clicks add entities to the
        /// selection or remove them from it.
        /// </summary>
        private bool m_bCtrlDown;
        /// <summary>
        /// Set by edits and cleared only by a successful save; FormClosing offers to save while it
        /// is set.
        /// </summary>
        internal bool m_bIsDirty;
        /// <summary>
        /// Objective on which a right-button link began; it is null when no link is in progress.
        /// </summary>
        private VMFEntity m_StartLinkEntity;
        /// <summary>
        /// Endpoints of the last rubber-band line drawn, kept so that the next redraw can erase
        /// exactly that line.
        /// </summary>
        private Point[] m_PreviousDynamicPoints = new Point[2];
        /// <summary>
        /// Currently selected entities, in the order they were selected.
        /// </summary>
        private IList<VMFEntity> m_SelectedEntities;
        /// <summary>
        /// Objectives keyed by name; Quick Info uses the same key to find an objective's
        /// description.
        /// </summary>
        private IDictionary<string, VMFEntity> m_Objectives;
        private IDictionary<string, VMFEntity> m_AntiObjectives;
        private IDictionary<string, VMFEntity> m_ExtractionZones;
        /// <summary>
        /// Directed links: each key maps to the entities it links to, and a new link is refused if
        /// it would close a cycle.
        /// </summary>
        internal IDictionary<VMFEntity, IList<VMFEntity>> m_EntityLinks;
        /// <summary>
        /// Panel-coordinate point of the last left press on an entity, compared on release to tell
        /// a click from a drag.
        /// </summary>
        private Point m_BeginDragPoint;
        /// <summary>
        /// Panel-coordinate cursor position that ends the rubber-band line while a link is being
        /// made.
        /// </summary>
        private Point m_MousePosition;
        #endregion

        #region Constructor / Event Handlers
        /// <summary>
        /// Builds the controls and asks for the map directory on a first run, then creates the
        /// empty dictionaries and selection list before handing this form to VMFParser.
        /// </summary>
        public ObjectiveForm()
        {
            InitializeComponent();

            // An empty OutputDirectory setting is taken as a first run; the user may cancel the
            // folder dialog, which leaves the setting empty until the next start.
            if (Properties.Settings.Default.OutputDirectory.Equals(""))
            {
                MessageBox.Show("It seems this is the first time you've run the objective tool.\n"
                    + "Please select the directory where your NMRiH maps are stored."
                + "\n(i.e. SteamApps\\SourceMods\\NMRiH\\bin)");
                HandleChangeMapDirectory();
                this.Focus();
            }

            m_Objectives = new Dictionary<string, VMFEntity>();
            m_AntiObjectives = new Dictionary<string, VMFEntity>();
            m_ExtractionZones = new Dictionary<string, VMFEntity>();
            m_EntityLinks = new Dictionary<VMFEntity, IList<VMFEntity>>();
            m_SelectedEntities = new List<VMFEntity>();

            VMFParser.SetObjectiveForm(this);
        }

        private void mapBrowseButton_Click(object sender, EventArgs e)
        {
            HandleChangeMapDirectory();
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the current map and its links untouched.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                OpenMap(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Opens the map that the open dialog named.
        /// </summary>
        internal void OpenMap(string fileName)
        {
            // The file name without its folder is used in the title and passed to SaveObjectives.
            m_szFileName = Path.GetFileName(fileName);

            // The dictionaries are passed by ref, so the parser may replace them as well as fill
            // them; if parsing fails, the workspace controls and links here are left as they were.
            if (VMFParser.ParseVMF(fileName, ref m_Objectives, ref m_AntiObjectives, ref m_ExtractionZones))
            {
                // Links refer to the old entity controls, so they are dropped before the new map's
                // controls are added.
                m_EntityLinks.Clear();
                // The old boxes go with their selection and Quick Info; clearing it is no change.
                bool isDirty = m_bIsDirty;
                // A simulated left press on the empty panel reuses its handler to deselect
                // everything; blanking the description box there can raise TextChanged, which sets
                // m_bIsDirty, hence the save and restore around the call.
                workspacePanel_MouseDown(this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                m_bIsDirty = isDirty;
                unlinkButton.Enabled = false;
                // Disposing a control removes it from its parent's Controls collection, so the
                // loop walks a copied array instead of the live collection.
                foreach (Control control in workspacePanel.Controls.Cast<Control>().ToArray())
                {
                    control.Dispose();
                }
                workspacePanel.Controls.Clear();
                // Saving becomes possible only once a map has loaded, because m_szSettingsFile is
                // set just below.
                saveButton.Enabled = true;

                // Only objectives and extraction zones become controls; anti-objectives are only
                // looked up for the Quick Info panel.
                foreach (VMFEntity entity in m_Objectives.Values)
                {
                    workspacePanel.Controls.Add(entity);
                }

                foreach (VMFEntity entity in m_ExtractionZones.Values)
                {
                    workspacePanel.Controls.Add(entity);
                }

                // The settings file sits beside the map and takes the .nmos extension, so
                // maps\town.vmf gives maps\town.nmos.
                m_szSettingsFile = Path.ChangeExtension(fileName, ".nmos");
                // Saved links are restored only if LoadSettings succeeds; otherwise the map opens
                // with no links.
                if (ObjectiveSettingManager.LoadSettings(m_szSettingsFile, ref m_Objectives, ref m_ExtractionZones, ref m_EntityLinks))
                {
                    redrawLinks();
                }

                this.Text = "NMRiH Objective Tool :: " + m_szFileName;
            }
            else
            {
                MessageBox.Show("Failed to parse VMF file.");
            }
        }

        /// <summary>
        /// KeyPreview is set on the form, so Ctrl presses reach this handler even while a child
        /// control has focus.
        /// </summary>
        internal void ObjectiveForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                m_bCtrlDown = true;
            }
        }

        internal void ObjectiveForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                m_bCtrlDown = false;
            }
        }

        private void ObjectiveForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The map directory is stored before the unsaved-changes prompt, so it persists
            // whatever the user answers.
            Properties.Settings.Default.Save();

            if (m_bIsDirty)
            {
                // Answering No lets the form close without saving.
                DialogResult result = MessageBox.Show("Would you like to save your changes?", "Unsaved Changes", MessageBoxButtons.YesNoCancel);

                if (result == DialogResult.Yes)
                {
                    saveButton_Click(this, new System.EventArgs());
                    // A failed save leaves the form dirty, so it stays open with the changes.
                    e.Cancel = m_bIsDirty;
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// A left press on empty workspace deselects every entity and blanks the Quick Info panel;
        /// OpenMap also calls this handler with a synthetic left press.
        /// </summary>
        internal void workspacePanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                foreach (VMFEntity entity in m_SelectedEntities)
                {
                    entity.setIsSelected(false);
                }

                m_SelectedEntities.Clear();
                objNameLabelContent.Text = "";
                objDescriptionTextBox.Text = "";
                objDescriptionTextBox.Enabled = false;
                antiVisgroupLabelContent.Text = "";
            }
        }

        /// <summary>
        /// Any text change marks the form dirty, but the description is stored only when the name
        /// label holds a key of m_Objectives, so with nothing selected the empty label stores
        /// nothing.
        /// </summary>
        private void objDescriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            m_bIsDirty = true;
            if (!objNameLabelContent.Text.Equals("") && m_Objectives.ContainsKey(objNameLabelContent.Text))
            {
                (m_Objectives[objNameLabelContent.Text] as Objective).setObjectiveDescription(objDescriptionTextBox.Text);
            }
        }

        /// <summary>
        /// The sender here is the panel, so e.Location is already in panel coordinates and serves
        /// directly as the end of the rubber-band line.
        /// </summary>
        private void workspacePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_StartLinkEntity != null)
            {
                m_MousePosition = e.Location;

                redrawDynamicLine(false);
            }
        }

        /// <summary>
        /// Releasing the right button over empty panel cancels a link in progress and erases its
        /// rubber-band line, while a left release disables Unlink.
        /// </summary>
        private void workspacePanel_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                {
                    unlinkButton.Enabled = false;
                } break;

                case MouseButtons.Right:
                {
                    clearDynamicLine();
                    m_StartLinkEntity = null;
                } break;
            }
        }

        /// <summary>
        /// Links are first erased as they currently stand, then only links whose two ends are both
        /// selected are removed, in either direction, and the remaining links are drawn back.
        /// Example: with A→B and B→C and only A and B selected, A→B goes, but B→C stays because C
        /// is not selected.
        /// </summary>
        private void unlinkButton_Click(object sender, EventArgs e)
        {
            // Clear all the current links...
            clearLinks();

            // For each selected item, find and remove any links that connect those items...
            foreach (VMFEntity obj in m_SelectedEntities)
            {
                foreach (VMFEntity obj2 in m_SelectedEntities)
                {
                    if (obj != obj2)
                    {
                        // Need to check both directions...
                        if (m_EntityLinks.ContainsKey(obj) && m_EntityLinks[obj].Contains(obj2))
                        {
                            m_EntityLinks[obj].Remove(obj2);
                        }

                        if (m_EntityLinks.ContainsKey(obj2) && m_EntityLinks[obj2].Contains(obj))
                        {
                            m_EntityLinks[obj2].Remove(obj);
                        }
                    }
                }
            }

            // Draw the links (excluding the ones we just got rid of...)
            drawLinks();
        }

        /// <summary>
        /// The .nmos file is written first, and only if that succeeds is the form marked clean and
        /// the objectives written into the map directory, so a failed save keeps the changes
        /// pending for FormClosing.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (ObjectiveSettingManager.SaveSettings(m_szSettingsFile, ref m_Objectives, ref m_ExtractionZones, ref m_EntityLinks))
            {
                m_bIsDirty = false;
                ObjectiveSettingManager.SaveObjectives(mapLocationTextBox.Text, m_szFileName, ref m_Objectives, ref m_AntiObjectives, ref m_EntityLinks, ref m_ExtractionZones);
                MessageBox.Show("Settings saved.");
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Lines drawn through CreateGraphics are not kept by the panel, so each repaint covers
        /// them with the background and they must be drawn again here.
        /// </summary>
        private void workspacePanel_Paint(object sender, PaintEventArgs e)
        {
            // Re-draw links when the workspace panel gets repaint...
            redrawLinks();
        }
        #endregion

        #region Public Interface Event Handlers
        /// <summary>
        /// Entities forward their mouse presses here. A left press records the press point, starts
        /// a drag on the other selected entities and fills Quick Info; a right press on an
        /// Objective starts a link, while other entity types can only end one.
        /// </summary>
        public void Objective_MouseDown(object sender, MouseEventArgs e)
        {
            VMFEntity entity = sender as VMFEntity;

            switch (e.Button)
            {
                // e.Location is relative to the entity, so adding the entity's Location gives
                // panel coordinates; for example, a press at (10,5) on an entity at (200,100)
                // stores (210,105).
                case MouseButtons.Left:
                {
                    // When clicking an entity, start perform a drag (bounds checking and event registration is handled in the entity control)
                    // Store the "Global" Drag point...
                    m_BeginDragPoint.X = e.Location.X + entity.Location.X;
                    m_BeginDragPoint.Y = e.Location.Y + entity.Location.Y;

                    // If the entity is part of the selection, drag the other selected entities too...
                    if (entity.isSelected())
                    {
                        // The other selected entities move along only when the pressed entity is
                        // itself selected; pressing an unselected entity drags it alone.
                        foreach (VMFEntity obj in m_SelectedEntities)
                        {
                            // Don't register the drag twice...
                            if (obj != entity)
                                obj.BeginDrag(e);
                        }
                    }

                    // Set quick info (i.e. name)...
                    objNameLabelContent.Text = entity.getName();
                    
                    // Anti-visgroup shows Yes when m_AntiObjectives holds an entry under the same
                    // name.
                    if (entity is Objective)
                    {
                        // Set quick info (i.e. description / anti-visgroup)...
                        objDescriptionTextBox.Text = (entity as Objective).getObjectiveDescription();
                        objDescriptionTextBox.Enabled = true;
                        antiVisgroupLabelContent.Text = (m_AntiObjectives.ContainsKey(entity.getName()) ? "Yes" : "No");
                    }
                    else
                    {
                        objDescriptionTextBox.Text = "";
                        objDescriptionTextBox.Enabled = false;
                        antiVisgroupLabelContent.Text = "";
                    }
                } break;

                case MouseButtons.Right:
                {
                    if (entity is Objective)
                        m_StartLinkEntity = entity;
                } break;
            }
        }
        /// <summary>
        /// Entities forward their mouse releases here: a left release ends group drags and, if the
        /// entity did not move, updates the selection and the Unlink button; a right release
        /// completes a link.
        /// </summary>
        public void Objective_MouseUp(object sender, MouseEventArgs e)
        {
            VMFEntity entity = sender as VMFEntity; // Convert the sender object into our proper type...

            switch (e.Button)
            {
                // A release counts as a click only when its panel-coordinate point equals the one
                // stored at the press, so a move of even one pixel counts as a drag and leaves the
                // selection unchanged.
                case MouseButtons.Left:
                {
                    // Ensure we end the drag for all selected items...
                    foreach (VMFEntity child in m_SelectedEntities)
                    {
                        // EndDrag is skipped for the released entity, just as BeginDrag was
                        // skipped for it in Objective_MouseDown.
                        if (child != entity)
                            child.EndDrag();
                    }

                    // If we didn't drag...
                    if (e.Location.X + entity.Location.X == m_BeginDragPoint.X &&
                        e.Location.Y + entity.Location.Y == m_BeginDragPoint.Y)
                    {
                        // Check to see if the entity is already selected...
                        if (!m_SelectedEntities.Contains(entity))
                        {
                            // If the user isn't performing a multi-entity selection, clear the other selections...
                            if (m_bCtrlDown == false)
                            {
                                // Without Ctrl, a click on an unselected entity replaces the whole
                                // selection.
                                foreach (VMFEntity child in m_SelectedEntities)
                                {
                                    child.setIsSelected(false);
                                }

                                m_SelectedEntities.Clear();
                            }

                            m_SelectedEntities.Add(entity);
                            entity.setIsSelected(true);
                        }
                        // If it is already selected and we are selecting by ctrl (deselect only)
                        else if (m_bCtrlDown == true)
                        {
                            m_SelectedEntities.Remove(entity);
                            entity.setIsSelected(false);
                        }
                        // Ok, so it is already selected, and we want to remove all other selections...
                        else
                        {
                            // Walking backwards keeps the indexes of unvisited items valid while
                            // RemoveAt shifts the later items down.
                            for (int i = m_SelectedEntities.Count - 1; i >= 0; i--)
                            {
                                if (m_SelectedEntities[i] != entity)
                                {
                                    m_SelectedEntities[i].setIsSelected(false);
                                    m_SelectedEntities.RemoveAt(i);
                                }
                            }
                        }

                        unlinkButton.Enabled = false;

                        // Determine whether or not we can unlink...
                        bool unlink = false;
                        // Unlink is enabled only when at least two entities are selected and each
                        // of them has a link to or from another selected entity. Example: with A→B
                        // and a selection of A, B and C, where C has no link into the set, C fails
                        // and Unlink stays disabled.
                        if (m_SelectedEntities.Count >= 2)
                        {
                            unlink = true;
                            foreach (VMFEntity child in m_SelectedEntities)
                            {
                                bool linkOk = false;

                                foreach (VMFEntity child2 in m_SelectedEntities)
                                {
                                    if (m_EntityLinks.ContainsKey(child) && m_EntityLinks[child].Contains(child2))
                                    {
                                        linkOk = true;
                                    }
                                    else if (m_EntityLinks.ContainsKey(child2) && m_EntityLinks[child2].Contains(child))
                                    {
                                        linkOk = true;
                                    }
                                }

                                // If we didn't find a link for a certain selection, we can no longer unlink...
                                if (!linkOk)
                                    unlink = false;
                            }
                        }

                        if (unlink)
                            unlinkButton.Enabled = true;
                    }
                } break;

                case MouseButtons.Right:
                {
                    // e.Location is relative to the entity where the right press began, which
                    // keeps receiving mouse events until release, so its Location is added to find
                    // the panel point under the cursor; GetChildAtPoint yields null over empty
                    // panel.
                    if (m_StartLinkEntity != null)
                    {
                        // Find the entity under the mouse (when correcting for the start entity's offset in the workspace panel)...
                        VMFEntity endEntity = (workspacePanel.GetChildAtPoint(new Point(
                                                e.Location.X + m_StartLinkEntity.Location.X,
                                                e.Location.Y + m_StartLinkEntity.Location.Y
                                            )) as VMFEntity);

                        // The rubber-band line is erased whether or not a link is made.
                        clearDynamicLine();

                        // If both entities are valid and are not the same entity...
                        if (m_StartLinkEntity != null && endEntity != null && endEntity != m_StartLinkEntity)
                        {
                            // If a link already exists between these entities...
                            bool existingPath = false;
                            // A link in either direction between the two entities counts as
                            // existing, so a pair never gets two links.
                            if (m_EntityLinks.ContainsKey(endEntity) && m_EntityLinks[endEntity].Contains(m_StartLinkEntity))
                            {
                                existingPath = true;
                            }
                            if (m_EntityLinks.ContainsKey(m_StartLinkEntity) && m_EntityLinks[m_StartLinkEntity].Contains(endEntity))
                            {
                                existingPath = true;
                            }

                            // pathExists(end, start) refuses any link that would close a cycle:
                            // with A→B and B→C, a drag from C to A finds the path A→B→C and is
                            // rejected.
                            if ( !existingPath && !pathExists(endEntity, m_StartLinkEntity) )
                            {
                                m_bIsDirty = true;

                                // Adjacency lists are created on first use, so an entity with no
                                // outgoing links may be absent from m_EntityLinks.
                                if (!m_EntityLinks.ContainsKey(m_StartLinkEntity))
                                    m_EntityLinks.Add(m_StartLinkEntity, new List<VMFEntity>());

                                m_EntityLinks[m_StartLinkEntity].Add(endEntity);

                                drawLink(m_StartLinkEntity, endEntity, Color.Black);
                            }
                        }

                        // This is cleared on every right release over an entity, so the next right
                        // press starts afresh.
                        m_StartLinkEntity = null;
                    }
                } break;
            }
        }
        /// <summary>
        /// Move events from the entity under the mouse are passed on, with the same sender and
        /// arguments, to each other selected entity; while linking, the cursor is converted to
        /// panel coordinates for the rubber-band line.
        /// </summary>
        public void Objective_MouseMove(object sender, MouseEventArgs e)
        {
            m_bIsDirty = true;
            VMFEntity entity = sender as VMFEntity; // Convert the sender object into our proper type...

            // Stream the move event to all other selected entities.  This allows us to move multiple items at the same time...
            foreach (VMFEntity child in m_SelectedEntities)
            {
                if (child != entity)
                    child.Objective_MouseMove(sender, e);
            }

            // If we are linking an entity to something else, let's move our dynamic line...
            if (m_StartLinkEntity != null)
            {
                m_MousePosition.X = e.Location.X + entity.Location.X;
                m_MousePosition.Y = e.Location.Y + entity.Location.Y;

                redrawDynamicLine(false);
            }
        }

        /// <summary>
        /// Called after an entity has moved away from oldPos. Each link touching it is first erased
        /// along its old path, with oldPos standing in for the entity's Location; every link is
        /// then drawn again in black on the same bitmap, so lines crossing the erased ones are
        /// restored before the bitmap is copied onto the panel.
        /// </summary>
        public void EntityPostMove(VMFEntity obj, Point oldPos)
        {
            // Be sure to redraw all the lines for the object we just moved...
            m_bIsDirty = true;

            Bitmap bmp = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics g = Graphics.FromImage(bmp);
            Graphics h = workspacePanel.CreateGraphics();

            Pen p = new Pen(workspacePanel.BackColor);
            Point start, dynStart, dynEnd, end;

            foreach(VMFEntity key in m_EntityLinks.Keys)
            {
                foreach(VMFEntity end2 in m_EntityLinks[key])
                {
                    if (key == obj)
                    {
                        // The 35-pixel offset, (int)(0.5 * 70), matches the one drawLink uses, so
                        // the erasing line lies exactly over the line drawn earlier.
                        start = new Point(oldPos.X + (int)(0.5 * 70), oldPos.Y + (int)(0.5 * 70));
                        end = new Point(end2.Location.X + (int)(0.5 * 70), end2.Location.Y + (int)(0.5 * 70));
                        dynStart = new Point((int)((end.X - start.X) * 0.5) + start.X, (int)((end.Y - start.Y) * 0.5) + start.Y);

                        g.DrawLine(p, start, end);

                        // The second half is drawn 3 pixels wide so that it also erases the thick
                        // end segment that drawLink adds.
                        p.Width = 3.0f;
                        g.DrawLine(p, dynStart, end);
                    }
                    else if (end2 == obj)
                    {
                        start = new Point(key.Location.X + (int)(0.5 * 70), key.Location.Y + (int)(0.5 * 70));
                        end = new Point(oldPos.X + (int)(0.5 * 70), oldPos.Y + (int)(0.5 * 70));
                        dynEnd = new Point((int)((end.X - start.X) * 0.5) + start.X, (int)((end.Y - start.Y) * 0.5) + start.Y);

                        g.DrawLine(p, start, end);

                        p.Width = 3.0f;
                        g.DrawLine(p, dynEnd, end);
                    }
                }
            }

            drawLinks(g);
            h.DrawImage(bmp, 0, 0);
            p.Dispose();
            h.Dispose();
            g.Dispose();
            bmp.Dispose();
        }
        #endregion

        #region Private Functions / Helpers
        /// <summary>
        /// Cancelling keeps the old directory. The text box is bound to OutputDirectory, so it
        /// follows the new value, and the setting is written to disk in FormClosing.
        /// </summary>
        private void HandleChangeMapDirectory()
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                Properties.Settings.Default.OutputDirectory = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Depth-first search along link direction, returning true when end can be reached from
        /// start, including when start equals end. It keeps no visited set, so it terminates only
        /// while the links form no cycle, which the check in Objective_MouseUp maintains for new
        /// links.
        /// </summary>
        private bool pathExists(VMFEntity start, VMFEntity end)
        {
            if (start == end)
            {
                return true;
            }

            if (!m_EntityLinks.ContainsKey(start))
            {
                return false;
            }

            foreach (var node in m_EntityLinks[start])
            {
                if (pathExists(node, end))
                    return true;
            }

            return false;
        }

        private void clearDynamicLine()
        {
            redrawDynamicLine(true);
        }
        /// <summary>
        /// Erases the last rubber-band line by drawing over its stored endpoints in the background
        /// colour, then redraws all links so that the erasing does not leave gaps in them; this
        /// happens even when no link is in progress.
        /// </summary>
        private void redrawDynamicLine(bool bClearOnly = false)
        {
            if (m_StartLinkEntity != null)
            {
                // A new Bitmap starts fully transparent, so copying it onto the panel changes only
                // the pixels drawn on it here.
                Bitmap bmp = new Bitmap(workspacePanel.Width, workspacePanel.Height);
                Graphics g = Graphics.FromImage(bmp);
                Graphics h = workspacePanel.CreateGraphics();

                Pen p = new Pen(workspacePanel.BackColor);
                p.DashStyle = DashStyle.Solid;

                g.DrawLine(p, m_PreviousDynamicPoints[0], m_PreviousDynamicPoints[1]);

                // Unless only clearing, a black line is drawn from the start entity's centre,
                // taken as Width >> 1 and Height >> 1 (half the size, rounded down), so a 70×70
                // entity at (100,40) gives (135,75).
                if (!bClearOnly)
                {
                    // Find the center of the rectangle for the starting entity...
                    Point start = new Point(
                                          (m_StartLinkEntity.Location.X + (m_StartLinkEntity.Width >> 1)),
                                          (m_StartLinkEntity.Location.Y + (m_StartLinkEntity.Height >> 1))
                                      );

                    p.Color = Color.Black;
                    g.DrawLine(p, start, m_MousePosition);

                    // These endpoints let the next call erase exactly this line.
                    m_PreviousDynamicPoints[0] = start;
                    m_PreviousDynamicPoints[1] = m_MousePosition;
                }

                h.DrawImage(bmp, 0, 0);
                p.Dispose();
                h.Dispose();
                g.Dispose();
                bmp.Dispose();
            }

            // Redraw the links to make sure we don't draw over them with the dynamic line...
            redrawLinks();
        }

        /// <summary>
        /// Draws one link onto the panel through a temporary bitmap; the overload below does the
        /// actual drawing.
        /// </summary>
        public void drawLink(VMFEntity start, VMFEntity end, Color penColor)
        {
            Bitmap bmp = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics g = Graphics.FromImage(bmp);
            Graphics h = workspacePanel.CreateGraphics();

            drawLink(start, end, penColor, g);

            h.DrawImage(bmp, 0, 0);
            h.Dispose();
            g.Dispose();
            bmp.Dispose();
        }
        /// <summary>
        /// Draws a 1-pixel line between points 35 pixels right and down from each Location, then
        /// overdraws the second half 3 pixels wide so the thick end marks the target. Example:
        /// start at (100,100) and end at (300,200) give s=(135,135), e=(335,235) and midpoint
        /// d=(235,185).
        /// </summary>
        public void drawLink(VMFEntity start, VMFEntity end, Color penColor, Graphics g)
        {
            Pen p = new Pen(penColor);
            p.DashStyle = DashStyle.Solid;

            // Find the center of the starting entity...
            Point s = new Point(start.Location.X + (int)(0.5 * 70), start.Location.Y + (int)(0.5 * 70));
            
            // Find the center of the rectangle for the end entity...
            Point e = new Point(end.Location.X + (int)(0.5 * 70), end.Location.Y + (int)(0.5 * 70));

            // Find the dynamic line end point...
            Point d = new Point((int)((e.X - s.X) * 0.5) + s.X, (int)((e.Y - s.Y) * 0.5) + s.Y);

            g.DrawLine(p, s, e);

            p.Width = 3.0f;
            g.DrawLine(p, d, e);
            p.Dispose();
        }

        /// <summary>
        /// Each link is drawn in the background colour and then in black on one bitmap; the black
        /// pass covers the first, so the panel ends with every link shown in black.
        /// </summary>
        public void redrawLinks()
        {
            Bitmap bmp = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics g = Graphics.FromImage(bmp);
            Graphics h = workspacePanel.CreateGraphics();

            foreach (VMFEntity node in m_EntityLinks.Keys)
            {
                foreach (VMFEntity child in m_EntityLinks[node])
                {
                    // Clear middle section...
                    drawLink(node, child, workspacePanel.BackColor, g);

                    // Draw line
                    drawLink(node, child, Color.Black, g);
                }
            }

            // Copy to workspace graphics...
            h.DrawImage(bmp, 0, 0);
            h.Dispose();
            g.Dispose();
            bmp.Dispose();
        }
        /// <summary>
        /// Erases every link currently in m_EntityLinks by painting it in the panel colour; callers
        /// then change the links and draw the remaining ones back.
        /// </summary>
        public void clearLinks()
        {
            // Get bitmap and graphics handles...
            Bitmap bmpGraphics = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics offscreenGraphics = Graphics.FromImage(bmpGraphics);
            Graphics g = workspacePanel.CreateGraphics();

            // Perform clear...
            clearLinks(offscreenGraphics);

            // Rebind graphics...
            g.DrawImage(bmpGraphics, 0, 0);
            g.Dispose();
            offscreenGraphics.Dispose();
            bmpGraphics.Dispose();
        }
        public void clearLinks(Graphics g)
        {
            foreach (VMFEntity node in m_EntityLinks.Keys)
            {
                foreach (VMFEntity child in m_EntityLinks[node])
                {
                    // Clear middle section...
                    drawLink(node, child, workspacePanel.BackColor, g);
                }
            }
        }
        /// <summary>
        /// Draws every link in black through a transparent bitmap, leaving all other panel pixels
        /// as they are.
        /// </summary>
        public void drawLinks()
        {
            // Get bitmap and graphics handles...
            Bitmap bmpGraphics = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics offscreenGraphics = Graphics.FromImage(bmpGraphics);
            Graphics g = workspacePanel.CreateGraphics();

            drawLinks(offscreenGraphics); // with graphics handle...

            // Rebind graphics...
            g.DrawImage(bmpGraphics, 0, 0);
            g.Dispose();
            offscreenGraphics.Dispose();
            bmpGraphics.Dispose();
        }
        private void drawLinks(Graphics g)
        {
            foreach (VMFEntity node in m_EntityLinks.Keys)
            {
                foreach(VMFEntity child in m_EntityLinks[node])
                {
                    // Draw middle spot (line)...
                    drawLink(node, child, Color.Black, g);
                }
            }
        }

        /// <summary>
        /// Erases only the links that start or end at the given entity.
        /// </summary>
        private void clearLinksContaining(VMFEntity objective)
        {
            // Get bitmap and graphics handles...
            Bitmap bmpGraphics = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics offscreenGraphics = Graphics.FromImage(bmpGraphics);
            Graphics g = workspacePanel.CreateGraphics();

            foreach (VMFEntity node in m_EntityLinks.Keys)
            {
                foreach (VMFEntity child in m_EntityLinks[node])
                {
                    // Check if child or node is the item were looking for...
                    if (node == objective || child == objective)
                        drawLink(node, child, workspacePanel.BackColor, offscreenGraphics);
                }
            }

            // Rebind graphics...
            g.DrawImage(bmpGraphics, 0, 0);
            g.Dispose();
            offscreenGraphics.Dispose();
            bmpGraphics.Dispose();
        }

        /// <summary>
        /// Draws in black only the links that start or end at the given entity.
        /// </summary>
        private void drawLinksContaining(VMFEntity objective)
        {
            // Get bitmap and graphics handles...
            Bitmap bmpGraphics = new Bitmap(workspacePanel.Width, workspacePanel.Height);
            Graphics offscreenGraphics = Graphics.FromImage(bmpGraphics);
            Graphics g = workspacePanel.CreateGraphics();

            foreach (VMFEntity node in m_EntityLinks.Keys)
            {
                foreach (VMFEntity child in m_EntityLinks[node])
                {
                    // Check if child or node is the item were looking for...
                    if (node == objective || child == objective)
                        drawLink(node, child, Color.Black, offscreenGraphics);
                }
            }

            // Rebind graphics...
            g.DrawImage(bmpGraphics, 0, 0);
            g.Dispose();
            offscreenGraphics.Dispose();
            bmpGraphics.Dispose();
        }
        #endregion
    }
}
