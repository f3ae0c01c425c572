using MELSAVEL.Common.SharedUI.ViewModels;

namespace MELSAVEL.Common.SharedUI.Models
{
    /// <summary>
    /// The tile of each running app, set by AppInitiatorService, read when a notification opens an
    /// app.
    /// </summary>
    public static class PHAppTiles
    {
        /// <summary>
        /// These are plain static auto-properties with no locking and no change notification, so
        /// replacing a tile tells no binding about it.
        /// </summary>
        public static ApplicationTileViewModel Quda { get; set; }
        public static ApplicationTileViewModel DocLink { get; set; }
        public static ApplicationTileViewModel HaloText { get; set; }
        public static ApplicationTileViewModel HaloPay { get; set; }
        public static ApplicationTileViewModel Webbit { get; set; }
        public static ApplicationTileViewModel WebbitLite { get; set; }
        public static ApplicationTileViewModel Zephyr { get; set; }
        public static ApplicationTileViewModel MediDrop { get; set; }
        public static ApplicationTileViewModel HaloExpire { get; set; }
        public static ApplicationTileViewModel HaloHire { get; set; }
        public static ApplicationTileViewModel MedSync { get; set; }
        public static ApplicationTileViewModel ChemLink { get; set; }
    }
}
