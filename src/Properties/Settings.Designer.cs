namespace VmsCommandline.Properties
{
    /// <summary>
    /// The application settings, read from the applicationSettings section of VcPop.exe.config.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Folder the Snapshot button saves into; the current folder when it does not exist.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Snapshots")]
        public string snapshot_dir
        {
            get { return ((string)(this["snapshot_dir"])); }
        }

        /// <summary>
        /// One blink cycle of the alert line, in milliseconds; 0 keeps it steady.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int alert_blink_speed
        {
            get { return ((int)(this["alert_blink_speed"])); }
        }

        /// <summary>
        /// Width of the popup window in pixels.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        public int window_width
        {
            get { return ((int)(this["window_width"])); }
        }
    }
}
