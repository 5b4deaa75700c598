namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Resources folders the presenters load from.
    /// </summary>
    public static class FileSystemPaths
    {
        public const string ONLINEPRESENCE_ICON_FOLDER = "OnlinePresenceIcons";
    }
}
