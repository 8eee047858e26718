namespace GaltaRel.Entities
{
    public class MenuItems
    {
        public long MenuItemId { get; set; }
        public string DisplayName { get; set; }
        public int PageLevel { get; set; }
        /// <summary>
        /// This is a non-nullable long, so an item with no parent set reads 0 rather than null.
        /// </summary>
        public long PageParentId { get; set; }
        public string IdPath { get; set; }
        public int Position { get; set; }
        public long PageDetailId { get; set; }
        public string Heading { get; set; }
        public string ParentPageName { get; set; }
        public string PageUrl { get; set; }
        public string Target { get; set; }
        public string DocumentUrl { get; set; }
        /// <summary>
        /// This defaults to false, and SubMenuItemCount defaults to 0, when these are left unset.
        /// </summary>
        public bool ParentActive { get; set; }
        public int SubMenuItemCount { get; set; }
        public string OtherUrl { get; set; }
    }
}
