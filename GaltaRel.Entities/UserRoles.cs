namespace GaltaRel.Entities
{
    public class UserRoles
    {
        /// <summary>
        /// Per-role action permissions, one flag per action kind, keyed by RoleId.
        /// </summary>
        public long UserRoleId { get; set; }
        public long RoleId { get; set; }
        public bool IsAdd { get; set; }
        public bool IsEdit { get; set; }
        public bool IsView { get; set; }
        public bool IsDelete { get; set; }
        public bool IsExport { get; set; }
    }
}
