/*
 * Opens the copied map in a real ObjectiveForm and calls its mouse, key and button handlers
 * directly. The tests check selection, the Quick Info labels, dragging, linking, unlinking, the
 * map folder setting and the unsaved-changes prompt. Each test points
 * Settings.Default.OutputDirectory at a folder first and only then builds the form, so the folder
 * prompt stays shut. That setting is a single shared static object, so the assembly attribute
 * turns off parallel runs; otherwise one test's folder could reach another test's form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NMRObjective.Entities;
using NMRObjective.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NMRObjective.Tests
{
    /// <summary>
    /// Drives a shown ObjectiveForm through its own handlers, starting behind its modal dialogs.
    /// Forms are disposed rather than closed, since closing with unsaved changes asks first.
    /// </summary>
    public class ObjectiveFormTests : IDisposable
    {
        private readonly string m_MapDir;
        private ObjectiveForm m_Form;

        public ObjectiveFormTests()
        {
            // Uses the same copy step as MapLoadingTests, so each test works in its own temporary
            // folder.
            m_MapDir = MapLoadingTests.CopyMap();
        }

        public void Dispose()
        {
            // m_Form is still null if the test stopped before StartForm ran. Disposing a form that
            // Close already disposed does no harm.
            if (m_Form != null)
                m_Form.Dispose();
            // The recursive delete also removes anything a test wrote, such as the small.nmos
            // folder that the close test creates.
            Directory.Delete(m_MapDir, true);
        }

        private ObjectiveForm StartForm(string mapDirectory)
        {
            // This has to be set before the constructor runs, since the form's start decides there
            // whether to prompt for a folder.
            Settings.Default.OutputDirectory = mapDirectory;
            m_Form = new ObjectiveForm();
            m_Form.Show();
            return m_Form;
        }

        private ObjectiveForm OpenMap()
        {
            StartForm(m_MapDir);
            // Opening through the form itself puts the boxes on workspacePanel as the user would
            // see them.
            m_Form.OpenMap(Path.Combine(m_MapDir, "small.vmf"));
            return m_Form;
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches nested containers by control name; a missing name throws at the [0] index.
            return (T)m_Form.Controls.Find(name, true)[0];
        }

        private VMFEntity Box(string name)
        {
            // Every child of the panel is cast to a box, and Single throws unless exactly one box
            // carries the name.
            return Find<Panel>("workspacePanel").Controls.Cast<VMFEntity>().Single(b => b.getName() == name);
        }

        private static MouseEventArgs At(MouseButtons button, int x, int y)
        {
            // One click and no wheel delta; x and y are in the coordinates of the control that
            // receives the event.
            return new MouseEventArgs(button, 1, x, y, 0);
        }

        private void Click(string name, bool ctrl = false)
        {
            // Ctrl is held by calling the form's own key handlers around the click. The press
            // carries ControlKey with the Control modifier flag, and the release carries only
            // ControlKey.
            if (ctrl)
                m_Form.ObjectiveForm_KeyDown(m_Form, new KeyEventArgs(Keys.ControlKey | Keys.Control));
            VMFEntity box = Box(name);
            // The press and release come at the same point with no move in between, so the left
            // drag begins and ends without moving the box and only the selection changes.
            box.VMFEntity_MouseDown(box, At(MouseButtons.Left, 5, 5));
            box.VMFEntity_MouseUp(box, At(MouseButtons.Left, 5, 5));
            if (ctrl)
                m_Form.ObjectiveForm_KeyUp(m_Form, new KeyEventArgs(Keys.ControlKey));
        }

        /// <summary>
        /// A right-button drag from the centre of one box to the centre of another.
        /// </summary>
        private void Link(string from, string to)
        {
            VMFEntity start = Box(from), end = Box(to);
            // This is the end box's centre in the start box's coordinates. With obj_gate at (10,
            // 10) and obj_fuel at (85, 10), the pointer goes to (110, 35).
            MouseEventArgs over = At(MouseButtons.Right, end.Left - start.Left + 35, end.Top - start.Top + 35);
            // A right press starts no box drag in VMFEntity, so the start box stays in place while
            // the form follows the pointer.
            start.VMFEntity_MouseDown(start, At(MouseButtons.Right, 35, 35));
            start.VMFEntity_MouseMove(start, over);
            start.VMFEntity_MouseUp(start, over);
        }

        private bool Linked(string from, string to)
        {
            // m_EntityLinks maps a link's starting box to the boxes it points to. ContainsKey
            // comes first to avoid a KeyNotFoundException for a box with no links.
            return m_Form.m_EntityLinks.ContainsKey(Box(from)) && m_Form.m_EntityLinks[Box(from)].Contains(Box(to));
        }

        /// <summary>
        /// Answers every message box shown until the timer is disposed, as a user would.
        /// </summary>
        private static Timer Answer(DialogResult answer)
        {
            // A Windows Forms timer ticks on the UI thread and keeps ticking while a modal dialog
            // runs its own message loop. That is how the answer reaches a dialog shown from inside
            // Close.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // ToArray takes a copy so that closing dialogs cannot change the collection being
                // walked. Setting DialogResult on a modal form ends its ShowDialog with that
                // result.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    box.DialogResult = answer;
            };
            timer.Start();
            return timer;
        }

        private string[] Selected()
        {
            // Names come back in the panel's control order, not in the order the boxes were
            // selected.
            return Find<Panel>("workspacePanel").Controls.Cast<VMFEntity>().Where(b => b.isSelected()).Select(b => b.getName()).ToArray();
        }

        [Fact]
        public void FirstStart_ChosenFolderShowsInTheBoxAndIsSavedOnClose()
        {
            // This is not a real folder; the value only has to be saved before the form starts.
            StartForm("set before the start, so that the prompt stays shut");

            // What HandleChangeMapDirectory does once the folder dialog says OK.
            Settings.Default.OutputDirectory = m_MapDir;
            // The text box is bound to the setting, so it follows the change without any call on
            // the form.
            Assert.Equal(m_MapDir, Find<TextBox>("mapLocationTextBox").Text);

            // With nothing unsaved, Close goes ahead without a prompt and disposes the shown form.
            m_Form.Close();
            Assert.True(m_Form.IsDisposed);
            // Reload rereads the stored settings, so the value must have been saved during the
            // close, not just held in memory.
            Settings.Default.Reload();
            Assert.Equal(m_MapDir, Settings.Default.OutputDirectory);
        }

        [Fact]
        public void ChangeMapDirectory_BoxFollowsTheNewFolder()
        {
            StartForm("/maps/old");
            Assert.Equal("/maps/old", Find<TextBox>("mapLocationTextBox").Text);

            Settings.Default.OutputDirectory = "/maps/new";
            Assert.Equal("/maps/new", Find<TextBox>("mapLocationTextBox").Text);
        }

        [Fact]
        public void Select_ClickCtrlClickAndEmptyPanel()
        {
            OpenMap();

            Click("obj_gate");
            Assert.Equal(new[] { "obj_gate" }, Selected());
            Assert.Equal("obj_gate", Find<Label>("objNameLabelContent").Text);
            Assert.True(Find<TextBox>("objDescriptionTextBox").Enabled);
            // obj_gate shares its name with the map's anti-objective, and the label reports this
            // as Yes.
            Assert.Equal("Yes", Find<Label>("antiVisgroupLabelContent").Text);

            Click("obj_fuel", ctrl: true);
            Assert.Equal(new[] { "obj_gate", "obj_fuel" }, Selected());
            // The label now reads No, matching obj_fuel, which has no anti-objective.
            Assert.Equal("No", Find<Label>("antiVisgroupLabelContent").Text);

            // Ctrl-clicking a box that is already selected takes it out of the selection.
            Click("obj_gate", ctrl: true);
            Assert.Equal(new[] { "obj_fuel" }, Selected());

            // A plain click replaces the selection. An extraction zone has no description, so the
            // description box is disabled and the anti-objective label is blank.
            Click("extract_dock");
            Assert.Equal(new[] { "extract_dock" }, Selected());
            Assert.False(Find<TextBox>("objDescriptionTextBox").Enabled);
            Assert.Equal("", Find<Label>("antiVisgroupLabelContent").Text);

            // A press on the panel itself, with no sender, clears the selection and the Quick
            // Info.
            m_Form.workspacePanel_MouseDown(null, At(MouseButtons.Left, 400, 300));
            Assert.Empty(Selected());
            Assert.Equal("", Find<Label>("objNameLabelContent").Text);

            // Opening a map drops the old boxes' selection and Quick Info.
            Click("obj_gate");
            m_Form.OpenMap(Path.Combine(m_MapDir, "small.vmf"));
            Assert.Equal("", Find<Label>("objNameLabelContent").Text);
            Assert.False(Find<TextBox>("objDescriptionTextBox").Enabled);
        }

        [Fact]
        public void Describe_TypingSetsTheSelectedObjectivesDescription()
        {
            OpenMap();

            Click("obj_gate");
            // Setting Text raises TextChanged just as typing would, and the form stores the value
            // on the selected objective.
            Find<TextBox>("objDescriptionTextBox").Text = "Open the gate";
            // Selecting another box and coming back checks both the stored value and the text box
            // being refilled from it.
            Click("obj_fuel");
            Click("obj_gate");

            Assert.Equal("Open the gate", ((Objective)Box("obj_gate")).getObjectiveDescription());
            Assert.Equal("Open the gate", Find<TextBox>("objDescriptionTextBox").Text);
        }

        [Fact]
        public void Move_DraggingOneSelectedBoxMovesTheSelectionWithinThePanel()
        {
            OpenMap();
            Click("obj_gate");
            Click("obj_fuel", ctrl: true);
            VMFEntity gate = Box("obj_gate"), fuel = Box("obj_fuel"), radio = Box("obj_radio");

            // The press at (5, 5) on gate at (10, 10) is (15, 15) on the panel. The move to (105,
            // 55) puts the pointer at (115, 65), so gate goes to (110, 60). The second move, at
            // (5, 25) relative to gate at its new place, is (115, 85) on the panel, so gate ends
            // at (110, 80).
            gate.VMFEntity_MouseDown(gate, At(MouseButtons.Left, 5, 5));
            gate.VMFEntity_MouseMove(gate, At(MouseButtons.Left, 105, 55));
            gate.VMFEntity_MouseMove(gate, At(MouseButtons.Left, 5, 25));
            gate.VMFEntity_MouseUp(gate, At(MouseButtons.Left, 5, 25));

            Assert.Equal(new Point(110, 80), gate.getPosition());
            // The selected obj_fuel moves by the same (100, 70) from (85, 10). obj_radio is not
            // selected and stays where it was.
            Assert.Equal(new Point(185, 80), fuel.getPosition());
            Assert.Equal(new Point(160, 10), radio.getPosition());
            Assert.Equal(new[] { "obj_gate", "obj_fuel" }, Selected());

            // Past the top left corner, each box stops at the panel's edge.
            gate.VMFEntity_MouseDown(gate, At(MouseButtons.Left, 5, 5));
            // Relative to gate at (110, 80), x and y work out to -395 and -425. Each box is
            // clamped to 0, and fuel is clamped the same way.
            gate.VMFEntity_MouseMove(gate, At(MouseButtons.Left, -500, -500));
            gate.VMFEntity_MouseUp(gate, At(MouseButtons.Left, -500, -500));
            Assert.Equal(new Point(0, 0), gate.getPosition());
            Assert.Equal(new Point(0, 0), fuel.getPosition());
        }

        [Fact]
        public void Link_RightDragLinksAndRefusesRepeatsAndCycles()
        {
            OpenMap();

            Link("obj_gate", "obj_fuel");
            Link("obj_fuel", "extract_dock");
            Assert.True(Linked("obj_gate", "obj_fuel"));
            Assert.True(Linked("obj_fuel", "extract_dock"));
            // A new link marks the form as having unsaved changes.
            Assert.True(m_Form.m_bIsDirty);

            // fuel to gate would close the loop gate, fuel, gate, and a second gate to fuel would
            // repeat an existing link. Both are refused, so gate still has a single target.
            Link("obj_fuel", "obj_gate");
            Link("obj_gate", "obj_fuel");
            Assert.False(Linked("obj_fuel", "obj_gate"));
            Assert.Single(m_Form.m_EntityLinks[Box("obj_gate")]);

            // radio to gate is refused because gate already reaches radio through fuel, so the new
            // link would close a cycle.
            Link("obj_fuel", "obj_radio");
            Link("obj_radio", "obj_gate");
            Assert.True(Linked("obj_fuel", "obj_radio"));
            Assert.False(Linked("obj_radio", "obj_gate"));

            // Only an objective starts a link.
            Link("extract_dock", "obj_radio");
            Assert.False(m_Form.m_EntityLinks.ContainsKey(Box("extract_dock")));
        }

        [Fact]
        public void Unlink_RemovesTheLinksBetweenTheSelectedBoxes()
        {
            OpenMap();
            Link("obj_gate", "obj_fuel");
            Link("obj_fuel", "obj_radio");
            Button unlink = Find<Button>("unlinkButton");

            Click("obj_gate");
            Click("obj_radio", ctrl: true);
            // gate and radio are joined only through fuel, which is not selected, so there is
            // nothing to unlink yet.
            Assert.False(unlink.Enabled);

            Click("obj_fuel", ctrl: true);
            // With fuel selected as well, both links join selected boxes, and the button turns on.
            Assert.True(unlink.Enabled);
            unlink.PerformClick();

            Assert.False(Linked("obj_gate", "obj_fuel"));
            Assert.False(Linked("obj_fuel", "obj_radio"));
        }

        [Fact]
        public void CloseWithUnsavedChanges_AChangeMakesClosingAsk()
        {
            OpenMap();
            Assert.False(m_Form.m_bIsDirty);

            Click("obj_gate");
            Find<TextBox>("objDescriptionTextBox").Text = "Open the gate";
            Assert.True(m_Form.m_bIsDirty);

            // Yes with a save that fails keeps the window and the changes.
            Directory.CreateDirectory(Path.Combine(m_MapDir, "small.nmos"));
            // Answering Yes to the prompt makes Close try to save first. The save fails, so the
            // close is called off. The timer is disposed once Close returns.
            using (Answer(DialogResult.Yes))
                m_Form.Close();
            Assert.False(m_Form.IsDisposed);
            Assert.True(m_Form.m_bIsDirty);

            // With nothing left unsaved the window closes without asking.
            m_Form.m_bIsDirty = false;
            m_Form.Close();
            Assert.True(m_Form.IsDisposed);
        }
    }
}
