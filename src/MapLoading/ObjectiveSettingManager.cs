/*
 * Saves editor layout and objective links for a map in two binary formats, and reads the layout
 * back into entities already built from the map. LoadSettings peeks for a leading 'v' and Int32
 * version, then hands the reader to LoadSettingsV0 or LoadSettingsV1. Those loaders find entities
 * by id in the dictionaries and update position, description and links in place. SaveSettings
 * writes the layout those loaders read. SaveObjectives writes a separate .nmo export beside the
 * map, holding names, item lists and links as '\0'-terminated character runs instead of
 * length-prefixed strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NMRObjective.Entities;

namespace NMRObjective.MapLoading
{
    public class ObjectiveSettingManager
    {
        /// <summary>
        /// Written after the 'v' marker by both save methods; LoadSettings sends 1 and any
        /// unrecognised value to LoadSettingsV1.
        /// </summary>
        private const int VERSION_NUMBER = 1;

        /// <summary>
        /// Reads a settings file into entities that must already be in the dictionaries; records
        /// whose ids match nothing are read and skipped. Returns false after a message box on
        /// failure, and true otherwise. The dictionaries are changed in place, and objectiveLinks
        /// is only appended to, never cleared here.
        /// </summary>
        public static bool LoadSettings(string filename,
            ref IDictionary<string, VMFEntity> objectives,
            ref IDictionary<string, VMFEntity> extractionZones,
            ref IDictionary<VMFEntity, IList<VMFEntity>> objectiveLinks)
        {
            FileStream fileStream = null;
            BinaryReader reader = null;

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new BinaryReader(fileStream);

                // First see if there is a version character
                int version = 0;
                // PeekChar decodes the next character without consuming it. Files in the original
                // format begin directly with the Int32 record count, so a missing marker means
                // version 0.
                if (reader.PeekChar() == 'v')
                {
                    reader.ReadChar();
                    version = reader.ReadInt32();
                }

                // Example: a 'v' followed by Int32 1 selects LoadSettingsV1; an Int32 2 would also
                // reach the default branch and be read with the v1 layout.
                switch (version) 
                {
                    case 0: // Original file format
                        // The original layout has no extraction-zone records, so extractionZones
                        // is not passed.
                        LoadSettingsV0(reader, ref objectives, ref objectiveLinks);
                        break;
                    case 1: // v1 file format
                    default:
                        LoadSettingsV1(reader, ref objectives, ref extractionZones, ref objectiveLinks);
                        break;
                }

                reader.Close();
                fileStream.Close();
            }
            catch (FileNotFoundException) 
            {
                // Do nothing
            }
            catch (Exception ex)
            {
                // Any other error, such as EndOfStreamException from a truncated file, is shown to
                // the user; updates made to the dictionaries before it are kept.
                MessageBox.Show("An exception occurred while reading VMF file.\n" + ex.ToString());
                // The null checks cover a failure before OpenRead or the BinaryReader constructor
                // finished.
                if (reader != null)
                {
                    reader.Close();
                }
                if (fileStream != null) 
                {
                    fileStream.Close();
                }
                return false;
            }

            // A missing file also ends here: File.OpenRead throws FileNotFoundException before
            // anything is opened, so no cleanup is needed and the caller sees success with the
            // dictionaries untouched.
            return true;
        }

        /// <summary>
        /// Writes the .nmo export: a header, then objective, anti-objective and extraction-zone
        /// records in that order. The three counts in the header tell a reader how many records of
        /// each kind follow. Returns false after a message box on any exception.
        /// </summary>
        public static bool SaveObjectives(
            string path, string filename,
            ref IDictionary<string, VMFEntity> objectives, 
            ref IDictionary<string, VMFEntity> antiObjectives,
            ref IDictionary<VMFEntity, IList<VMFEntity>> objectiveLinks,
            ref IDictionary<string, VMFEntity> extractionZones)
        {
            FileStream fileStream = null;
            BinaryWriter writer = null;

            try
            {
                // Example: path "maps" and filename "town.vmf" give "maps\town.nmo". Replace
                // changes every ".vmf" in the name, not only the extension, and FileMode.Create
                // truncates an existing file.
                fileStream = File.Open(
                    path + "\\" + filename.Replace(".vmf", ".nmo"), 
                    FileMode.Create, FileAccess.Write);
                writer = new BinaryWriter(fileStream);

                // Save file format information
                writer.Write('v');
                // The header is the 'v' character, the Int32 version and then three Int32 counts.
                writer.Write(VERSION_NUMBER);
                writer.Write(objectives.Count);
                writer.Write(antiObjectives.Count);
                writer.Write(extractionZones.Count);
                // Save all objectives/anti-objectives
                foreach (Objective obj in objectives.Values)
                {
                    // An objective record is id, name, description, boundary name, item count,
                    // item names, link count and linked ids. Write(char[]) stores the characters
                    // with no length prefix, so the '\0' after each string is the only mark of
                    // where it ends.
                    writer.Write(obj.getEntityId());
                    writer.Write(obj.getName().ToCharArray());
                    writer.Write('\0');
                    // A missing description falls back to the name, so this field is filled
                    // whenever the name is.
                    if (obj.getObjectiveDescription() != null)
                    {
                        writer.Write(obj.getObjectiveDescription().ToCharArray());
                    }
                    else
                    {
                        writer.Write(obj.getName().ToCharArray());
                    }
                    writer.Write('\0');
                    // A missing boundary name leaves an empty field holding only its terminator.
                    if (obj.getObjectiveBoundaryName() != null)
                    {
                        writer.Write(obj.getObjectiveBoundaryName().ToCharArray());
                    }
                    writer.Write('\0');
                    // The count comes before the names, so a reader knows how many terminated
                    // names to consume.
                    writer.Write(obj.getItemCount());
                    foreach (String itemName in obj.getItemNames())
                    {
                        writer.Write(itemName.ToCharArray());
                        writer.Write('\0');
                    }
                    // Save the list of linked anti-objectives
                    if (objectiveLinks.ContainsKey(obj))
                    {
                        // An objective with no entry in objectiveLinks writes a count of 0, so
                        // every objective record has the same shape.
                        writer.Write(objectiveLinks[obj].Count);
                        foreach (VMFEntity linkedObj in objectiveLinks[obj])
                        {
                            writer.Write(linkedObj.getEntityId());
                        }
                    }
                    else
                    {
                        writer.Write(0);
                    }
                }
                // Anti-objective records are shorter: id, name, item count and item names, with no
                // description, boundary name or links. The foreach casts each value to Objective.
                foreach (Objective obj in antiObjectives.Values)
                {
                    writer.Write(obj.getEntityId());
                    writer.Write(obj.getName().ToCharArray());
                    writer.Write('\0');
                    writer.Write(obj.getItemCount());
                    foreach (String itemName in obj.getItemNames())
                    {
                        writer.Write(itemName.ToCharArray());
                        writer.Write('\0');
                    }
                }

                // Save all of the extraction zones
                foreach (ExtractionZone zone in extractionZones.Values)
                {
                    // Extraction zones carry only an id and a name.
                    writer.Write(zone.getEntityId());
                    writer.Write(zone.getName().ToCharArray());
                    writer.Write('\0');
                }

                writer.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                // A failure, including a dictionary value that the foreach casts reject, closes
                // whatever was opened and reports false.
                if (writer != null)
                {
                    writer.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                MessageBox.Show("An exception occurred while saving objective file.\n" + ex.ToString());
                return false;
            }

            return true;
        }


        /// <summary>
        /// Writes the layout file that LoadSettingsV1 reads: a header, one Int32 total, then
        /// objective records followed by extraction-zone records. Anti-objectives are not written,
        /// so LoadSettings never restores their positions.
        /// </summary>
        public static bool SaveSettings(string filename,
            ref IDictionary<string, VMFEntity> objectives,
            ref IDictionary<string, VMFEntity> extractionZones,
            ref IDictionary<VMFEntity, IList<VMFEntity>> objectiveLinks)
        {
            FileStream fileStream = null;
            BinaryWriter writer = null;

            try
            {
                fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write);
                writer = new BinaryWriter(fileStream);

                // Save some format information
                writer.Write('v');  // Version character allows backwards compatibility if the format
                                    // needs to change in the future
                writer.Write(VERSION_NUMBER); // Version number
                // One count covers both kinds, and the boolean at the start of each record tells
                // LoadSettingsV1 which layout follows. Example: 3 objectives and 2 zones write 5.
                writer.Write(objectives.Count + extractionZones.Count);
                // Save all of the objectives
                foreach (Objective obj in objectives.Values)
                {
                    // An objective record is true, id, X, Y, the description string, a link count
                    // and the linked ids. Write(string) is length-prefixed, which matches
                    // ReadString in the loader.
                    writer.Write(true);
                    writer.Write(obj.getEntityId());
                    writer.Write(obj.getPosition().X);
                    writer.Write(obj.getPosition().Y);
                    // As in SaveObjectives, the name stands in for an unset description, and the
                    // loader then stores it as the description.
                    if (obj.getObjectiveDescription() != null)
                    {
                        writer.Write(obj.getObjectiveDescription());
                    }
                    else
                    {
                        writer.Write(obj.getName());
                    }
                    // Save the list of linked anti-objectives
                    if (objectiveLinks.ContainsKey(obj))
                    {
                        // Linked entities are stored by id only; LoadSettingsV1 resolves each id
                        // against objectives first and extraction zones second.
                        writer.Write(objectiveLinks[obj].Count);
                        foreach (VMFEntity linkedObj in objectiveLinks[obj])
                        {
                            writer.Write(linkedObj.getEntityId());
                        }
                    }
                    else
                    {
                        writer.Write(0);
                    }
                }
                // Save all of the extraction zones
                foreach (ExtractionZone zone in extractionZones.Values)
                {
                    // A zone record is false, id, X and Y with no description string; the loader
                    // reads no string after a false flag.
                    writer.Write(false);
                    writer.Write(zone.getEntityId());
                    writer.Write(zone.getPosition().X);
                    writer.Write(zone.getPosition().Y);
                    // The loader reads a link count for every record, so this 0 keeps the stream
                    // aligned even though zones store no links.
                    writer.Write(0);
                }

                writer.Close();
                fileStream.Close();
            }
            catch (FileNotFoundException)
            {
                // Do nothing
            }
            catch (Exception ex)
            {
                // Reports the error and returns false after closing whichever of the writer and
                // stream was opened.
                MessageBox.Show("An exception occurred while reading VMF file.\n" + ex.ToString());
                if (writer != null)
                {
                    writer.Close();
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
        /// Reads the v1 record list after the header. Every field of a record is read before and
        /// regardless of the lookup, so a record for an entity missing from the map is consumed
        /// without misaligning the next one. Lookups are linear scans by entity id over the
        /// dictionary values.
        /// </summary>
        private static void LoadSettingsV1(
            BinaryReader reader,
            ref IDictionary<string, VMFEntity> objectives,
            ref IDictionary<string, VMFEntity> extractionZones,
            ref IDictionary<VMFEntity, IList<VMFEntity>> objectiveLinks)
        {
            int numEntities = reader.ReadInt32();
            for (int i = 0; i < numEntities; i++)
            {
                bool isObjective = reader.ReadBoolean();
                int entityId = reader.ReadInt32();
                int positionX = reader.ReadInt32();
                int positionY = reader.ReadInt32();
                VMFEntity tempEntity = null;
                if (isObjective)
                {
                    // Read before the search so the stream advances even when no objective
                    // matches.
                    String desc = reader.ReadString();
                    // The first objective with this id gets the position and description. Values
                    // are cast to Objective, so a value of another type throws and LoadSettings
                    // reports it.
                    foreach (Objective readObjective in objectives.Values)
                    {
                        if (readObjective.getEntityId() == entityId)
                        {
                            tempEntity = readObjective;
                            readObjective.setPosition(positionX, positionY);
                            readObjective.setObjectiveDescription(desc);        
                            break;
                        }
                    }
                }
                else
                {
                    // There is no break here, so if several zones share the id each one is moved
                    // and the last becomes the link owner.
                    foreach (ExtractionZone readZone in extractionZones.Values)
                    {
                        if (readZone.getEntityId() == entityId)
                        {
                            tempEntity = readZone;
                            readZone.setPosition(positionX, positionY);
                        }
                    }
                }
                // Every record carries a link count, zone records included.
                int count = reader.ReadInt32();
                // Read the list of objectives
                for (int j = 0; j < count; j++)
                {
                    int id = reader.ReadInt32();
                    VMFEntity obj = null;
                    // The id is searched among objectives and then among zones; a zone with the
                    // same id replaces an objective match.
                    foreach (VMFEntity obj1 in objectives.Values)
                    {
                        if (obj1.getEntityId() == id)
                        {
                            obj = obj1;
                            break;
                        }
                    }
                    foreach (VMFEntity obj2 in extractionZones.Values)
                    {
                        if (obj2.getEntityId() == id)
                        {
                            obj = obj2;
                            break;
                        }
                    }
                    // A link is kept only when both ends resolve. A list is created on first use,
                    // and links are appended without checking for one already present.
                    if (tempEntity != null && obj != null)
                    {
                        if (!objectiveLinks.ContainsKey(tempEntity))
                        {
                            objectiveLinks.Add(tempEntity, new List<VMFEntity>());
                        }
                        objectiveLinks[tempEntity].Add(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the original layout, which has no type flag and no extraction zones. Each record
        /// is id, X, Y, description string, link count and linked ids, and linked ids resolve only
        /// against objectives.
        /// </summary>
        private static void LoadSettingsV0(
                        BinaryReader reader,
                        ref IDictionary<string, VMFEntity> objectives,
                        ref IDictionary<VMFEntity, IList<VMFEntity>> objectiveLinks)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                int entityId = reader.ReadInt32();
                int positionX = reader.ReadInt32();
                int positionY = reader.ReadInt32();
                String desc = reader.ReadString();

                Objective tempEntity = null;
                // There is no break, so every objective with this id is updated and the last one
                // becomes the link owner.
                foreach (Objective obj in objectives.Values)
                {
                    if (obj.getEntityId() == entityId)
                    {
                        tempEntity = obj;
                        obj.setPosition(positionX, positionY);
                        obj.setObjectiveDescription(desc);
                    }
                }
                int listCount = reader.ReadInt32();
                // Read the list of objectives
                for (int j = 0; j < listCount; j++)
                {
                    int id = reader.ReadInt32();
                    Objective obj = null;
                    foreach (Objective obj1 in objectives.Values)
                    {
                        if (obj1.getEntityId() == id)
                        {
                            obj = obj1;
                            break;
                        }
                    }
                    // Unresolved owners or targets drop the link, but their ids have already been
                    // read.
                    if (tempEntity != null && obj != null)
                    {
                        if (!objectiveLinks.ContainsKey(tempEntity))
                        {
                            objectiveLinks.Add(tempEntity, new List<VMFEntity>());
                        }
                        objectiveLinks[tempEntity].Add(obj);
                    }
                }
            }
        }        
    }
}
