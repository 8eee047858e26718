namespace GaltaRel.Entities
{
    public class Enums
    {
        // No nested enum is referenced by the web, business or data layer yet; the class exists for
        // the web's "using static GaltaRel.Entities.Enums;".
    }
}
