using System;

namespace InsertPlusNS.Models
{
    /// <summary>
    /// One search tile. Route holds "{0}" where the typed text goes; the tiles are stored in
    /// b.meta.set.xml and the catalog sends them as JSON.
    /// </summary>
    public class IPButton
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
        public string Route { get; set; }
        public string ToolTip { get; set; }
        public string TileColor { get; set; }
        public string TileIcon { get; set; }
        public string Group { get; set; }
        public bool DefaultButton { get; set; }
        public bool FromCatalog { get; set; }
        public int ButtonOrder { get; set; }
    }
}
