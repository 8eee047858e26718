using System.Collections.Generic;

namespace GaltaRel.Entities
{
    public class PageDetails
    {
        public long PageDetailId { get; set; }
        public string Heading { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// All six lists start as null, not empty, so each must be created before adding to it or
        /// looping over it.
        /// </summary>
        public List<MenuItems> lstMenuItems { get; set; }
        public List<MenuItems> lstMenuItems2 { get; set; }
        public List<MenuItems> lstMenuItems3 { get; set; }
        public List<MenuItems> lstMenuItems4 { get; set; }
        public List<MenuItems> FooterMenuItems { get; set; }
        public List<MenuItems> lstQuickLinkItems { get; set; }
    }
}
