/*
 * Runs the map parser and the layout and objectives file readers and writers against a fresh copy
 * of small.vmf in a temporary folder, passing the dictionaries by reference as the form would.
 * xUnit builds a new instance for each test, so every test gets its own folder, form and empty
 * dictionaries. Each test parses first, since loading and saving work on the boxes the parse put
 * in the dictionaries. Dispose removes the folder together with whatever the test wrote into it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using NMRObjective.Entities;
using NMRObjective.MapLoading;
using NMRObjective.Properties;
using Xunit;

namespace NMRObjective.Tests
{
    /// <summary>
    /// VMFParser and ObjectiveSettingManager as ObjectiveForm calls them, on the small map in Data.
    /// </summary>
    public class MapLoadingTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the folder already exists when
        /// the setting is pointed at it.
        /// </summary>
        private readonly string m_MapDir = CopyMap();
        private readonly ObjectiveForm m_Form;
        private IDictionary<string, VMFEntity> m_Objectives = new Dictionary<string, VMFEntity>();
        private IDictionary<string, VMFEntity> m_AntiObjectives = new Dictionary<string, VMFEntity>();
        private IDictionary<string, VMFEntity> m_ExtractionZones = new Dictionary<string, VMFEntity>();
        private IDictionary<VMFEntity, IList<VMFEntity>> m_Links = new Dictionary<VMFEntity, IList<VMFEntity>>();

        public MapLoadingTests()
        {
            // The form's constructor hands itself to VMFParser; a saved folder keeps its prompt shut.
            Settings.Default.OutputDirectory = m_MapDir;
            m_Form = new ObjectiveForm();
        }

        public void Dispose()
        {
            m_Form.Dispose();
            Directory.Delete(m_MapDir, true);
        }

        internal static string CopyMap()
        {
            // A random name under the temp folder keeps copies from separate tests apart. The
            // source map is looked up beside the test assembly, so Data/small.vmf has to be in the
            // build output.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "small.vmf"), Path.Combine(dir, "small.vmf"));
            return dir;
        }

        private string Layout
        {
            // The layout file sits beside the map with the .nmos extension and is separate from
            // the small.nmo file that SaveObjectives writes.
            get { return Path.Combine(m_MapDir, "small.nmos"); }
        }

        private void Parse()
        {
            // Asserting on the result makes a failed parse stop the test here rather than at a
            // later dictionary lookup.
            Assert.True(VMFParser.ParseVMF(Path.Combine(m_MapDir, "small.vmf"), ref m_Objectives, ref m_AntiObjectives, ref m_ExtractionZones));
        }

        private void Load()
        {
            // The same dictionaries are passed, so the layout is applied to the boxes from the
            // last Parse, and the links go into m_Links.
            Assert.True(ObjectiveSettingManager.LoadSettings(Layout, ref m_Objectives, ref m_ExtractionZones, ref m_Links));
        }

        private Objective Obj(string name)
        {
            return (Objective)m_Objectives[name];
        }

        [Fact]
        public void Open_ReadsObjectivesAntiObjectivesAndExtractionZones()
        {
            Parse();

            // Keys are compared in order, so this also checks the order in which the parser added
            // the objectives.
            Assert.Equal(new[] { "obj_gate", "obj_fuel", "obj_radio" }, m_Objectives.Keys);
            Assert.Equal(new[] { 3, 4, 7 }, m_Objectives.Values.Select(o => o.getEntityId()));
            Assert.Equal(Color.FromArgb(220, 60, 60), Obj("obj_gate").BackColor);
            Assert.Equal(new[] { "gate_key" }, Obj("obj_gate").getItemNames());
            Assert.Equal("gate_bounds", Obj("obj_gate").getObjectiveBoundaryName());
            Assert.Equal(new[] { "fuel_can" }, Obj("obj_fuel").getItemNames());
            Assert.Null(Obj("obj_fuel").getObjectiveBoundaryName());
            // Together with obj_gate at (10, 10) in a later test, this puts objectives in a row
            // along the top.
            Assert.Equal(new Point(160, 10), Obj("obj_radio").getPosition());

            // The anti-objective has the same name as obj_gate but its own entity id, 6.
            // Assert.Single also checks that it is the only one.
            AntiObjective anti = Assert.IsType<AntiObjective>(Assert.Single(m_AntiObjectives.Values));
            Assert.Equal("obj_gate", anti.getName());
            Assert.Equal(6, anti.getEntityId());
            Assert.Equal(new[] { "gate_blocker" }, anti.getItemNames());

            Assert.Equal(new[] { "extract_roof", "extract_dock" }, m_ExtractionZones.Keys);
            Assert.Equal(new[] { 20, 21 }, m_ExtractionZones.Values.Select(z => z.getEntityId()));
            // Extraction zones are placed from the form's right edge, 75 apart: extract_roof at
            // Width - 95 and extract_dock at Width - 170.
            Assert.Equal(m_Form.Width - 95, m_ExtractionZones["extract_roof"].getPosition().X);
            Assert.Equal(m_Form.Width - 170, m_ExtractionZones["extract_dock"].getPosition().X);
        }

        [Fact]
        public void Layout_SavedLayoutIsRestoredOnOpen()
        {
            Parse();
            // Changes a position and a description, and adds links to both an objective and a
            // zone, so the round trip covers each of them.
            Obj("obj_fuel").setPosition(300, 200);
            Obj("obj_fuel").setObjectiveDescription("Fill the tank");
            m_ExtractionZones["extract_dock"].setPosition(500, 250);
            m_Links.Add(Obj("obj_gate"), new List<VMFEntity> { Obj("obj_fuel"), m_ExtractionZones["extract_dock"] });
            Assert.True(ObjectiveSettingManager.SaveSettings(Layout, ref m_Objectives, ref m_ExtractionZones, ref m_Links));

            // Fresh links and a fresh parse leave only the saved file to bring the changes back.
            m_Links = new Dictionary<VMFEntity, IList<VMFEntity>>();
            Parse();
            Load();

            Assert.Equal(new Point(300, 200), Obj("obj_fuel").getPosition());
            Assert.Equal("Fill the tank", Obj("obj_fuel").getObjectiveDescription());
            // An objective with no description set reads back its own name.
            Assert.Equal("obj_gate", Obj("obj_gate").getObjectiveDescription());
            Assert.Equal(new Point(500, 250), m_ExtractionZones["extract_dock"].getPosition());
            VMFEntity linked = Assert.Single(m_Links).Key;
            // The restored link's key must be the very box from the new parse, not just one with
            // the same name.
            Assert.Same(Obj("obj_gate"), linked);
            Assert.Equal(new VMFEntity[] { Obj("obj_fuel"), m_ExtractionZones["extract_dock"] }, m_Links[linked]);
        }

        [Fact]
        public void Layout_OlderV0FileAndNoFileAtAll()
        {
            Parse();
            // With no small.nmos present yet, loading still succeeds and leaves the parsed layout
            // as it was.
            Load();
            Assert.Empty(m_Links);
            Assert.Equal(new Point(10, 10), Obj("obj_gate").getPosition());

            // BinaryWriter writes each int as four little-endian bytes and each string with a
            // length prefix. After the leading int, each entry is an entity id, x, y, a
            // description and a counted list of linked ids. Id 7 moves to (40, 220) with a link to
            // id 3, and id 99 matches no entity in the map.
            using (BinaryWriter writer = new BinaryWriter(File.Create(Layout)))
            {
                writer.Write(2);
                writer.Write(7); writer.Write(40); writer.Write(220); writer.Write("Call for help");
                writer.Write(1); writer.Write(3);
                writer.Write(99); writer.Write(1); writer.Write(1); writer.Write("gone");
                writer.Write(0);
            }
            Load();

            Assert.Equal(new Point(40, 220), Obj("obj_radio").getPosition());
            Assert.Equal("Call for help", Obj("obj_radio").getObjectiveDescription());
            Assert.Equal(new VMFEntity[] { Obj("obj_gate") }, m_Links[Obj("obj_radio")]);
        }

        /// <summary>
        /// Little-endian ints and null-terminated strings, the .nmo file's two kinds of field.
        /// </summary>
        private static byte[] Bytes(params object[] fields)
        {
            List<byte> bytes = new List<byte>();
            foreach (object field in fields)
            {
                // An int goes out lowest byte first through the shifts, so 1 becomes 01 00 00 00.
                // Anything else becomes text ending in a zero byte, so "" is written as a lone
                // zero.
                if (field is int)
                    bytes.AddRange(new[] { (byte)(int)field, (byte)((int)field >> 8), (byte)((int)field >> 16), (byte)((int)field >> 24) });
                else
                    bytes.AddRange(Encoding.ASCII.GetBytes(field + "\0"));
            }
            return bytes.ToArray();
        }

        [Fact]
        public void Save_WritesTheObjectivesFileTheGameReads()
        {
            Parse();
            Obj("obj_gate").setObjectiveDescription("Open the gate");
            m_Links.Add(Obj("obj_gate"), new List<VMFEntity> { Obj("obj_fuel"), m_ExtractionZones["extract_dock"] });

            // The output file takes its name from the map, so small.vmf gives small.nmo in the
            // same folder.
            Assert.True(ObjectiveSettingManager.SaveObjectives(m_MapDir, "small.vmf", ref m_Objectives, ref m_AntiObjectives, ref m_Links, ref m_ExtractionZones));

            // After a leading 'v' and four ints, each objective follows as id, name, description,
            // boundary name, counted item names and counted linked ids. obj_gate links to 4 and
            // 21. obj_fuel and obj_radio fall back to their own names for the description and to
            // an empty boundary. Then comes the anti-objective as id, name and counted items, and
            // then each extraction zone as id and name.
            byte[] expected = new[] { (byte)'v' }.Concat(Bytes(1, 3, 1, 2,
                3, "obj_gate", "Open the gate", "gate_bounds", 1, "gate_key", 2, 4, 21,
                4, "obj_fuel", "obj_fuel", "", 1, "fuel_can", 0,
                7, "obj_radio", "obj_radio", "", 0, 0,
                6, "obj_gate", 1, "gate_blocker",
                20, "extract_roof",
                21, "extract_dock")).ToArray();
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(m_MapDir, "small.nmo")));
        }
    }
}
