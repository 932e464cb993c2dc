/*
 * Scans a Valve map source file line by line and builds objective, anti-objective and
 * extraction-zone entities from it. ParseVMF keeps a brace depth plus flags for being inside
 * visgroups, the "Objectives" group, the "anti" group or a top-level entity, and routes each
 * key/value pair split by parseKeyValue according to them. Groups nested under "Objectives" become
 * Objective or AntiObjective entities, keyed by name and identified by visgroupid. Entity blocks
 * then add item and boundary names to those groups by visgroupid. SetObjectiveForm must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NMRObjective.Entities;
using System.Windows.Forms;
using System.Drawing;

namespace NMRObjective.MapLoading
{
    class VMFParser
    {
        /// <summary>
        /// Passed to every entity constructor, and its Width right-aligns extraction zones; it
        /// stays null until SetObjectiveForm runs.
        /// </summary>
        private static ObjectiveForm m_ParentForm;
        public static void SetObjectiveForm(ObjectiveForm form) 
        {
            m_ParentForm = form;
        }

        /// <summary>
        /// Clears the three dictionaries, then refills them from the file. Returns false after a
        /// message box on any exception, such as an unreadable file or a number that does not
        /// parse; entries added before the failure remain.
        /// </summary>
        public static bool ParseVMF(string filename, 
            ref IDictionary<string, VMFEntity> objectives,
            ref IDictionary<string, VMFEntity> antiObjectives,
            ref IDictionary<string, VMFEntity> extractionZones) 
        {
            objectives.Clear();
            antiObjectives.Clear();
            extractionZones.Clear();

            FileStream fileStream = null;
            StreamReader streamReader = null;

            try
            {
                String line;
                fileStream = File.OpenRead(filename);
                streamReader = new StreamReader(fileStream);

                // depth counts the braces currently open. The other depth fields record depth
                // where a section began, so the end of that section is seen once depth falls below
                // it.
                int depth = 0;
                int antiObjectiveDepth = 0;
                int entitiesDepth = 0;
                int objectivesDepth = 0;
                bool visGroupSectionEntered = false;
                bool objectivesSectionEntered = false;
                bool readingAntiObjective = false;
                bool readingEntity = false;
                // The visgroup being built: created on each '{' inside visgroups, then added or
                // dropped at the next '}'.
                VMFEntity tempEntity = null;
                
                // Temporary data for reorganizing entries into the dictionaries
                string tempTargetName = "";
                // Keys of the current top-level entity, filled while readingEntity and used when
                // its closing brace is reached.
                string tempClassName = "";
                // -1 means no visgroupid was seen; the entity-end check uses it to separate
                // grouped entities from ungrouped ones.
                int tempVisGroupId = -1;
                // Overwritten by every "id" key inside the entity, nested blocks included, and not
                // reset between entities; only extraction zones use it.
                int tempMapId = -1;

                // Read the whole file
                while ((line = streamReader.ReadLine()) != null)
                {
                    // Remove whitespace
                    line = line.Trim();
                    // A blank line holds nothing to read
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    if (line.Equals("{"))
                    {
                        depth++;
                        // Each '{' inside visgroups starts a new candidate and replaces any
                        // unsaved one. A parent group's candidate is therefore replaced by its
                        // first child, which is how the "Objectives" and "anti" containers stay
                        // out.
                        if (visGroupSectionEntered)
                        {
                            if (readingAntiObjective)
                            {
                                tempEntity = new AntiObjective(m_ParentForm);
                            }
                            else
                            {
                                tempEntity = new Objective(m_ParentForm);
                            }
                        }
                    }
                    else if (line.Equals("}"))
                    {
                        depth--;
                        // Add the previously collected objective
                        if (tempEntity != null)
                        {
                            // The "anti" group itself is a container and is not added.
                            if (tempEntity.getName() != null &&
                                !tempEntity.getName().Equals("anti"))
                            {
                                if (!readingAntiObjective)
                                {
                                    // Objectives are laid out four to a row with 75-pixel spacing
                                    // and a 10-pixel margin, placed by how many are already added.
                                    // Example: with 5 added, the next goes to (1*75+10, 1*75+10) =
                                    // (85, 85). Anti-objectives keep their default position.
                                    tempEntity.setPosition((objectives.Count % 4) * 75 + 10, (objectives.Count / 4) * 75 + 10);
                                }
                                // Add the objective to the objective dictionary
                                if (readingAntiObjective)
                                {
                                    // Names are the keys, so a second group with the same name is
                                    // reported and dropped, and the first is kept.
                                    if (!antiObjectives.ContainsKey(tempEntity.getName()))
                                    {
                                        antiObjectives.Add(tempEntity.getName(), tempEntity);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Warning: Duplicate anti-objective named '" + tempEntity.getName() + "' found.");
                                    }
                                }
                                else
                                {
                                    if (!objectives.ContainsKey(tempEntity.getName()))
                                    {
                                        objectives.Add(tempEntity.getName(), tempEntity);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Warning: Duplicate objective named '" + tempEntity.getName() + "' found.");
                                    }
                                }
                            }
                            // Cleared whether or not the candidate was added, so later closing
                            // braces fall through to the branches below.
                            tempEntity = null;
                        }
                        // We have reached the end of reading a new entity
                        else if (readingEntity && depth <= entitiesDepth)
                        {
                            // entitiesDepth is the depth before the entity's own '{', so depth
                            // returns to it only when that brace closes; closing braces of nested
                            // blocks leave depth above it.
                            readingEntity = false;
                            entitiesDepth = 0;
                            // Find which objective this entity is tied to (if found, tie the
                            // objective/boundary name to the objective)
                            if (tempTargetName != "" && tempVisGroupId != -1) 
                            {
                                // An entity with both a targetname and a visgroupid belongs to a
                                // group. Objectives are searched by entity id first, then
                                // anti-objectives. This needs the visgroups block earlier in the
                                // file, and an entity whose group matches nothing is ignored.
                                bool found = false;
                                foreach (string name in objectives.Keys)
                                {
                                    if (objectives[name].getEntityId() == tempVisGroupId)
                                    {
                                        // Add the entity name to the list of items in this objective
                                        if (tempClassName.Equals("nmrih_objective_boundary"))
                                        {
                                            (objectives[name] as Objective).setObjectiveBoundaryName(tempTargetName);
                                        }
                                        else
                                        {
                                            (objectives[name] as Objective).addItemName(tempTargetName);
                                        }
                                        found = true;
                                        break;
                                    }
                                }
                                // Couldn't find a matching objective, check the anti-objectives
                                if (!found)
                                {
                                    // Anti-objectives take no boundary name; every class,
                                    // nmrih_objective_boundary included, is added as an item.
                                    foreach (string name in antiObjectives.Keys)
                                    {
                                        if (antiObjectives[name].getEntityId() == tempVisGroupId)
                                        {
                                            // Add the entity name to the list of items in this objective
                                            (antiObjectives[name] as Objective).addItemName(tempTargetName);
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                            } 
                            else if (tempTargetName != "" && tempClassName.Equals("nmrih_extract_point"))
                            {
                                // Only entities without a visgroupid reach here, so an
                                // nmrih_extract_point placed in a visgroup never becomes an
                                // extraction zone.
                                tempEntity = new ExtractionZone(m_ParentForm);
                                tempEntity.setEntityId(tempMapId);
                                tempEntity.setName(tempTargetName);
                                // Zones fill from the right edge of the form, four to a row.
                                // Example: Width 800 with 5 zones already added gives x = 800 -
                                // (1+1)*75 - 20 = 630 and y = 10 + 1*75 = 85.
                                tempEntity.setPosition(m_ParentForm.Width - ((extractionZones.Count % 4) + 1) * 75 - 20, 10 + (extractionZones.Count / 4) * 75);
                                tempEntity.BackColor = Color.FromArgb(155, 200, 175);
                                // Keyed by targetname; a repeat is reported and the first zone is
                                // kept.
                                if (!extractionZones.ContainsKey(tempTargetName))
                                {
                                    extractionZones.Add(tempTargetName, tempEntity);
                                }
                                else
                                {
                                    MessageBox.Show("Warning: Duplicate extraction zone named '" + tempTargetName + "' found.");
                                }
                                // Reset so the next '}' does not treat the zone as a pending
                                // visgroup entry.
                                tempEntity = null;
                            }
                            // Clear some temporary variables
                            tempTargetName = "";
                            tempClassName = "";
                            tempVisGroupId = -1;
                        }
                        // Looking for end of an objective entry (used to collect "targetname" for objective item names)
                        else if (objectivesSectionEntered && depth < objectivesDepth)
                        {
                            // Reached only when no candidate is pending and no entity is closing.
                            // Depth has dropped below the level where "Objectives" was named, so
                            // later groups are no longer read as objectives.
                            objectivesSectionEntered = false;
                        }
                    }
                    else if (line.Equals("visgroups"))
                    {
                        // The section's own '{' comes next and already creates a candidate, which
                        // its first nested '{' replaces.
                        visGroupSectionEntered = true;
                    }
                    else if (line.Equals("entity"))
                    {
                        // Records the depth before the entity's '{'; only a line reading exactly
                        // "entity" starts one.
                        readingEntity = true;
                        entitiesDepth = depth;
                    }
                    else
                    {
                        // Done reading visgroups section
                        if (visGroupSectionEntered && depth == 0)
                        {
                            // Triggered by the first non-brace line at depth 0 after the visgroups
                            // block closes, not by its closing brace; any candidate still pending
                            // is added at once.
                            visGroupSectionEntered = false;
                            objectivesSectionEntered = false;
                            if (tempEntity != null)
                            {
                                if (readingAntiObjective)
                                {
                                    antiObjectives.Add(tempEntity.getName(), tempEntity);
                                }
                                else
                                {
                                    objectives.Add(tempEntity.getName(), tempEntity);
                                }
                            }
                        }
                        // We've reached the end of the anti-objectives
                        if (readingAntiObjective && depth < antiObjectiveDepth)
                        {
                            // Only key lines test this, so the flag stays set across closing
                            // braces until a key line appears below the depth where "anti" was
                            // named.
                            readingAntiObjective = false;
                        }

                        string name, value;
                        // Lines that are not quoted pairs, such as block keywords, return an empty
                        // name and value and match none of the branches below.
                        parseKeyValue(line, out name, out value);
                        // The first "Objectives" name inside visgroups opens the objectives
                        // section. Its depth is the level where that group's keys sit, so the
                        // section ends once depth drops below it.
                        if (visGroupSectionEntered && 
                            !objectivesSectionEntered && 
                            name.Equals("name") && 
                            value.Equals("Objectives"))
                        {
                            objectivesDepth = depth;
                            objectivesSectionEntered = true;
                        }
                        else if (objectivesSectionEntered && tempEntity != null)
                        {
                            // Keys of groups nested below "Objectives" fill the pending candidate.
                            if (name.Equals("name"))
                            {
                                // Naming a group "anti" makes later candidates AntiObjective; this
                                // group keeps the name and is left out when it closes.
                                if (value.Equals("anti"))
                                {
                                    antiObjectiveDepth = depth;
                                    readingAntiObjective = true;
                                }
                                tempEntity.setName(value);
                            }
                            else if (name.Equals("visgroupid"))
                            {
                                // The visgroupid becomes the entity id that entity blocks and the
                                // settings file refer to.
                                tempEntity.setEntityId(int.Parse(value));
                            }
                            else if (name.Equals("color"))
                            {
                                // The value is expected as "r g b", and Split() with no arguments
                                // splits on whitespace. Example: "255 128 0" gives (255, 128, 0).
                                // A non-numeric part or a value over 255 throws and fails the
                                // parse.
                                String[] info = value.Split();
                                int r, g, b;
                                r = int.Parse(info[0]);
                                g = int.Parse(info[1]);
                                b = int.Parse(info[2]);
                                tempEntity.BackColor = Color.FromArgb(r, g, b);
                            }
                        }
                        
                        // Looking for the name of this entity (target name)
                        // Looking for the group id of this entity (visgroup)
                        else if (readingEntity)
                        {
                            // Keys are collected anywhere inside the entity, nested blocks
                            // included, and a later occurrence overwrites an earlier one.
                            if (name.Equals("targetname"))
                            {
                                tempTargetName = value;
                            }
                            else if (name.Equals("visgroupid"))
                            {
                                tempVisGroupId = int.Parse(value);
                            }
                            else if (name.Equals("classname"))
                            {
                                tempClassName = value;
                            }
                            else if (name.Equals("id")) 
                            {
                                tempMapId = int.Parse(value);
                            }
                        }
                    }
                }

                streamReader.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An exception occurred while reading VMF file.\n" + ex.ToString());
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits a trimmed line of the form "key" "value". It assumes the key's quote is at
        /// position 0 and that one character separates the key's closing quote from the value's
        /// opening quote. Example: "name" "anti" is 13 characters; the key's closing quote is at 5,
        /// so name = Substring(1, 4); index then becomes 7 and value = Substring(8, 13-2-7 = 4).
        /// </summary>
        private static void parseKeyValue(string line, out string name, out string value) 
        {
            name = "";
            value = "";
            // Searching from 1 skips the opening quote; with no second quote the line is not a
            // pair and both outputs stay empty.
            int index = line.IndexOf('\"', 1);
            if (index == -1)
            {
                return;
            }
            name = line.Substring(1, index - 1);
            // A line that ends right after the key leaves value empty.
            if ((index + 2) > line.Length)
            {
                return;
            }
            index += 2;
            // Leaves out the value's opening quote at index and its closing quote in the last
            // position.
            value = line.Substring(index + 1, line.Length - 2 - index);
        }
    }
}
