namespace Orwell.Documents
{
    /// <summary>
    /// Names of the picture bundles under Application.dataPath/AssetBundles/_assetBundleIdentifier.
    /// </summary>
    public static class AssetBundleMapper
    {
        /// <summary>
        /// The bundle folder; the manifest bundle has the same name.
        /// </summary>
        public static string _assetBundleIdentifier = "Standalone";

        /// <summary>
        /// Bundle names are lower case.
        /// </summary>
        public static string GetSymbolicBundleName(string presenceId)
        {
            return presenceId.ToLower();
        }
    }
}
