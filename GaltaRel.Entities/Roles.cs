using System;

namespace GaltaRel.Entities
{
    /// <summary>
    /// Role record; UserRoles rows point at it through RoleId.
    /// </summary>
    public class Roles
    {
        public long RoleId { get; set; }
        public string RoleName { get; set; }
        public bool IsActive { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedTime { get; set; }
    }
}
