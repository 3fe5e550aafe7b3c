namespace Teldetix.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// The address of the vendor's web service.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("http://vendor.example/api/")]
        public string WebApiUrl
        {
            get { return (string)this["WebApiUrl"]; }
            set { this["WebApiUrl"] = value; }
        }
    }
}
