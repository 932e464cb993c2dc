/*
 * Objective subtype with no added members, built for visgroups nested under "anti".
 */
namespace NMRObjective.Entities
{
    class AntiObjective : Objective
    {
        public AntiObjective(ObjectiveForm form) : base(form) { }
    }
}
