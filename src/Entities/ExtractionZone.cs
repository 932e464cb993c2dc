/*
 * VMFEntity subtype for map extraction points; construction shows its inherited typeLabel.
 */
namespace NMRObjective.Entities
{
    public class ExtractionZone : VMFEntity
    {
        public ExtractionZone(ObjectiveForm form) : base(form)
        {
            typeLabel.Show();
        }
    }
}
